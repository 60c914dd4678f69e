/*
 * Distorts each channel by hard clipping or a logarithmic curve, then passes it through a
 * per-channel second-order low-pass filter whose cutoff serves as tone, and scales the result by
 * an output level.
 */
using UnityEngine;

public class Distortion : SoundEffect
{	
	public enum DistortionMode {Linear, Logarithmic};
	
	DistortionMode _mode;
	
	float _level;
	float _tone;
	float _gain;
	
	Filter filter_l;
	Filter filter_r;
	
	public Distortion() {
		
		_level = 1f;
		_tone = 0.5f;
		_gain = 0.5f;		
		
		_mode = DistortionMode.Linear;
		
		// simple 12dB per Octave filter for Tone
		filter_l = new Filter();
		filter_l.SetFilterMode(Filter.FilterMode.LowPass);
		filter_l.SetFilterOrder(Filter.FilterOrder.Second_12db_oct);
		filter_l.SetCutoff(_tone);
		filter_l.SetResonance(0);
		
		filter_r = new Filter();
		filter_r.SetFilterMode(Filter.FilterMode.LowPass);
		filter_r.SetFilterOrder(Filter.FilterOrder.Second_12db_oct);
		filter_r.SetCutoff(_tone);
		filter_r.SetResonance(0);
		
		
	}
	
	public override void NextSample(ref float sample_l, ref float sample_r) {
		if(effectEnabled) {
			sample_l = _level * filter_l.Process(Distort(sample_l));
			sample_r = _level * filter_r.Process(Distort(sample_r));
		}
	}

	private float Distort(float value) {
		
		switch (_mode) {
		case DistortionMode.Linear:
			// The clip limit falls as _gain rises, and dividing by twice the limit puts the peak
			// at ±0.5; _gain 0.5 clips at ±0.26, then divides by 0.52.
			float gain = 0.51f - _gain / 2.0f;
			return Mathf.Clamp(value, -gain, gain) / (gain * 2f);
			
		case DistortionMode.Logarithmic:
			// The log base rises with _gain; the curve maps 0 to 0 and a magnitude of 1 to 1,
			// bending harder in between.
			float baseLog = 1.1f + 100 * _gain;
			return Mathf.Sign(value) * Mathf.Log(1 + (baseLog - 1) * Mathf.Abs(value), baseLog);
			
		}
		
		return 0f;
	}
	
	public void SetDistortionMode(DistortionMode mode) {
		_mode = mode;
	}
	
	/// <summary>
	/// Same curve as the other level setters: 0 gives 0, 0.5 gives 1, 1 gives about 4.16.
	/// </summary>
	public void SetLevel(float level) {
		// we want a logarithmic gain, in order to sound linear phisiologically
		_level = (Mathf.Pow(10, level) - 1)/(Mathf.Pow(10, 0.5f) - 1);
	}
	
	public void SetTone(float tone) {
		_tone = tone;
		
		filter_l.SetCutoff(tone);
		filter_r.SetCutoff(tone);
	}
	
	public void SetGain(float gain) {
		_gain = gain;
	}
}
