/*
 * Sorting order is -10*z each frame, so higher z draws behind.
 */
using UnityEngine;

public class SorterScript : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		GetComponent<SpriteRenderer>().sortingOrder = -(int)(transform.position.z*10);
	}
}
