/*
 * After StartMe, a collision at least one second later either strips the sphere collider from an
 * object with VaseBreakScript and sends it down, or spawns ten shards and destroys this object.
 */
using UnityEngine;

public class ShardOnImpact : MonoBehaviour {
	
	public GameObject shard;
	
	private float starttim;
	
	private bool started;
	
	void OnCollisionEnter(Collision collision) {
		if (!started)
			return;
		// Contacts in the first second after StartMe are ignored, and each handled contact
		// restarts the timer.
		if (Time.time - starttim < 1)
			return;
		starttim = Time.time;
		if (GetComponent<VaseBreakScript>()) {
			Destroy(GetComponent<SphereCollider>());
			GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x,-2,GetComponent<Rigidbody>().velocity.z);
			Destroy(this,0.5f);
			return;
		}
		for (int i = 0; i < 10; i++) {
			GameObject spawned = Instantiate(shard,transform.position + new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f)),Quaternion.identity);
			spawned.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-6f,6f),2,Random.Range(-2f,2f));
		}
			
		Destroy(gameObject,0.01f);
	}
	
	public void StartMe() {
		started = true;
		starttim = Time.time;
	}
}
