using UnityEngine;

/// <summary>
/// Resonant filter of one-pole stages in series, one stage for each 6 dB per octave (a band pass
/// has that many on each side). The cutoff is a fraction of the band up to half the sample rate.
/// </summary>
public class Filter
{
	public enum FilterMode {LowPass, HighPass, BandPass};
	public enum FilterOrder {First_6db_oct, Second_12db_oct, Third_18db_oct, Fourth_24db_oct};
	
	FilterMode _mode;
	int _order;
	float _coef;
	float _resonance;
	
	float[] _stage = new float[8];
	float _output;
	
	public Filter() {
		_mode = FilterMode.LowPass;
		_order = 1;
		SetCutoff(1f);
	}
	
	public void SetFilterMode(FilterMode mode) {
		_mode = mode;
	}
	
	public void SetFilterOrder(FilterOrder order) {
		_order = (int) order + 1;
	}
	
	public void SetCutoff(float cutoff) {
		// one-pole coefficient 1 - e^(-2*pi*fc/fs), with fc = cutoff * fs/2
		_coef = 1 - Mathf.Exp(-Mathf.PI * Mathf.Clamp01(cutoff));
	}
	
	public void SetResonance(float resonance) {
		_resonance = Mathf.Clamp01(resonance);
	}
	
	public float Process(float sample) {
		int lows = _mode == FilterMode.HighPass ? 0 : _order;
		int highs = _mode == FilterMode.LowPass ? 0 : _order;
		
		// the output fed back against the input lifts the band around the cutoff
		float x = sample - 4 * _resonance * _output;
		for(int i=0; i<lows+highs; i++) {
			_stage[i] += _coef * (x - _stage[i]);
			x = i < lows ? _stage[i] : x - _stage[i];
		}
		
		_output = x;
		return x;
	}
}
