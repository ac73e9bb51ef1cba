/*
 * Finds pitches in the microphone signal by scanning an FFT spectrum for local peaks. InitMike
 * starts a looping one-second recording at 44100 Hz and plays it through this AudioSource, whose
 * output OnAudioFilterRead silences. Update reads 4096 bins and keeps every local maximum above
 * the shared threshold in bins 40 to 399. It reports the loudest one as pitch with amplitude 1,
 * then raises or lowers the threshold depending on whether more than seven peaks were found.
 */
using UnityEngine;
using System.Collections.Generic;

public class Microphoner : MonoBehaviour {

	public const int minfreq = 40;
	public const int maxfreq = 400;
	
	public const int freqsamples = 4096;
	
	public float[] allpitches;
	
	public static float threshold = 0.002f;
	public static float origthreshold = 0.002f;
	
	public const float threshold_change = 1.04f;
	
	public float pitch;
	public float amplitude;
	
	public float[] li;
	
	void Awake () {
		li = new float[freqsamples];
		allpitches = new float[0];
	}
	
	public void InitMike() {
		foreach (string device in Microphone.devices)
		{
			Debug.Log("Name: " + device);
		}
	    GetComponent<AudioSource>().clip = Microphone.Start(null, true, 1, 44100);
	    GetComponent<AudioSource>().loop = true; 
	    while (Microphone.GetPosition(null) <= 0) {
		}
    	GetComponent<AudioSource>().Play();
	}
	
	void Update () {
		List<float> allpitches = new List<float>();
		li = new float[freqsamples];
		GetComponent<AudioSource>().GetSpectrumData(li, 0, FFTWindow.Hamming);
		float max_magnitude=0;
		int max_index=0;
		for (int i = minfreq; i < maxfreq; i++) {
			bool islocalmax = true;
			if (li[i] < li[i+1])
				islocalmax = false;
			if (li[i] < li[i-1])
				islocalmax = false;
			if (li[i] > threshold && islocalmax) {
				// The loudest peak above threshold gives the pitch.
				if (li[i] > max_magnitude) {
					max_magnitude = li[i];
					max_index = i;
				}
				allpitches.Add(Idx_To_Pitch(i));
			}
		}
		
		
		float interpolated_max_index=max_index;
		if (max_index>0 && max_index < freqsamples-1) {
			// Refinement from neighbour ratios: alpha 0.5 and gamma 1 shift the index by
			// 0.5*(1-0.25)=0.375 toward the right neighbour.
			float alpha = li[max_index-1]/li[max_index];
			float gamma = li[max_index+1]/li[max_index];
			interpolated_max_index += 0.5f*(gamma*gamma-alpha*alpha);
		}
		pitch = Idx_To_Pitch(interpolated_max_index);
		amplitude = 0;
		if (max_index>0)
			amplitude = 1;
		this.allpitches = allpitches.ToArray();
		if (this.allpitches.Length > 7) {
			threshold *= threshold_change;
		}
		else {
			threshold = Mathf.Max(origthreshold,threshold/threshold_change);
		}
	}
	
	public static float Idx_To_Pitch(float idx) {
		// Bins span 0 to 22050 Hz, half the 44100 Hz rate, so bin 40 is about 215 Hz and bin 400
		// about 2153 Hz.
		return idx*22050/freqsamples;
	}
	
	public static int Pitch_To_Idx(float pitch) {
		return (int)(pitch*freqsamples/22050);
	}
	
	void OnAudioFilterRead(float[] data, int channels) {
		for (int i = 0; i < data.Length; i++) {
			data[i] *= 0.0f;
		}
	}
}
