/*
 * A MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class RistrakuScript : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
