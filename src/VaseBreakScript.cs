/*
 * With a 1 in 25 chance per frame, swaps in breaksprite once the pitch is within a semitone of a
 * random note from 16 to 19, then removes this component.
 */
using UnityEngine;

public class VaseBreakScript : FreqReactorScript {
	
	public GameObject mypillar;
	
	private FreqOriginScript freq_source;
	
	public Sprite breaksprite;
	
	void Start () {
		resonance_note = Random.Range(16f,19f);
		resonance_frequency = Tools.Note_To_Freq(resonance_note);
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
	}
	
	void Update () {
		if (freq_source == null)
			return;
		if (Mathf.Abs(Tools.Freq_To_Note(freq_source.Freq())-resonance_note) < 1 && Random.Range(0,25) == 0)
			Break();
	}
	
	private void Break() {
		GetComponent<SpriteRenderer>().sprite = breaksprite;
		Destroy(this);
	}
	
	/// <summary>
	/// Zeroing x and y each frame leaves only tilt about z.
	/// </summary>
	private void LateUpdate() {
		transform.localEulerAngles = new Vector3(0,0,transform.localEulerAngles.z);
	}
}
