/*
 * Under mouse or singing control, sets Blend to pitch clamped to 10..2300 divided by 2300, times
 * amplitude, so 1150 Hz at amplitude 1 gives 0.5. Key tapping fixes it at 1.
 */
using UnityEngine;

public class ValkyrieControl : MonoBehaviour {
	
	private Animator anim;
	
	private FreqOriginScript freq_source;
	
	void Awake () {
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		anim = GetComponent<Animator>();
	}
	
	void Update () {
		if (freq_source.control == FreqOriginScript.MOUSECONTROL || freq_source.control == FreqOriginScript.SINGCONTROL) {
			float pitch = freq_source.Freq();
			float amp = freq_source.Amplitude();
			if (pitch > 2300)
				pitch = 2300;
			if (pitch < 10)
				pitch = 10;
			float param = pitch/2300*amp;
			anim.SetFloat("Blend", param);
		}
		else {
			anim.SetFloat("Blend", 1);
		}
	}
}
