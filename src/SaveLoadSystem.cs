using UnityEngine;

public class SaveLoadSystem : MonoBehaviour
{
	public static int PlayersCount;
	public static int CurTrack;

	//Profiles live in PlayerPrefs, so their count is read back when the Main scene starts
	void Awake()
	{
		PlayersCount = PlayerPrefs.GetInt("PlayersCount");
	}
}
