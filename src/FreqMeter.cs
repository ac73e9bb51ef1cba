using UnityEngine;

/// <summary>
/// Draws 360 bars, where bar i stands for Microphoner index i+40. Bars matching a reactor's
/// resonance turn green, and the current pitch raises nearby bars.
/// </summary>
public class FreqMeter : MonoBehaviour
{
	GameObject[] s;
	GameObject[] eb;
	GameObject[] obfreqs;

	public float width;
	public GameObject bar;
	float heihei;
	FreqOriginScript freq_source;
	Microphoner m;

	public Vector2 poz;
	void Awake () {
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		m = GameObject.Find("Microphoner").GetComponent<Microphoner>();
		heihei = -5.7f;
		s = new GameObject[360];
		for (int i=0; i<360; i++) {
			s[i] = (GameObject)Instantiate(bar);
			s[i].transform.position = Idx_To_Bar_Pos(i, 0);
			s[i].GetComponent<SpriteRenderer>().material.color = Color.red;
		}
		eb = new GameObject[0];
		UpdateObjFreqs(true);
	}
	void UpdateObjFreqs(bool first) {
		int count = 0;
		FreqReactorScript[] frss = FindObjectsOfType<FreqReactorScript>();
		for (int i=0; i<360; i++) {
			bool test = false;
			for (int j=0; j<frss.Length; j++) {
				// A bar is green only when some reactor's resonance frequency maps exactly to its
				// index.
				if (Mathf.Abs(Microphoner.Pitch_To_Idx(frss[j].resonance_frequency)-(i+40)) == 0) {
					test = true;
				} else {
				}
			}
			if (test)
				s[i].GetComponent<SpriteRenderer>().material.color = Color.green;
			else 
				s[i].GetComponent<SpriteRenderer>().material.color = Color.red;
		}
	}
	void OnGUI() {
		if (freq_source.control == 1) {
			string lol = string.Empty;
			for (int i=0; i<m.allpitches.Length; i++) {
				lol += " " + (m.allpitches[i]*(Mathf.Pow (2, freq_source.OctaveMultiplier))).ToString();
			}
		}
		else if (freq_source.Amplitude() > 0.01f) {
		}
	}
	void Update () {
		UpdateObjFreqs(false);
		for (int i=0; i<360; i++) {
			if (freq_source.control == 1) {
				// Control mode 1 shows the raw spectrum, with the index scaled by
				// 2^-OctaveMultiplier. Indices past the spectrum stay flat.
				int idx = (int)((i+40) * (Mathf.Pow (2, -freq_source.OctaveMultiplier)));
				float amp = 0;
				if (idx < m.li.Length)
					amp = m.li[idx];
				s[i].transform.position = Idx_To_Bar_Pos(i, amp);
			} else if (freq_source.Amplitude() < 0.01f) {
				s[i].transform.position = Idx_To_Bar_Pos(i, 0);
			} else {
				float freq = freq_source.Freq();
				float idxotpitch = Microphoner.Pitch_To_Idx(freq);
				// Bars within 4 indices of the detected pitch form a peak: distance 0 gives 0.008,
				// and distance 2 gives 0.004.
				s[i].transform.position = Idx_To_Bar_Pos(i, Mathf.Max(0, 4-Mathf.Abs(i+40-idxotpitch))*0.002f);
			}
		}
		for(int i=0; i<eb.Length; i++) {
			eb[i].transform.position = Idx_To_Bar_Pos(Microphoner.Pitch_To_Idx(Mathf.Pow(2, i)*220)-40, Microphoner.threshold);
			eb[i].GetComponent<SpriteRenderer>().material.color = Color.red;
			eb[i].GetComponent<SpriteRenderer>().sortingOrder = -1;
		}
	}
	/// <summary>
	/// Height is capped at amp 0.01, which is 1.5 units. Bars are spaced width/360 apart.
	/// </summary>
	Vector3 Idx_To_Bar_Pos(int i, float amp) {
		if (amp > 0.01f)
			amp = 0.01f;
		return (Vector3)(poz) + new Vector3(i*10f/3600f*width, amp*150f, 0);
	}

}
