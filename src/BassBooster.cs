/*
 * Boosts low frequencies by low-pass filtering each channel with its own filter and mixing that
 * back into the dry signal, keeping the last filtered magnitude for a meter.
 */
using UnityEngine;

public class BassBooster : SoundEffect
{
	private float _level;
	
	private float _cutoff;
	
	private float filtered_sample_l;
	private float filtered_sample_r;
	
	private float bass_level;
	
	private Filter filter_l;
	private Filter filter_r;
	
	
	public BassBooster() {
		_level = 0.5f;
		_cutoff = 0.1f;
		
		
		filter_l = new Filter();
		filter_r = new Filter();
		
		filter_l.SetFilterMode(Filter.FilterMode.LowPass);
		filter_r.SetFilterMode(Filter.FilterMode.LowPass);
		
		filter_l.SetCutoff(_cutoff);
		filter_r.SetCutoff(_cutoff);
		
		filter_l.SetResonance(0f);
		filter_r.SetResonance(0f);
		
		bass_level = 0f;
	}
	
	public override void NextSample(ref float sample_l, ref float sample_r) {
		if(effectEnabled) {
			// filtering (low pass)
			filtered_sample_l = filter_l.Process(sample_l);
			filtered_sample_r = filter_r.Process(sample_r);
			
			// detecting bass level in the filtered sample
			UpdateBassLevel(filtered_sample_l, filtered_sample_r);
			
			// mixing original and filtered samples, amplifying bass
			sample_l = (sample_l + _level*filtered_sample_l)/(_level/2 + 1);
			// Dividing by _level/2 + 1 offsets the added bass; with _level 1 (SetLevel(0.5)), each
			// output is (dry + filtered) / 1.5.
			sample_r = (sample_r + _level*filtered_sample_r)/(_level/2 + 1);
		}
	}
	
	private void UpdateBassLevel(float bass_sample_l, float bass_sample_r) {
		bass_level = (Mathf.Abs(bass_sample_l) + Mathf.Abs(bass_sample_r)) / 2f;
	}
	
	public float GetBassLevel() {
		// The multiplier uses _level clamped to 1..3, so the meter never scales below the filtered
		// magnitude times √2.
		return Mathf.Clamp01(bass_level * Mathf.Sqrt(2f) * Mathf.Clamp(_level, 1f, 3f));
	}
	
	public void SetLevel(float level) {
		// Logarithmic curve: 0 gives 0, 0.5 gives 1, 1 gives about 4.16.
		_level = (Mathf.Pow(10, level) - 1)/(Mathf.Pow(10, 0.5f) - 1);
	}
	
	public void SetFrequency(float freq) {
		// Any freq of 1 or more lands on 0.025.
		_cutoff = Mathf.Clamp(freq/40, 0, 0.025f);
		filter_l.SetCutoff(_cutoff);
		filter_r.SetCutoff(_cutoff);
	}
}
