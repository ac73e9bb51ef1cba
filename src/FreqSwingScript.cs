/*
 * Rocks a 2D rigidbody with a sine-shaped rotation whose size follows how closely any detected
 * pitch matches a random note between 3 and 10, unless resonance_frequency was preset and
 * overrides it. Update takes the detected note nearest the target and computes a target power. It
 * moves curr_pow toward that power by rot_change_delta when rising and ten times slower when
 * falling. While curr_pow exceeds 0.25 it awards one score point per frame, up to 100 in total.
 */
using UnityEngine;

public class FreqSwingScript : FreqReactorScript {
	
	public float swing_frequency;
	public float curr_pow;
	public float max_swing_amplitude;
	public float rot_change_delta;
	
	private FreqOriginScript freq_source;
	
	private int scoretogive;
	
	void Awake () {
		scoretogive = 100;
		RandomizeMe();
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		// calc ONLY ONE OF THE TWO, converts frequency or note to either of them
		if (resonance_frequency == 0)
			resonance_frequency = Tools.Note_To_Freq(resonance_note);
		else
			resonance_note = Tools.Freq_To_Note(resonance_frequency);
		curr_pow = 0;
	}
	
	private void RandomizeMe() {
		resonance_note = Random.Range(3f,10f);
	}
	
	void Update () {
		float wanted_amp = 0;
		if (freq_source.Amplitude() < 0.01f) {
		}
		else {
			// Choose the closest one
			float[] freqs = freq_source.Freqs();
			// 10000 stands for no match: with an empty Freqs array diff stays huge and wanted_amp
			// ends at zero.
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
			if (wanted_amp > 1)
				wanted_amp = 1;
			
		}
		
		if (wanted_amp > curr_pow) {
			curr_pow = Mathf.MoveTowards(curr_pow,wanted_amp,rot_change_delta);
		}
		else {
			curr_pow = Mathf.MoveTowards(curr_pow,wanted_amp,0.1f*rot_change_delta);
		}
		GetComponent<Rigidbody2D>().rotation = max_swing_amplitude*curr_pow*Mathf.Sin(2*Mathf.PI*Time.time*swing_frequency);
		
		if (curr_pow > 0.25f && scoretogive > 0) {
			Utils.Singleton<ComboCenter>.Instance.IncreaseScoreBy(1);
			scoretogive--;
		}
	}
}
