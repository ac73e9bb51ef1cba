/*
 * Tilts this object's parent about z as detected pitches match a random resonance note, carrying a
 * vase that is held 8.9 units along this object's up axis until it falls. curr_pow rises by
 * rot_change_delta per frame and falls ten times slower. Above 0.4, Fall hands the vase to physics
 * and its ShardOnImpact. It then removes this component after one second, which lowers the
 * FreqReactorScript count that GeneralStuffScript checks.
 */
using UnityEngine;

public class FreqSwingScript3D : FreqReactorScript {
	
	public float swing_frequency;
	public float curr_pow;
	public float max_swing_amplitude;
	public float rot_change_delta;
	
	private bool fall;
	
	private Quaternion origrot;
	
	private FreqOriginScript freq_source;
	
	public GameObject vase;
	
	public float dirmul;
	
	void Awake () {
		RandomizeMe();
		origrot = transform.rotation;
		fall = false;
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		// calc ONLY ONE OF THE TWO, converts frequency or note to either of them
		if (resonance_frequency == 0)
			resonance_frequency = Tools.Note_To_Freq(resonance_note);
		else
			resonance_note = Tools.Freq_To_Note(resonance_frequency);
		curr_pow = 0;
	}
	
	private void RandomizeMe() {
		// Zeroing the frequency makes Awake keep the random note and derive the frequency from it,
		// e.g. note 0 gives 440 Hz.
		resonance_frequency = 0;
		resonance_note = Random.Range(0f,5f);
	}
	
	void Update () {
		if (!fall)
			vase.transform.position = transform.position + transform.up*8.9f;
				
		float wanted_amp = 0;
		if (freq_source.Amplitude() < 0.01f) {
		}
		else {
			// Choose the closest one
			float[] freqs = freq_source.Freqs();
			float closest = 10000;
			for (int i = 0; i < freqs.Length; i++) {
				float note = Tools.Freq_To_Note(freqs[i]);
				if (Mathf.Abs(note - resonance_note) < Mathf.Abs(closest - resonance_note))
					closest = note;
			}
			// A 2-norm of the difference, almost
			// normalized with precision_needed & amplitude_needed + clipped
			float diff = closest - resonance_note;
			
			wanted_amp = Mathf.Max(0.0f,precision_needed-Mathf.Abs(diff))*Mathf.Max(0.0f,freq_source.Amplitude()/amplitude_needed);
			// After the fall the target is zero, so curr_pow decays and the parent slowly tilts
			// back.
			if (fall)
				wanted_amp = 0;
			if (wanted_amp > 1)
				wanted_amp = 1;
			
		}
		
		if (wanted_amp > curr_pow) {
			curr_pow = Mathf.MoveTowards(curr_pow,wanted_amp,rot_change_delta);
		}
		else {
			curr_pow = Mathf.MoveTowards(curr_pow,wanted_amp,0.1f*rot_change_delta);
		}
		transform.parent.rotation = Quaternion.Euler(new Vector3(0,0,dirmul*(-curr_pow*max_swing_amplitude)));
		
		if (curr_pow > 0.4f && !fall) {
			Fall();
		}
	}
	
	private void Fall() {
		fall = true;
		vase.GetComponent<ShardOnImpact>().StartMe();
		vase.transform.parent = null;
		vase.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		Destroy(this,1);
	}
	
	private void LateUpdate() {
	}
}
