/*
 * Connects eight UI sliders to exposed float parameters on an AudioMixer, one per band from 32 Hz
 * to 4 kHz. Start registers a change handler for each slider, and each handler writes twice the
 * slider value to the parameter named after its band.
 */
using UnityEngine;
using UnityEngine.Audio;

public class EntryEqualizer : MonoBehaviour {

	public UISlider Slider32Hz;
	public UISlider Slider64Hz;
	public UISlider Slider128Hz;
	public UISlider Slider256Hz;
	public UISlider Slider500Hz;
	public UISlider Slider1Khz;
	public UISlider Slider2Khz;
	public UISlider Slider4Khz;
	
	public AudioMixer mixer;
	
	void Start () {
		EventDelegate.Add(Slider32Hz.onChange, Slider32Hz_Change);
		EventDelegate.Add(Slider64Hz.onChange, Slider64Hz_Change);
		EventDelegate.Add(Slider128Hz.onChange, Slider128Hz_Change);
		EventDelegate.Add(Slider256Hz.onChange, Slider256Hz_Change);
		EventDelegate.Add(Slider500Hz.onChange, Slider500Hz_Change);
		EventDelegate.Add(Slider1Khz.onChange, Slider1Khz_Change);
		EventDelegate.Add(Slider2Khz.onChange, Slider2Khz_Change);
		EventDelegate.Add(Slider4Khz.onChange, Slider4Khz_Change);
	}
	
	private void Slider32Hz_Change() {
		// A value of 0 is not sent, so moving a slider to 0 leaves the mixer at its last nonzero
		// setting; 0.5 sends 1.0.
		if(Slider32Hz.value > 0) {
			// The string must match the exposed parameter name in the mixer; otherwise SetFloat
			// returns false and nothing changes.
			mixer.SetFloat("32Hz", Slider32Hz.value*2);
		}
	}
	
	private void Slider64Hz_Change() {
		if(Slider64Hz.value > 0) {
			mixer.SetFloat("64Hz", Slider64Hz.value*2);
		}
	}
	
	private void Slider128Hz_Change() {
		if(Slider128Hz.value > 0) {
			mixer.SetFloat("128Hz", Slider128Hz.value*2);
		}
	}
	
	private void Slider256Hz_Change() {
		if(Slider256Hz.value > 0) {
			mixer.SetFloat("256Hz", Slider256Hz.value*2);
		}
	}
	
	private void Slider500Hz_Change() {
		if(Slider500Hz.value > 0) {
			mixer.SetFloat("500Hz", Slider500Hz.value*2);
		}
	}
	
	private void Slider1Khz_Change() {
		if(Slider1Khz.value > 0) {
			mixer.SetFloat("1Khz", Slider1Khz.value*2);
		}
	}
	
	private void Slider2Khz_Change() {
		if(Slider2Khz.value > 0) {
			mixer.SetFloat("2Khz", Slider2Khz.value*2);
		}
	}
	
	private void Slider4Khz_Change() {
		if(Slider4Khz.value > 0) {
			mixer.SetFloat("4Khz", Slider4Khz.value*2);
		}
	}
	
}
