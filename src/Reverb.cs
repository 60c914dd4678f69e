/*
 * Builds a reverb from a series of Delay effects with fixed random lengths; each line processes
 * the previous line's output, and the result is boosted by amp.
 */
using UnityEngine;

public class Reverb : SoundEffect
{
	private const float baseDelay = 0.25f;
	
	int delayLinesNumber;
	private Delay[] delayLine;
	private const int randomSeed = 6272894;
	
	private float amp;
	public Reverb(int delayLines) {
		delayLinesNumber = delayLines;
		
		delayLine = new Delay[delayLinesNumber];
		
		// A fixed seed gives the same delay lengths each run, and also reseeds Unity's shared
		// Random.
		Random.seed = randomSeed;
		
		for(int i=0; i<delayLinesNumber; i++) {
			delayLine[i] = new Delay(baseDelay);
			// Each line's buffer holds one second, so 0.5..1 picks 0.125 to 0.25 seconds.
			delayLine[i].SetDelay(Random.Range(0.5f,1f));
			delayLine[i].Reset();
			delayLine[i].effectEnabled = true;
		}
		
		amp = 1f;
	}
	
	public override void NextSample (ref float sample_l, ref float sample_r)
	{
		if(effectEnabled) {
			for(int i=0; i<delayLinesNumber; i++) {
				delayLine[i].NextSample(ref sample_l, ref sample_r);
			}
		
			sample_l *= amp;
			sample_r *= amp;
		}
	}
	
	public void SetDecay(float decay) {
		decay *= 0.5f;
		for(int i=0; i<delayLinesNumber; i++) {
			delayLine[i].SetDecay(decay);
		}
	}
	
	public void SetMixLevel(float mix) {
		mix *= 0.4f;
		for(int i=0; i<delayLinesNumber; i++) {
			delayLine[i].SetMixLevel(mix);
		}
		
		// A mix of 1 gives 0.4 per line and amp 1.8.
		amp = 1 + 2*mix;
	}
}
