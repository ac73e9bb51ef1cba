/*
 * Emits one burst of particles on Start, with sorting order lowered by ten per unit of z so that
 * farther objects draw behind. Destroys the object three seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodSpawner : MonoBehaviour {
	private Vector3 squirtdir;
	public short amount = 10;
	public ParticleSystem particles;
	void Start() { 
		var render = particles.GetComponent<ParticleSystemRenderer>();
		render.sortingOrder -= (int) (transform.position.z * 10) ;
		particles.Emit(amount);
		StartCoroutine (Kill ());
	}
	public void SetAmount(int amount){
		// Clamped to 10..50 before the short cast. Start emits only once, so a call after Start
		// changes nothing that has been emitted.
		this.amount = (short) Mathf.Clamp (amount, 10, 50);
	}
	void Update() {
	}
	System.Collections.IEnumerator Kill(){
		yield return new WaitForSeconds (3f);
		Destroy(gameObject);
	}
}
