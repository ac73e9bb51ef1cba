using UnityEngine;

public class Clap : MonoBehaviour {
	public AudioClip[] claps;
	void Awake(){
		SpriteRenderer[] sprs = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < sprs.Length; i++) {
			var it = sprs[i];
			// Deeper children sort behind, so z 2 subtracts 20 from each order.
			it.sortingOrder -= (int)(transform.position.z * 10);
		}
	}
	public void ClapOnce() {
	}
	void Update() { 
	}
}
