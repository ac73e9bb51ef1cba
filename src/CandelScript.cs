/*
 * A candle that lights when the frequency source is loud and near its note. Once lit and tipped
 * past 45 degrees, it damages characters within 3 units and then removes itself.
 */
using UnityEngine;

public class CandelScript : FreqReactorScript {
	public GameObject[] flames;
	FreqOriginScript freq_source;
	public bool lit;
	void Start () {
		lit = false;
		// Read in Start rather than Awake, so it sees any note a spawner assigns right after
		// Instantiate. The candle's note is one below the fall script's note.
		resonance_note = GetComponent<FreqFallScript>().resonance_note - 1;
		resonance_frequency = Tools.Note_To_Freq(resonance_note);
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
	}
	
	void Update () {
		if (freq_source == null)
			return;
		// Lighting needs an amplitude above 0.3 and a note within 2 of resonance. It also needs a
		// 1-in-15 roll each frame, because the integer Range excludes 15; this adds a random
		// delay.
		if (freq_source.Amplitude() > 0.3f && Mathf.Abs(Tools.Freq_To_Note(freq_source.Freq()) - resonance_note) < 2f && UnityEngine.Random.Range(0, 15) == 0)
			Light ();
		if (lit && Mathf.Abs(GetComponent<Rigidbody2D> ().rotation) > 45) {
			character_killer[] chars = FindObjectsOfType<character_killer>();
			for (int i=0; i<chars.Length; i++) {
				if (Vector3.Distance(chars[i].gameObject.transform.position, transform.position) < 3f)
					chars[i].GetDamage(6f);
			}
			// This removes only this component, so the damage is dealt once while the flames and
			// the object remain.
			Destroy (this);
		}
	}

	void Light(){
		lit = true;
		for (int i = 0; i < flames.Length; i++) {
			flames[i].GetComponent<SpriteRenderer>().enabled = true;
		}
	}
}
