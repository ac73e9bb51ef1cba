using UnityEngine;

public class ChandelierSpawner : MonoBehaviour {
	public GameObject placelist;
	public GameObject spawned;

	public int min;
	public int max;

	void Start () {
		// The +1 makes max inclusive, because integer Random.Range excludes its upper bound.
		int count = UnityEngine.Random.Range (min, max+1);
		for (int i=0; i<count; i++) {
			GameObject chandelier = Instantiate(spawned, placelist.GetComponent<PositionHolderScript>().GetRandomPositionOnce(), Quaternion.identity);
			FreqExploScript fes = chandelier.GetComponentInChildren<FreqExploScript>();
			FreqSwingScript fss = chandelier.GetComponentInChildren<FreqSwingScript>();
			// The note is an integer in -13..24, and the swing sits one above it. The copy has had
			// its Awake, so the frequencies follow the notes here; FreqExploScript reads its note
			// one above the swing's every frame.
			fes.resonance_note = UnityEngine.Random.Range(-13,25);
			fss.resonance_note = fes.resonance_note+1;
			fss.resonance_frequency = Tools.Note_To_Freq(fss.resonance_note);
			fes.resonance_frequency = Tools.Note_To_Freq(fss.resonance_note+1);
			fes.precision_needed = UnityEngine.Random.Range(0.5f, 3f);
			fss.precision_needed = fes.precision_needed;
			fes.amplitude_needed = 1f;
			fss.amplitude_needed = fes.amplitude_needed;
		}
	}
}
