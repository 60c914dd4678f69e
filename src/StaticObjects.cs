using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene objects, set in the Inspector. Those the menus share are copied to the static
/// fields when the scene starts.
/// </summary>
public class StaticObjects : MonoBehaviour
{
	public Text CurPlayerName;
	public InputField InputPlayerName;

	public Text[] ProgressStyle = new Text[4];
	public Text[] TrackNum = new Text[4];
	public GameObject LoadingPanel;
	public GameObject PlayerNameParent;
	public GameObject ScoresParent;

	public static Text[] _ProgressStyle;
	public static Text[] _TrackNum;
	public static GameObject _LoadingPanel;
	public static GameObject _PlayerNameParent;
	public static GameObject _ScoresParent;

	void Awake()
	{
		_ProgressStyle = ProgressStyle;
		_TrackNum = TrackNum;
		_LoadingPanel = LoadingPanel;
		_PlayerNameParent = PlayerNameParent;
		_ScoresParent = ScoresParent;
	}
}
