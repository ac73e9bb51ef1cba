/*
 * Lowers the sorting order of every child sprite by its depth. Then, each time ComboCenter raises
 * its huge-combo event, plays a random clip from claps.
 */
using UnityEngine;

public class Clap : MonoBehaviour {
	public AudioClip[] claps;
	void Awake(){
		SpriteRenderer[] sprs = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < sprs.Length; i++) {
			sprs[i].sortingOrder -= (int)(transform.position.z * 10);
		}
	}
	void Start() {
		Utils.Singleton<ComboCenter>.Instance.HugeComboHandlers += ClapOnce;
	}
	public void ClapOnce() {
		GetComponent<AudioSource>().PlayOneShot(claps[Random.Range(0, claps.Length)]);
	}
	void Update() { 
	}
}
