/*
 * Makes an object fall when the frequency source resonates with it, using the same closeness
 * measure as the other reactors. Health stays in 0..1: it loses 0.05 per frame at closeness 0.25
 * or more and regains 0.06 otherwise. At zero it adds a random spin, removes its swing script and
 * itself, and destroys the object three seconds later.
 */
using UnityEngine;

public class FreqFallScript : FreqReactorScript {
	FreqOriginScript freq_source;
	
	float health;
	// Use this for initialization

	void Awake () {
		// Starting at 1, it takes about 20 consecutive resonant frames to fall. Any quiet frame
		// restores 0.06.
		health = 1;
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		if (resonance_frequency == 0) {
			resonance_frequency = Tools.Note_To_Freq(resonance_note);
		}
		else {
			resonance_note = Tools.Freq_To_Note(resonance_frequency);
		}
	}
	
	// Update is called once per frame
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
			closeness = ((Mathf.Max(0, precision_needed-Mathf.Abs(min-resonance_note)))*(Mathf.Max(0, (freq_source.Amplitude()/amplitude_needed))));
			if (closeness > 1)
				closeness = 1;
		}
		if (closeness >= 0.25f) {
			health -= 0.05f;
			if (health <= 0)
			{
				// += adds to any spin the body already has. Range(0,2)*2-1 picks the sign.
				GetComponent<Rigidbody2D>().angularVelocity += UnityEngine.Random.Range(5f,10f)*(UnityEngine.Random.Range(0,2)*2-1);
				Destroy(gameObject.GetComponent<FreqSwingScript>());
				Destroy(this);
				Destroy(gameObject, 3f);
			}
		}
		else {
			health += 0.06f;
			if (health > 1)
				health = 1;
		}
	}
}
