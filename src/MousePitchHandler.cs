/*
 * Frequency is (mouse x - 200)*5, so 300 gives 500; amp is 1 while the left button is held.
 */
using UnityEngine;

public class MousePitchHandler : MonoBehaviour {
	
	
	public float x;
	public float amp;
	
	void Awake () {
		amp = 0;
		x = 0;
	}
		
	void Update () {
		x = (Input.mousePosition.x-200)*5;
		if (Input.GetMouseButton(0)) {
			amp = 1;
		}
		else {
			amp = 0;
		}
	}
}
