/*
 * A breakable object whose note is kept one above the FreqSwingScript on the same object. It
 * shakes while the frequency source resonates with it. When health runs out, it shatters into 30
 * shards, adds 10 to the score and destroys itself. Closeness works as in the other reactors: the
 * nearest detected note, (precision minus distance) times the amplitude ratio, capped at 1.
 */
using UnityEngine;

public class FreqExploScript : FreqReactorScript {
	public Sprite[] shards;
	public GameObject shard;
	FreqOriginScript freq_source;

	Vector2 offs;
	
	float health;
	public float healthmax;

	void Awake () {
		// Needs a FreqSwingScript on the same object. If resonance_frequency is already nonzero,
		// the note is taken from it instead until Update reapplies the swing note.
		Follow_Swing_Note();
		health = healthmax;
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		if (resonance_frequency == 0) {
			resonance_frequency = Tools.Note_To_Freq(resonance_note);
		}
		else {
			resonance_note = Tools.Freq_To_Note(resonance_frequency);
		}
		offs = Vector2.zero;
	}
	void Follow_Swing_Note() {
		resonance_note = GetComponent<FreqSwingScript>().resonance_note+1f;
	}
	void Update () {
		// Reapplied every frame, so changes to the swing note are followed.
		Follow_Swing_Note();
		float closeness = 0;
		if (freq_source.Amplitude() < 0.01f) {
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
		if (closeness > 0.25f)
		{
			// Shake strength grows linearly with closeness: 0.5 gives 0.05 and 1 gives 0.15.
			float magnitude = (closeness - 0.25f)/0.25f*0.05f;
			Vector2 newtran = new Vector2(Random.Range (-magnitude, magnitude), Random.Range (-magnitude, magnitude));
			// The previous offset is undone before the new one is added, so the object jitters
			// around its resting spot instead of drifting.
			transform.position = transform.position + (Vector3)(newtran - offs);
			offs = newtran;
		}
		else
		{
			// Below the threshold, the last offset is removed, so the object comes back to rest.
			transform.position = transform.position - (Vector3)offs;
			offs = Vector2.zero;
		}
		// This check uses >= while the shake uses >. At exactly 0.25, health drains but the object
		// does not shake.
		if (closeness >= 0.25f) {
			health -= 0.03f;
			if (health <= 0)
			{
				// Shards spawn only when sprites are given. The score and the destruction happen
				// either way.
				if (shards.Length > 0)
				{
					for (int i = 0 ; i < 30; i++)
					{
						GameObject shard = Instantiate<GameObject>(this.shard);
						shard.GetComponent<SpriteRenderer>().sprite = shards[Random.Range (0, shards.Length)];
						// Each shard is placed 2 units below along transform.up, then shifted by a
						// random amount.
						shard.transform.position = transform.position - 2*transform.up + new Vector3(UnityEngine.Random.Range(-0.7f, 0.7f), UnityEngine.Random.Range(-0.25f, 0.6f)-1, 0);
						shard.GetComponent<Rigidbody>().rotation = Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360));
						shard.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, UnityEngine.Random.Range(-2f,2f));
						if (GetComponent<FreqSwingScript>()) {
							FreqSwingScript fss = GetComponent<FreqSwingScript>();
							// With a swing script, velocity on x and z is added in proportion to
							// curr_pow times 8. Without one, a random falling velocity is set
							// instead.
							shard.GetComponent<Rigidbody>().velocity += new Vector3(UnityEngine.Random.Range(-fss.curr_pow*8, fss.curr_pow*8), 0, UnityEngine.Random.Range(-fss.curr_pow*8, fss.curr_pow*8));
						} else {
							shard.GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 0f), UnityEngine.Random.Range(-2f, 2f));
						}
					}
				}
				Utils.Singleton <ComboCenter>.Instance.IncreaseScoreBy(10);
				Destroy(gameObject);
			}
			
		}
		else {
			// Recovers 0.1 per frame, capped at healthmax.
			health += 0.1f;
			if (health > healthmax)
				health = healthmax;
		}
	}
}
