/*
 * Logs and sets the playback position, in seconds, of one assigned audio source.
 */
using UnityEngine;

public class TrackData : MonoBehaviour {
	public AudioSource AS;

	public void ShowTime()
	{
		Debug.Log ("*****"+"> " + AS.time + " <"+"*****" + ">>>" + AS.clip.length);
	}
	public void SetTrack(float sec)
	{
		AS.time = sec;
	}
}
