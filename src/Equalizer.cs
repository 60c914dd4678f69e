/*
 * Adds band-filtered copies of the input back onto it, boosting or cutting three or eight
 * frequency bands. Each band has one filter per channel: the lowest is low-pass, the highest
 * high-pass and the rest band-pass, all tuned from F_BANDS.
 */
using UnityEngine;

public class Equalizer : SoundEffect
{	
	int N_BANDS;
	
	float[] _band_level;
	
	static float[][] F_BANDS = { new float[3] {0.15f, 0.4f, 0.6f}, 		// 3 band N
		new float[8] {0.002f, 0.008f, 0.025f, 0.05f, 0.10f, 0.25f, 0.45f, 0.9f}};	// 8 band N
	
	Filter[][] band_filter;
	
	float buff_l;
	float buff_r;
	
	public Equalizer(int num_bands) {
		// For any other count the constructor stops with N_BANDS at 0, so NextSample leaves the
		// signal as it is.
		if(num_bands != 8 && num_bands != 3) {
			Debug.LogError("Equalizer: " + num_bands + " channels not supported, 3 or 8 expected");
			return;
		}
		
		N_BANDS = num_bands;
		_band_level = new float[N_BANDS];
		band_filter = new Filter[N_BANDS][];
		
		for(int n=0; n<N_BANDS; n++) {
			_band_level[n] = 0;
			
			band_filter[n] = new Filter[2];
			
			for(int i=0; i<2; i++) {
				band_filter[n][i] = new Filter();
				
				    if(n==0) {
					
					band_filter[n][i].SetFilterMode(Filter.FilterMode.LowPass);
					band_filter[n][i].SetFilterOrder(N_BANDS == 3 ? Filter.FilterOrder.First_6db_oct : Filter.FilterOrder.Third_18db_oct);
					
				} else if (n == N_BANDS-1) {
					
					band_filter[n][i].SetFilterMode(Filter.FilterMode.HighPass);
					band_filter[n][i].SetFilterOrder(N_BANDS == 3 ? Filter.FilterOrder.First_6db_oct : Filter.FilterOrder.Fourth_24db_oct);
					
				} else {
					
					band_filter[n][i].SetFilterMode(Filter.FilterMode.BandPass);
					band_filter[n][i].SetFilterOrder(Filter.FilterOrder.Second_12db_oct);
					
				}
				
				band_filter[n][i].SetCutoff(F_BANDS[N_BANDS == 3 ? 0 : 1][n]);
				band_filter[n][i].SetResonance(0f);
			}
		}
	}

	public override void NextSample (ref float sample_l, ref float sample_r)
	{
		if(effectEnabled) {
			// Every band filters these saved dry samples, not the running sum, so bands do not
			// feed into one another.
			buff_l = sample_l;
			buff_r = sample_r;
			
			for(int n=0; n<N_BANDS; n++) {
				sample_l += _band_level[n] * band_filter[n][0].Process(buff_l);
				sample_r += _band_level[n] * band_filter[n][1].Process(buff_r);
				
			}
		}
	}
	
	public void SetBandLevel(int band, float level) {
		if(band >= N_BANDS) {
			return;
		}
		
		// Maps 0..1 to -1..1: 0.5 leaves the band flat, 1 adds its filtered signal once more, 0
		// subtracts it.
		_band_level[band] = Mathf.Clamp(2*level-1, -1, 1);
	}
}
