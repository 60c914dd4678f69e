/*
 * Keeps music and effect volumes in static fields shared by every instance and scene. They are
 * loaded from PlayerPrefs, defaulting to 0.5, only in the scene named "Main". Start copies them
 * onto the sliders, the properties read and write the same statics, and quitting saves them.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSettings : MonoBehaviour
{
	public static float MusicVol;
	public static float SoundVol;
	public Slider Music;
	public Slider []Effect = new Slider[1];

	void Start ()
	{
		// Other scenes keep whatever values the statics already hold.
		if (Application.loadedLevelName == "Main") {
			if(PlayerPrefs.HasKey("Music"))
			{
				MusicVol = PlayerPrefs.GetFloat("Music");
			}
			else
			{
				MusicVol = 0.5f;
			}
			if(PlayerPrefs.HasKey("Effect"))
			{
				SoundVol = PlayerPrefs.GetFloat("Effect");
			}
			else
			{
				SoundVol = 0.5f;
			}
		}
		// Every effect slider shows the same sound volume.
		foreach(Slider s in Effect)
		{
			s.value = SoundVol;
		}
		Music.value = MusicVol;

	}
	public float MusicVolume
	{
		get{ return MusicVol;}
		set{ MusicVol = value;}
	}
	public float SoundVolume
	{
		get{ return SoundVol;}
		set{ SoundVol = value;}
	}
	void OnApplicationQuit()
	{
		PlayerPrefs.SetFloat ("Music", MusicVol);
		PlayerPrefs.SetFloat ("Effect", SoundVol);
	}
}
