/*
 * Draws a 360-bar frequency display. Awake creates the bars. Each frame, bars whose index matches
 * a FreqReactorScript's resonance frequency turn green and the rest red. Bar heights then follow
 * the mode: Microphoner's spectrum in sing mode, a small peak at the source's pitch otherwise, or
 * flat when the source is quiet.
 */
using UnityEngine;

public class FreqMeter : MonoBehaviour
{
	GameObject[] bars;
	GameObject[] thresholdBars;

	public float width;
	public GameObject bar;
	FreqOriginScript freq_source;
	Microphoner m;

	public Vector2 poz;
	void Awake () {
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		m = GameObject.Find("Microphoner").GetComponent<Microphoner>();
		bars = new GameObject[360];
		for (int i=0; i<360; i++) {
			bars[i] = Instantiate(bar);
			bars[i].transform.position = Idx_To_Bar_Pos(i, 0);
			bars[i].GetComponent<SpriteRenderer>().material.color = Color.red;
		}
		thresholdBars = new GameObject[0];
		UpdateObjFreqs(true);
	}
	void UpdateObjFreqs(bool first) {
		FreqReactorScript[] reactors = FindObjectsOfType<FreqReactorScript>();
		for (int i=0; i<360; i++) {
			bool matches = false;
			for (int j=0; j<reactors.Length; j++) {
				// Bar i stands for spectrum index i + minfreq. It turns green only on an exact
				// match.
				if (Mathf.Abs(Microphoner.Pitch_To_Idx(reactors[j].resonance_frequency)-(i+Microphoner.minfreq)) == 0) {
					matches = true;
				}
			}
			if (matches)
				bars[i].GetComponent<SpriteRenderer>().material.color = Color.green;
			else 
				bars[i].GetComponent<SpriteRenderer>().material.color = Color.red;
		}
	}
	void OnGUI() {
		if (freq_source.control == FreqOriginScript.SINGCONTROL) {
			string pitchText = string.Empty;
			for (int i=0; i<m.allpitches.Length; i++) {
				pitchText += " " + (m.allpitches[i]*(Mathf.Pow (2, freq_source.OctaveMultiplier))).ToString();
			}
		}
		else if (freq_source.Amplitude() > 0.01f) {
		}
	}
	void Update () {
		UpdateObjFreqs(false);
		for (int i=0; i<360; i++) {
			if (freq_source.control == FreqOriginScript.SINGCONTROL) {
				// Sing control shows the raw spectrum, with the index scaled by
				// 2^-OctaveMultiplier. Indices past the spectrum stay flat.
				int idx = (int)((i+Microphoner.minfreq) * (Mathf.Pow (2, -freq_source.OctaveMultiplier)));
				float amp = 0;
				if (idx < m.li.Length)
					amp = m.li[idx];
				bars[i].transform.position = Idx_To_Bar_Pos(i, amp);
			} else if (freq_source.Amplitude() < 0.01f) {
				bars[i].transform.position = Idx_To_Bar_Pos(i, 0);
			} else {
				float freq = freq_source.Freq();
				float pitchIdx = Microphoner.Pitch_To_Idx(freq);
				// The peak height is (4 - distance)*0.002. A distance of 0 gives 0.008, 2 gives
				// 0.004, and 4 or more gives 0.
				bars[i].transform.position = Idx_To_Bar_Pos(i, Mathf.Max(0, 4-Mathf.Abs(i+Microphoner.minfreq-pitchIdx))*0.002f);
			}
		}
		for(int i=0; i<thresholdBars.Length; i++) {
			// Places a threshold marker at each 220*2^i Hz index, at the height of
			// Microphoner.threshold.
			thresholdBars[i].transform.position = Idx_To_Bar_Pos(Microphoner.Pitch_To_Idx(Mathf.Pow(2, i)*220)-Microphoner.minfreq, Microphoner.threshold);
			thresholdBars[i].GetComponent<SpriteRenderer>().material.color = Color.red;
			thresholdBars[i].GetComponent<SpriteRenderer>().sortingOrder = -1;
		}
	}
	Vector3 Idx_To_Bar_Pos(int i, float amp) {
		if (amp > 0.01f)
			amp = 0.01f;
		// Bars sit width/360 apart, so 360 bars span width. Heights are capped at 0.01 and scaled
		// by 150, so a bar is at most 1.5 tall.
		return (Vector3)(poz) + new Vector3(i*10f/3600f*width, amp*150f, 0);
	}

}
