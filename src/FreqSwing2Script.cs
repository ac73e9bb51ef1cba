/*
 * Pushes a 2D rigidbody sideways when the pitch source sounds near this object's resonance note
 * and loudly enough. Awake fills whichever of resonance_frequency or resonance_note was left at
 * zero. Update turns note distance and loudness into a target power and eases curr_pow 3% toward
 * it each frame. From 0.01 upward, it applies that force only within 0.1 units of the starting x,
 * along the current velocity (negative when at rest).
 */
using UnityEngine;

public class FreqSwing2Script : MonoBehaviour {
	
	public float resonance_note;
	public float resonance_frequency;
	public float precision_needed; // HOW PRECISELY the frequency has to match
	public float amplitude_needed;
	
	public float swing_frequency;
	private float curr_pow;
	public float max_swing_amplitude;

	private FreqOriginScript freq_source;
	private float init_x;
	private int dir;
	
	void Awake ()
	{ 
		dir = 1;
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		// calc ONLY ONE OF THE TWO, converts frequency or note to either of them
		if (resonance_frequency == 0)
			resonance_frequency = Tools.Note_To_Freq(resonance_note);
		else
			resonance_note = Tools.Freq_To_Note(resonance_frequency);
		curr_pow = 0;
		init_x = transform.position.x;
	}
	
	void Update () {
		float wanted_amp = 0;
		if (freq_source.Amplitude() < 0.01f || freq_source.Freq() < 1) {
		}
		else {
			float intnote = Tools.Freq_To_Note(freq_source.Freq());
			// A 2-norm of the difference, almost
			// normalized with precision_needed & amplitude_needed + clipped
			float diff = intnote - resonance_note;
			
			// Worked: precision_needed 1, diff 0.4, amplitude 1 and amplitude_needed 2 give 0.6
			// times 0.5, so 0.3.
			wanted_amp = Mathf.Max(0.0f,precision_needed-Mathf.Abs(diff))*Mathf.Max(0.0f,freq_source.Amplitude()/amplitude_needed);
			if (wanted_amp > 1)
				wanted_amp = 1;
		}
		
		curr_pow = Mathf.Lerp(curr_pow,wanted_amp,0.03f);
		if (curr_pow < 0.01f) {
		}
		else {
			if (GetComponent<Rigidbody2D>().velocity.x <= 0 && Mathf.Abs(transform.position.x-init_x)<0.1f)
				GetComponent<Rigidbody2D>().AddForce(new Vector2(-curr_pow,0));
			else if (GetComponent<Rigidbody2D>().velocity.x >= 0 && Mathf.Abs(transform.position.x-init_x)<0.1f)
				GetComponent<Rigidbody2D>().AddForce(new Vector2(curr_pow,0));
		}
	}
}
