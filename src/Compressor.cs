using UnityEngine;

/// <summary>
/// Gain factor k glides toward a target above the threshold and back toward 1 below it, set by the
/// attack and release coefficients.
/// </summary>
public class Compressor : SoundEffect
{
	private float _treshold;
	
	private float _rate;
	
	private float _gain;
	
	private float _attack;
	private float _release;
	
	private float k;
	
	public Compressor() {
		_treshold = 0.2f;
		
		_rate = 0.1f;
		
		_attack = 0.996f;
		
		_release = 0.999f;
		
		_gain = 1f;
		
		k = 1;
	}
	
	public override void NextSample (ref float sample_l, ref float sample_r)
	{
		if (effectEnabled) {
			// updating compression factor
			if (Level(sample_l, sample_r) > _treshold) {
				    // Target is threshold + (level − threshold)·rate. With 0.2, 0.1 and level 0.6
				    // the target is 0.24, and k moves 0.4% of the way there each sample at attack
				    // 0.996.
				    k = _attack * k + (1 - _attack) * (_treshold + (Level(sample_l,sample_r)-_treshold) * _rate);
			} else {
				    // release
				    k = _release * k + (1 - _release) * 1;	// if the signal level is lower than the treshold, the compression factor should be 1
													// but by doing this, since the k parameter should be quite fast (lower than 1ms), we get saturation
			}
			
			sample_l = sample_l * (k * _gain);
			sample_r = sample_r * (k * _gain);
		}
	}
	
	private float Level (float sample_l, float sample_r)
	{
		return (Mathf.Abs(sample_l) + Mathf.Abs(sample_r)) / 2;
	}
	
	public float GetCompressionLevel() {
		// Reports how far k is below 1, clamped to 0..1.
		return Mathf.Clamp01(1 - k);
	}
	
	public void SetTreshold(float treshold) {
		// the user treshold is a float in between 0 and 1 representing a peak of magnitude 1 and it is scaled down by sqrt(2)
		// thereby allowing signals as high as 1.41 to go through
		_treshold = Mathf.Clamp01(treshold / Mathf.Sqrt(2));
	}
	
	public void SetRate(float rate) {
		// the compression rate is given to us as a number between 0 and 1: 0 means no compression, 1 full compression.
		// we scale it so that no compression means 1:1, full compression 1:inf
		_rate = Mathf.Clamp01(1 - rate);
	}
	
	public void SetGain(float gain) {
		// Same exponential mapping as the other level controls: 0.5 gives unity gain, and 1 gives
		// about 4.16.
		_gain = (Mathf.Pow(10, gain) - 1)/(Mathf.Pow(10, 0.5f) - 1);
	}
	
	public void SetAttack(float attack) {
		// mapping attack from input values (0 to 1) to values ranging from 	f(0) = 0.97997 to f(1) = 0.99996 exponentially
		// this is done to allow a "smoother" control over the attack, making it more useful
		_attack = 0.99997f - 0.02f * Mathf.Exp(-8 * attack);
	}
	
	public void SetRelease(float release) {
		// mapping release from input values (0 to 1) to values ranging from 	f(0) = 0.97997 to f(1) = 0.99996 exponentially
		// this is done to allow a "smoother" control over the release, making it more useful
		_release = 0.99997f - 0.02f * Mathf.Exp(-8 * release);
	}
}
