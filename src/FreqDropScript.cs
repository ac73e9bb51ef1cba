/*
 * Knocks an object loose when the frequency source resonates with it. Each frame it takes the
 * detected note nearest its own and computes closeness as precision left times amplitude ratio,
 * capped at 1. Closeness of 0.25 or more drains health; anything less restores it. At zero health
 * it spins the Rigidbody2D and removes its swing script and itself.
 */
using UnityEngine;

public class FreqDropScript : FreqReactorScript {
	FreqOriginScript freq_source;

	float health;
	public float healthmax;

	void Awake () {
		health = healthmax;
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		// A zero frequency means it is derived from the note. Otherwise the frequency wins and the
		// note is derived from it.
		if (resonance_frequency == 0) {
			resonance_frequency = Tools.Note_To_Freq(resonance_note);
		}
		else {
			resonance_note = Tools.Freq_To_Note(resonance_frequency);
		}
	}
	
	void Update () {
		float closeness = 0;
		if (freq_source.Amplitude () < 0.01f) {
		} else {
			float[] freqs = freq_source.Freqs();
			float min = 10000;
			for (int i=0; i<freqs.Length; i++) {
				float cur = Tools.Freq_To_Note(freqs[i]);
				if (Mathf.Abs(cur-resonance_note)<Mathf.Abs (min-resonance_note)) {
					min = cur;
				}
			}
			// With precision 1, a nearest note 0.5 away and amplitude equal to amplitude_needed,
			// closeness is 0.5*1 = 0.5, which drains health.
			closeness = ((Mathf.Max(0, precision_needed-Mathf.Abs(min-resonance_note)))*(Mathf.Max(0, (freq_source.Amplitude()/amplitude_needed))));
			if (closeness > 1)
				closeness = 1;
		}
		if (closeness >= 0.25f) {
			health -= 0.03f;
			if (health <= 0)
			{
				// Range(0,2)*2-1 is -1 or 1, so the spin direction is random.
				GetComponent<Rigidbody2D>().angularVelocity = UnityEngine.Random.Range(5f,10f)*(UnityEngine.Random.Range(0,2)*2-1);
				Destroy(gameObject.GetComponent<FreqSwingScript>());
				Destroy(this);
			}
		}
		else {
			// Recovery is capped at healthmax.
			health += 0.4f;
			if (health > healthmax)
				health = healthmax;
		}
	}
}
