/*
 * Multiplies both channels by a gain and keeps the last output magnitude, which GetVolumeLevel
 * scales by √2 and clamps to 0..1 for metering.
 */
using UnityEngine;

public class GainBooster : SoundEffect
{
	private float _gain;
	
	private float volume;
	
	public GainBooster() {
		_gain = 1;
		volume = 0;
	}
	
	public override void NextSample(ref float sample_l, ref float sample_r) {
		if(effectEnabled) {
			sample_l *= _gain;
			sample_r *= _gain;
			
			UpdateVolumeLevel(sample_l, sample_r);
		}
	}
	
	private void UpdateVolumeLevel(float sample_l, float sample_r) {
		
		volume = (Mathf.Abs(sample_l) + Mathf.Abs(sample_r)) / 2;
	}
	
	public float GetVolumeLevel() {
		return Mathf.Clamp01(volume*Mathf.Sqrt(2));
	}
	
	public void SetGain(float gain) {
		// 0 gives 0, 0.5 gives 1, 1 gives about 5.47.
		_gain = (Mathf.Pow(20, gain) - 1)/(Mathf.Pow(20, 0.5f) - 1);
	}
}
