/*
 * Runs stereo audio through a chain of SoundEffect objects inside Unity's audio filter callback
 * and copies inspector values to them each frame. Start builds a one-second delay and an
 * eight-line reverb, adds them to the chain in that order, then sets ready; OnAudioFilterRead does
 * nothing until ready is true. Update runs on the main thread and writes settings that the audio
 * thread reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectRack : MonoBehaviour {

	
	// distortion
	private Distortion distortion;
	
	// distortion user parameters
	public bool distortion_enabled;
	[Range(0f, 1f)]
	public float dist_gain;
	[Range(0f, 1f)]
	public float dist_tone;
	[Range(0f, 1f)]
	public float dist_level;
	
	// delay effect
	private Delay delay;
	
	// delay user parameters
	public bool delay_enabled;
	[Range(0f, 1f)]
	public float del_delay;
	[Range(0f, 1f)]
	public float del_decay;
	[Range(0f, 1f)]
	public float del_mix;
	
	// support variables
	private float delay_previous;
	
	// reverb effect
	private Reverb reverb;
	
	// reverb user parameters
	public bool reverb_enabled;
	[Range(0f, 1f)]
	public float rev_decay;
	[Range(0f, 1f)]
	public float rev_mix;
	
	// equalizer
	private Equalizer eq;
	
	// equalizer user parameters
	public bool eq_enabled;
	[Range(0f, 1f)]
	public float eq_low;
	[Range(0f, 1f)]
	public float eq_mid;
	[Range(0f, 1f)]
	public float eq_high;
	
	// compressor
	private Compressor compressor;
	
	// compressor user parameters
	public bool compressor_enabled;
	[Range(0f, 1f)]
	public float com_thresh;
	[Range(0f, 1f)]
	public float com_rate;
	[Range(0f, 1f)]
	public float com_gain;
	
	// list of effects
	private List<SoundEffect> effects;

    [HideInInspector]
    public int sampleRate;
    [HideInInspector]
    public int bufferSize;
    [HideInInspector]
    public int numBuffers;
    [HideInInspector]
    public bool ready;
	
	private bool start = true;
	
    void Awake() {
        sampleRate = AudioSettings.outputSampleRate;
        AudioSettings.GetDSPBufferSize(out bufferSize, out numBuffers);
    }

	void Start() {
		effects = new List<SoundEffect>();
		
		//DELAY
		delay_enabled = true;
        reverb_enabled = true;
		
		delay = new Delay(1f);
		delay.SetDelay(del_delay);
		delay.SetDecay(del_decay);
		delay.SetMixLevel(del_mix);
		delay.effectEnabled = delay_enabled;
		effects.Add(delay);
		
		//REVERB
		reverb = new Reverb(8);
		reverb.SetDecay(rev_decay);
		reverb.SetMixLevel(rev_mix);
		reverb.effectEnabled = reverb_enabled;		
		effects.Add(reverb);
		
		ready = true;
	}
	
	void Update() {
        // A delay of 0 disables the delay and a reverb decay of 0 disables the reverb; these flags
        // are rebuilt every frame, so setting them by hand does not last.
        if (del_delay == 0)
        {
            delay_enabled = false;

        }
        else
        {
            delay_enabled = true;
        }

        // delay_previous starts at 0, so the first frame with a nonzero delay reapplies it; any
        // change clears both delay buffers, dropping echoes already held.
        if (delay_previous != del_delay)
        {
            delay.SetDelay(del_delay);
            delay.Reset();
            delay_previous = del_delay;
        }

        if (rev_decay == 0)
        {
            reverb_enabled = false;
        }
        else
        {
            reverb_enabled = true;
        }

        delay.SetDecay(del_decay);
        delay.SetMixLevel(del_mix);

        if (delay.effectEnabled != delay_enabled)
        {
            delay.effectEnabled = delay_enabled;
        }


        reverb.SetDecay(rev_decay);
        reverb.SetMixLevel(rev_mix);

        if (reverb.effectEnabled != reverb_enabled)
        {
            reverb.effectEnabled = reverb_enabled;
        }
	}

	void OnApplicationPause(bool pauseStatus) {
		// The first pause callback is skipped; later ones turn processing off on pause and back on
		// when resumed.
		if(start) {
			start = false;
			return;
		}
        ready = !pauseStatus;
        Debug.Log("Paused " + pauseStatus);
	}
	
    void OnDestroy() {
        ready = false;
    }

	void OnAudioFilterRead(float[] data, int channels) {
		if(ready) {
			// Steps by channel count but always reads data[i+1] as right, so the buffer must be
			// interleaved with at least two channels; each sample is clamped to ±1 after the whole
			// chain.
			for(int i=0; i<data.Length; i+=channels) {
				NextSample(ref data[i], ref data[i+1]);
				
				// clamping
				data[i] = Mathf.Clamp(data[i], -1f, 1f);
				data[i+1] = Mathf.Clamp(data[i+1], -1f, 1f);
			}
		}
	}
	
	void NextSample(ref float sample_l, ref float sample_r) {
		// Effects run in list order, each taking the previous one's output, so the reverb
		// processes the delayed signal.
		for(int f=0; f<effects.Count; f++) {
			effects[f].NextSample(ref sample_l, ref sample_r);
		}
	}
}
