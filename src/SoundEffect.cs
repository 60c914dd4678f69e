/*
 * Base for stereo effects that rewrite one left/right sample pair in place per NextSample call.
 */
using UnityEngine;

public abstract class SoundEffect
{
	public bool effectEnabled;
	
	public abstract void NextSample (ref float sample_l, ref float sample_r);
}
