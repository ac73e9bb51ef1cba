/*
 * Advances a background object's sprite through sprites when the pitch is within 100 Hz of 1857,
 * only once waitfor is gone or unset, and at most twice.
 */
using UnityEngine;

public class IkkunaDuunari : MonoBehaviour {
	
	public GameObject waitfor;
	
	private int state;
	
	private FreqOriginScript freq_source;
	
	private float reso;
	
	private int maxstate;
	
	public Sprite[] sprites;
	
	void Awake () {
		maxstate = 2;
		state = 0;
		freq_source = GameObject.FindGameObjectWithTag("Freq").GetComponent<FreqOriginScript>();
		reso = 1857;
	}
	
	void Update () {
		// The 1 in 50 roll delays each change randomly, about 50 frames on average.
		if (waitfor == null && Mathf.Abs(freq_source.Freq()-reso) < 100 && Random.Range(0,50) == 0)
			Shatter();
	}
	
	private void Shatter() {
		GameObject background = GameObject.Find("venutaustaasia");
		if (state < maxstate) {
			background.GetComponent<SpriteRenderer>().sprite = sprites[state+=1];
		}
	}
}
