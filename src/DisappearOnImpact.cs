/*
 * On each 3D collision, schedules the object's destruction two seconds later.
 */
using UnityEngine;

public class DisappearOnImpact : MonoBehaviour {
	void OnCollisionEnter(Collision collision) {
		Destroy(gameObject, 2f);
	}
}
