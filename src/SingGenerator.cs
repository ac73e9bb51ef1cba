/*
 * Bends this AudioSource's pitch toward freq/440 and its volume toward twice the amplitude, moving
 * 0.3 per frame under mouse control and 0.01 otherwise; 880 Hz plays the clip at double speed.
 */
using UnityEngine;


public class SingGenerator : MonoBehaviour {
	private float phase;
	public  float freq;
	public  float gain;
	
	private FreqOriginScript freq_source;
	
	void Awake () {
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
	}
	
	void Update () {
		freq = freq_source.Freq();
		gain = freq_source.Amplitude();
		float speed = 0.01f;
		if (freq_source.control==FreqOriginScript.MOUSECONTROL)
			speed = 0.3f;
			
		GetComponent<AudioSource>().pitch = Mathf.MoveTowards(GetComponent<AudioSource>().pitch, freq/440, speed);
		GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume,gain*2,speed);
	}	
}
