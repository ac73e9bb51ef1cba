/*
 * Depth-sorts a sprite and darkens it by z. The grey level is (35-z)/20, so z 15 gives 1 and z 35
 * gives 0.
 */
using UnityEngine;

public class Chair : MonoBehaviour {
	private SpriteRenderer bench;
		
	void Start () {
		bench = GetComponent<SpriteRenderer>();
		bench.sortingOrder -= (int) (transform.position.z * 10) ;
		float newcol = (35f-transform.position.z)/20f;
		bench.color = new Color (newcol, newcol, newcol);
	}
	void Update () {
	}
}
