// Stand-in for the Unity engine (not Unity itself): the components and assets that the game's
// scripts touch. Art and sound are blank placeholders that carry only a name and a colour.
using System;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool own;

		// As in the engine, reading material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!own && shared is not null)
					shared = new Material { name = shared.name + " (Instance)", color = shared.color };
				own = true;
				return shared;
			}
			set
			{
				shared = value;
				own = false;
			}
		}

		internal override Component Copy()
		{
			var copy = (Renderer)base.Copy();
			copy.own = false;
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float vol = 1;

		public float volume { get { return vol; } set { vol = Math.Clamp(value, 0f, 1f); } }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip is not null; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public int playCount { get; private set; }
		public void Play() { playCount++; }
	}

	public class Light : Behaviour { }

	public class Canvas : Behaviour { }

	public class Animator : Behaviour { }

	public class Rigidbody : Component { }

	// A box of the object's world scale round its world position.
	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual Vector3 HalfSize(Vector3 scale) { return new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)) * 0.5f; }
	}

	public class MeshCollider : Collider { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 HalfSize(Vector3 scale)
		{
			float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
			return new Vector3(r, r, r);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
	}
}

namespace UnityEngine.SceneManagement
{
	// Scene loading is not used by the scripts; the type is here so that their import resolves.
	public static class SceneManager { }
}
