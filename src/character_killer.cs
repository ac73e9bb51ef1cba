using UnityEngine;

/// <summary>
/// An audience character that a burning candle hurts: it bleeds and goes when its health is gone.
/// </summary>
public class character_killer : MonoBehaviour {
	public float health;
	public BloodSpawner blood;

	public void GetDamage(float damage) {
		health -= damage;
		BloodSpawner spawned = Instantiate(blood, transform.position, Quaternion.identity);
		spawned.SetAmount((int)(damage * 5));
		if (health <= 0)
			Destroy(gameObject);
	}
}
