/*
 * Turns the tap rate on Space and A, S, D, F, G, H, J, K into a pitch, snapped to the nearest
 * semitone in playedpitch.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpacePitchHandler : MonoBehaviour {
	
	private List<float> lasthits;
	
	public float pitch;
	public float playedpitch;
	public float amp;
	
	private float last;
	
	void Awake () {
		last = Time.time;
		lasthits = new List<float>();
		amp = 0;
	}
		
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.A)||Input.GetKeyDown(KeyCode.S)||
			Input.GetKeyDown(KeyCode.D)||Input.GetKeyDown(KeyCode.F)||Input.GetKeyDown(KeyCode.G)||
			Input.GetKeyDown(KeyCode.H)||Input.GetKeyDown(KeyCode.J)||Input.GetKeyDown(KeyCode.K)) {
			last = Time.time;
			lasthits.Add (Time.realtimeSinceStartup);
		}
		// Drops one entry per frame: the oldest, once there are five or it is over a second old.
		if (lasthits.Count > 4 || (lasthits.Count >= 1 && Time.realtimeSinceStartup - lasthits[0] > 1))
			lasthits = lasthits.GetRange(1,lasthits.Count-1);
		pitch = 0;
		if (lasthits.Count < 2) {
			amp = 0;
			return;
		}
		// Four taps over 0.5 s give 6 per second, so 660 Hz, which rounds to note 7, 659.3 Hz,
		// with amp 0.4.
		float interhit = (lasthits.Count-1)/(lasthits[lasthits.Count-1] - lasthits[0]);
		pitch = interhit*110;
		playedpitch = Tools.Note_To_Freq(Mathf.Round(Tools.Freq_To_Note(pitch)));
		amp = (lasthits.Count/10.0f);
	}
}
