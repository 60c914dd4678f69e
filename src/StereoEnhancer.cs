/*
 * Widens stereo by mixing into each channel a delayed copy of the opposite channel, held in ring
 * buffers written once per sample.
 */
using UnityEngine;

public class StereoEnhancer : SoundEffect
{
	private const int FACTOR = 40;
	
	float _level;
	
	int _phase_l;
	int _phase_r;
	
	int N_BUF;
	float[] buffer_l;
	float[] buffer_r;
	
	int position;
	int out_pos_l;
	int out_pos_r;
	
	public StereoEnhancer() {
		// The buffers hold 1/40 s; at 48000 Hz that is 1200 samples, and the default phase of half
		// delays by 600 samples, 12.5 ms.
		N_BUF = AudioSettings.outputSampleRate / FACTOR;
		_level = 0.5f;
		_phase_l = _phase_r = N_BUF/2;
		
		buffer_l = new float[N_BUF];
		buffer_r = new float[N_BUF];
		
		position = 0;
	}
	
	public override void NextSample (ref float sample_l, ref float sample_r)
	{
		if(effectEnabled) {
			UpdateBuffers(sample_l, sample_r);
			
			sample_l = (1-_level)*sample_l + _level*buffer_r[out_pos_r];
			sample_r = (1-_level)*sample_r + _level*buffer_l[out_pos_l];
		}
	}
	
	private void UpdateBuffers(float sample_l, float sample_r) {
		buffer_l[position] = sample_l;
		buffer_r[position] = sample_r;
		
		out_pos_l = position - _phase_l;
		out_pos_r = position - _phase_r;
		
		if(out_pos_l < 0) {
			out_pos_l += N_BUF;
		}
		
		if(out_pos_r < 0) {
			out_pos_r += N_BUF;
		}
		
		position++;
		
		if(position == N_BUF) {
			position = 0;
		}
	}
	
	public void SetLevel(float level) {
		_level = Mathf.Clamp01(level);
	}
	
	public void SetPhase(int channel, float phase) {
		if(channel == 0) {
			// Phase 0 and phase 1 both read the sample just written, giving no delay, since
			// out_pos wraps back to position.
			_phase_l = (int) (N_BUF * Mathf.Clamp01(phase));
		} else if (channel == 1) {
			_phase_r = (int) (N_BUF * Mathf.Clamp01(phase));
		}
	}
}
