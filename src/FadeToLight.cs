/*
 * On the first scene start only, fades a black sprite from opaque to clear over fadeTime. On every
 * start, once fadeTime passes, it enables the flames and destroys itself. Clearing FirstStart
 * makes later loads skip the fade.
 */
using UnityEngine;

public class FadeToLight : MonoBehaviour {
	public float fadeTime;
	private float currentTime;
	public GameObject flames;

	private bool makeFade;
	private SpriteRenderer s;

	// Use this for initialization
	void Start () {
		makeFade = StaticStore.FirstStart;
		currentTime = 0f;
		s = GetComponent<SpriteRenderer>();
		if (!makeFade)
			s.enabled = false;
		StaticStore.FirstStart = false;
	}
	
	// Update is called once per frame
	void Update () {
		currentTime += Time.deltaTime;
		if (makeFade) {
			// With fadeTime 2 and 0.5 seconds elapsed, alpha is 0.75.
			s.color = new Color (0f, 0f, 0f, (fadeTime - currentTime) / fadeTime);
		}
		if (currentTime >= fadeTime) {
			flames.SetActive(true);
			Destroy(this.gameObject);
		}
	}
}
