/*
 * Selects one of three pitch sources (microphone, mouse or key tapping) from
 * StaticStore.SelectedMethod and reports it through Freq, Freqs and Amplitude, scaling each
 * frequency by 2 to the power OctaveMultiplier. Awake finds all three handler objects by name. It
 * then starts the microphone for singing, or for the other two methods adds a SingGenerator to the
 * main camera and plays its AudioSource. Update shifts the octave with F3 and F4 and moves the
 * shared static microphone threshold with the arrow keys.
 */
using UnityEngine;

public class FreqOriginScript : MonoBehaviour {
	public const int MOUSECONTROL = 0;
	public const int SINGCONTROL = 1;
	public const int SPACECONTROL = 2;
	public int control;
	private MousePitchHandler mph;
	private Microphoner m;
	private SpacePitchHandler sph;
	public int OctaveMultiplier;

	void Awake () 
	{
		OctaveMultiplier = 0;
		// Read once here, so a later change to SelectedMethod does not affect this instance.
		control = StaticStore.SelectedMethod;
		mph = GameObject.Find("MousePitchHandler").GetComponent<MousePitchHandler>();	
		sph = GameObject.Find("SpacePitchHandler").GetComponent<SpacePitchHandler>();	
		m = GameObject.Find("Microphoner").GetComponent<Microphoner>();
		if (control == SINGCONTROL)
			m.InitMike();
		if (control == SPACECONTROL || control == MOUSECONTROL) {
			Camera.main.gameObject.AddComponent<SingGenerator>();
			Camera.main.GetComponent<AudioSource>().Play();
			
		}
	}
	
	public float Freq() {
		if (control == SINGCONTROL) {
			return m.pitch * Mathf.Pow(2,OctaveMultiplier);
		}
		else if (control == MOUSECONTROL) {
			return mph.x * Mathf.Pow(2,OctaveMultiplier);
		}
		else if (control == SPACECONTROL) {
			return sph.playedpitch * Mathf.Pow(2,OctaveMultiplier);
		}
		return 0;
	}
	
	public float[] Freqs() {
		if (control == SINGCONTROL) {
			// More than seven peaks count as noise and yield an empty array, the same count above
			// which Microphoner raises its threshold.
			if (m.allpitches.Length > 7)
				return new float[]{};
			float[] pitches = new float[m.allpitches.Length];
			for (int i = 0; i < pitches.Length; i++)
				pitches[i] = m.allpitches[i] * Mathf.Pow(2,OctaveMultiplier);
			return pitches;
		}
		else if (control == MOUSECONTROL) {
			return new float[]{mph.x * Mathf.Pow(2,OctaveMultiplier)};
		}
		else if (control == SPACECONTROL) {
			return new float[]{sph.playedpitch * Mathf.Pow(2,OctaveMultiplier)};
		}
		return new float[]{};
	}
	
	public float Amplitude() {
		if (control == SINGCONTROL) {
			return m.amplitude;
		}
		else if (control == MOUSECONTROL) {
			return mph.amp;
		}
		else if (control == SPACECONTROL) {
			return sph.amp;
		}
		return 0;
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.F3)) {
			OctaveMultiplier -= 1;
		}
		else if (Input.GetKeyDown(KeyCode.F4)) {
			OctaveMultiplier += 1;
		}
		// Keeps the multiplier within -2..2, a factor between 0.25 and 4; pressing F4 at 2 gives
		// 3, which is reset to 2.
		if (OctaveMultiplier <= -3)
			OctaveMultiplier = -2;
		if (OctaveMultiplier >= 3)
			OctaveMultiplier = 2;
		
		// Mikroneulonta
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			Microphoner.origthreshold += 0.0003f;
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow)) {
			Microphoner.origthreshold -= 0.0003f;
			if (Microphoner.origthreshold < 0.0005f)
				Microphoner.origthreshold = 0.0005f;
		}
	}
	
	void OnGUI () {
		
	}
	
}
