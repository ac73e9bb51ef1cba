// Stand-in for the Unity engine, not Unity itself: rendering, UI and animation as plain state that the host prints.
using System.Collections.Generic;

namespace UnityEngine {
	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		internal Color materialColor = Color.white;
		// The renderer's own material, as Unity's material property gives it.
		public Material material => new Material { renderer = this };
	}

	public class Material {
		internal Renderer renderer;
		public Color color { get => renderer.materialColor; set => renderer.materialColor = value; }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component {
		public int particleCount { get; private set; }
		public void Emit(int count) => particleCount += count;
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public float fillAmount = 1f;
	}

	public class Text : Behaviour {
		public string text = "";
	}
}
