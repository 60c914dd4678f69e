using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GameRock texts, set in the Inspector and shared through the static fields. The style and
/// track chosen in the Main scene are shown when the scene starts.
/// </summary>
public class StaticText : MonoBehaviour
{
	public static string tempStyle;
	public static string tempTrack;

	public static Text _Style;
	public static Text _Track;
	public static Text _Score;
	public static Text _PointsBonus;
	public static Text _Combo;

	public Text Style;
	public Text Track;
	public Text Score;
	public Text PointsBonus;
	public Text Combo;

	void Awake()
	{
		_Style = Style;
		_Track = Track;
		_Score = Score;
		_PointsBonus = PointsBonus;
		_Combo = Combo;

		_Style.text = tempStyle;
		_Track.text = tempTrack;
	}

	public static void UpdateText()
	{
		_Score.text = PointsSystem.Score.ToString();
		_PointsBonus.text = "X"+PointsSystem.PointsBonus.ToString();
		_Combo.text = PointsSystem.Combo.ToString();
	}
}
