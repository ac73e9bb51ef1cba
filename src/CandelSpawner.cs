/*
 * Spawns between min and max candles, inclusive, at positions taken from a PositionHolderScript.
 * Each candle's fall and swing scripts get the same random note in 19..22, its frequency, and
 * thresholds of 1.
 */
using UnityEngine;

public class CandelSpawner : MonoBehaviour {
	public GameObject placelist;
	public GameObject spawned;

	public int min;
	public int max;

	void Start () {
		// Integer Range excludes its upper bound, hence the max+1.
		int count = UnityEngine.Random.Range (min, max+1);
		for (int i=0; i<count; i++) {
			GameObject candle = Instantiate(spawned, placelist.GetComponent<PositionHolderScript>().GetRandomPositionOnce(), Quaternion.identity);
			FreqFallScript ffs = candle.GetComponentInChildren<FreqFallScript>();
			FreqSwingScript fss = candle.GetComponentInChildren<FreqSwingScript>();
			ffs.resonance_note = UnityEngine.Random.Range(19f, 22f);
			fss.resonance_note = ffs.resonance_note;
			// Frequencies are recomputed here because the scripts' Awake already ran inside
			// Instantiate, using the prefab's notes.
			ffs.resonance_frequency = Tools.Note_To_Freq(ffs.resonance_note);
			fss.resonance_frequency = Tools.Note_To_Freq(fss.resonance_note);
			ffs.precision_needed = 1f;
			fss.precision_needed = ffs.precision_needed;
			ffs.amplitude_needed = 1f;
			fss.amplitude_needed = ffs.amplitude_needed;
		}
	}
}
