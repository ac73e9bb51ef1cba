/*
 * Escape loads scene 0; windscreen is activated once no FreqReactorScript remains or when O is
 * held.
 */
using UnityEngine;

public class GeneralStuffScript : MonoBehaviour {
	
	public GameObject windscreen;
	
	void Start () {
	
	}
	
	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
			Application.LoadLevel(0);
		}
		if (Win()||Input.GetKey(KeyCode.O)) {
			windscreen.SetActive(true);
		}		
	}
	
	public bool Win() {
		return FindObjectsOfType(typeof(FreqReactorScript)).Length==0;
	}
}
