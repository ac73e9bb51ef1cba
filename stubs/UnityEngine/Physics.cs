// Stand-in for the Unity engine, not Unity itself: plain physics, run each frame after Update. 2D bodies hang with
// no gravity; 3D bodies fall and a body with a SphereCollider lands on the floor at y = 0.
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity; // degrees a second
		public float rotation;        // degrees, not wrapped; the z rotation follows it
		public void AddForce(Vector2 force) => velocity += force * Time.deltaTime; // a mass of 1
	}

	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity; // radians a second
		public RigidbodyConstraints constraints;
		internal bool landed;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		internal bool Frozen(RigidbodyConstraints c) => (constraints & c) != 0;
	}

	public class SphereCollider : Component { }

	public class Collision { }

	static class Physics {
		const float Gravity = -9.81f;

		internal static void Step() {
			float dt = Time.deltaTime;
			foreach (var body in Engine.Components<Rigidbody2D>()) {
				body.rotation += body.angularVelocity * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
				body.transform.rotation = Quaternion.Euler(0, 0, body.rotation);
			}
			foreach (var body in Engine.Components<Rigidbody>()) {
				if (!body.Frozen(RigidbodyConstraints.FreezePositionY))
					body.velocity.y += Gravity * dt;
				var v = body.velocity * dt;
				var p = body.transform.position + new Vector3(
					body.Frozen(RigidbodyConstraints.FreezePositionX) ? 0 : v.x,
					body.Frozen(RigidbodyConstraints.FreezePositionY) ? 0 : v.y,
					body.Frozen(RigidbodyConstraints.FreezePositionZ) ? 0 : v.z);
				var w = body.angularVelocity * (dt * 180f / Mathf.PI);
				body.rotation = Quaternion.Euler(
					body.Frozen(RigidbodyConstraints.FreezeRotationX) ? 0 : w.x,
					body.Frozen(RigidbodyConstraints.FreezeRotationY) ? 0 : w.y,
					body.Frozen(RigidbodyConstraints.FreezeRotationZ) ? 0 : w.z) * body.rotation;
				if (p.y <= 0 && body.GetComponent<SphereCollider>() != null) {
					p.y = 0;
					body.velocity = Vector3.zero;
					if (!body.landed) {
						body.landed = true;
						foreach (var m in body.gameObject.components.OfType<MonoBehaviour>().ToList())
							Engine.Send(m, "OnCollisionEnter", new Collision());
					}
				}
				body.transform.position = p;
			}
		}
	}
}
