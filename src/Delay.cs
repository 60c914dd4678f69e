using UnityEngine;

/// <summary>
/// Stereo feedback delay over circular buffers sized for four times the maximum delay.
/// </summary>
public class Delay : SoundEffect
{	
	private const int bufferSizeMultiplier = 2;
	
	// properties
	private float maxDelay;
	private int delaySamples;
	
	private float decayLevel;
	private float feedbackLevel;
	
	private float mixLevel;
	
	private float amp;
	
	// buffer components
	private int bufferSize;
	private float[] buffer_l;
	private float[] buffer_r;
	
	private int delayReader;
	private int delayWriter;
	
	private int indexPrevious;
	private int indexCurrent;

	private float dataFinal_l;
	private float dataFinal_r;
	
	private float dataCurrent_l;
	private float dataCurrent_r;
	
	public Delay (float maxDelaySeconds) {
		
		maxDelay = maxDelaySeconds;
		
		// For example, maxDelay 1 s at 48000 Hz gives 192000 samples per channel.
		bufferSize = (int) (4f * maxDelay * AudioSettings.outputSampleRate);
		
		amp = 1;
		
		Reset();		
	}
	
	/// <summary>
	/// Allocates new zeroed buffers, which drops every stored echo.
	/// </summary>
	public void Reset() {
		delayWriter = bufferSize - 1;
		
		buffer_l = new float[bufferSize];
		buffer_r = new float[bufferSize];
	}	
	
	public override void NextSample (ref float sample_l, ref float sample_r)
	{
		if (effectEnabled) {
		
			// delay reader cursor
			delayReader = delayWriter-delaySamples;
			if(delayReader < 0) {
				delayReader += bufferSize;
			}
		
			// cursor indexes
			indexCurrent = delayReader;
			
			indexPrevious = delayReader - 1;
			if(indexPrevious < 0) {
				indexPrevious += bufferSize;
			}
			
		
			// fetch values from buffers
			dataCurrent_l = buffer_l[indexCurrent];
			dataCurrent_r = buffer_r[indexCurrent];

		
			// write output to buffers
			dataFinal_l = sample_l + dataCurrent_l*feedbackLevel;
			dataFinal_r = sample_r + dataCurrent_r*feedbackLevel;
		
			buffer_l[delayWriter] = dataFinal_l;
			buffer_r[delayWriter] = dataFinal_r;
		
			// delay output
			sample_l = (1-mixLevel)*sample_l + mixLevel*(dataFinal_l/2 + dataCurrent_l*decayLevel/2);
			sample_r = (1-mixLevel)*sample_r + mixLevel*(dataFinal_r/2 + dataCurrent_r*decayLevel/2);
		
			// boosting the amplitude of the resulting signal
			sample_l = sample_l*amp;
			sample_r = sample_r*amp;
		
			// increment cursor
			delayWriter++;
			if(delayWriter > bufferSize - 1) {
				delayWriter = 0;
			}
		}
	}
	
	public void SetDelay(float delay) {
		// Maps 0..1 onto 0..maxDelay. For example, 0.5 with a 192000 buffer gives 24000 samples,
		// which is 0.5 s at 48000 Hz.
		int DELAY = (int) (delay*bufferSize/4f);
		// Resets only when the sample count changes, so calling it every frame with the same value
		// keeps the echoes.
		if(delaySamples != DELAY) {
			delaySamples = DELAY;
			Reset();
		}
	}
	
	public void SetDecay(float decay) {
		// decayLevel is the amplitude of the Delay output which is added to the original signal
		// it is multiplied by decay/2 because its amplitude is always too loud when decay is 1
		decayLevel = decay/2;
		
		// feedback level is the amplitude of the the Delay output which is added to the Delay buffer
		// its amplitude has to be decay in order for it to have an infinite decay, that is, always stay in the buffer
		feedbackLevel = decay;
	}
	
	public void SetMixLevel(float mix) {
		// mixLevel is the amplitude of the Delay output which is added to the original signal to add a new Delay tap
		mixLevel = Mathf.Clamp01(mix);
		
		// amplifying the signal by mix to balance the total output
		amp = 1 + mix;
	}
}
