/*
 * Records from the first microphone device, then cuts the clip to the time actually spent
 * recording and writes it as a WAV file. Init must run before StartRecording so that deviceName is
 * set. While recording is true, Update adds frame time to recordingTime. StopRecording ends
 * capture, TrimClip copies the recorded prefix into a new clip, and SaveClip writes that clip
 * under the persistent data path.
 */
using UnityEngine;
using System.IO;
using System.Security.AccessControl;
using System.Security.Permissions;

public class MicrophoneRecord : MonoBehaviour
{
	AudioClip clip;

    public int MAX_REC_TIME = 120;

	public bool recording;
	bool micIn;
	string deviceName;
	float recordingTime;

    public bool Init()
    {
        micIn = false;
        recording = false;

        if (Microphone.devices.Length > 0)
        {
            micIn = true;
            deviceName = Microphone.devices[0];
            Debug.Log(deviceName);
        }
        else
        {
            micIn = false;
            Debug.Log("Microphone not Connected");
        }

        return micIn;
    }

	void Start()
	{
		recording = false;
	}

	void Update ()
	{
		if (recording)
		{
			recordingTime += Time.deltaTime;
		}
	}

	void TrimClip ()
	{
		// Samples per second times elapsed seconds, capped at the clip length; a 120 s clip at
		// 44100 Hz recorded for 3 s gives 44100 * 3 = 132300 samples.
		int lastPos = (int) ((clip.samples / clip.length) * Mathf.Min (recordingTime, clip.length));

		float[] samples = new float[lastPos];
		clip.GetData (samples, 0);

		// The new clip's name becomes the saved file name, so each save writes to the same
		// RecordedSound.wav.
		clip = AudioClip.Create ("RecordedSound", samples.Length, 1, 44100, false, false);
		clip.SetData (samples, 0);

		SaveClip ();
	}

	void SaveClip ()
	{
		float[] samples = new float[clip.samples * clip.channels];
		clip.GetData (samples, 0);

		string path = Path.Combine (Application.persistentDataPath, clip.name + ".wav");
		using (NAudio.Wave.WaveFileWriter writer = new NAudio.Wave.WaveFileWriter (path, new NAudio.Wave.WaveFormat (clip.frequency, 16, clip.channels)))
		{
			writer.WriteSamples (samples, 0, samples.Length);
		}
	}

	public void StartRecording ()
	{
		recording = true;

		clip = Microphone.Start (deviceName, false, MAX_REC_TIME, 44100);

		recordingTime = 0;
	}

	public void StopRecording ()
	{
		if (recording)
		{
			recording = false;

			Microphone.End (deviceName);
			TrimClip ();
		}

	}
}
