/*
 * A menu that plays an intro clip once and then loops a second clip. Escape quits. Keys 1 to 3
 * store the chosen control method in StaticStore and load scene 1.
 */
using UnityEngine;

public class ManuHandler : MonoBehaviour {
	public AudioClip intro;
	public AudioClip loop;
	AudioSource AS;
	bool looping = false;

	void Awake() {
		AS = GetComponent<AudioSource>();
		AS.PlayOneShot(intro);
	}
	void Update() {
		// Waits for the source to stop after the intro. The looping flag makes the switch to the
		// loop clip happen only once.
		if (!looping && !AS.isPlaying) { 
			AS.clip = loop;
			AS.Play();
			AS.loop = true;
			looping = true;
		}
		if (Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		}
		if (Input.GetKeyDown(KeyCode.Alpha1))
			Choose(FreqOriginScript.MOUSECONTROL);
		if (Input.GetKeyDown(KeyCode.Alpha2))
			Choose(FreqOriginScript.SINGCONTROL);
		if (Input.GetKeyDown(KeyCode.Alpha3))
			Choose(FreqOriginScript.SPACECONTROL);
	}
	void Choose(int method) {
		StaticStore.SelectedMethod = method;
		Application.LoadLevel(1);
	}
}
