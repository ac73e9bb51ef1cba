/*
 * Shows a random sprite from shardpieces and destroys the shard 1.3 seconds after it collides.
 */
using UnityEngine;

public class VaseShardScript : MonoBehaviour {
	
	public Sprite[] shardpieces;
	
	private float starttim;
	
	void Awake () {
		GetComponent<SpriteRenderer>().sprite = shardpieces[Random.Range(0,shardpieces.Length)];
	}
	
	void OnCollisionEnter(Collision c) {
		Destroy(gameObject,1.3f);
	}
}
