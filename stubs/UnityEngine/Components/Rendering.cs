// Stand-in for UnityEngine's renderers, Material, Camera, ParticleSystem, TextMesh and FontStyle (headless engine replacement).
// They keep state; the Camera projects with its transform, field of view and the Screen size.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FontStyle
	{
		Normal = 0
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}

		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material material { get; set; }
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class TextMesh : Component
	{
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
	}

	// Alive for duration seconds after it is made, as a one-shot effect.
	public class ParticleSystem : Component
	{
		private readonly float m_Start = Time.time;

		public float duration { get; set; } = 1f;
		public bool IsAlive(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>().Any(p => p.IsAlive(false)) : Time.time < m_Start + duration;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

		// Perspective projection onto the Screen.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * (l.z == 0f ? 1f : l.z), w = h * Screen.width / Screen.height;
			return new Vector3((l.x / w * 0.5f + 0.5f) * Screen.width, (l.y / h * 0.5f + 0.5f) * Screen.height, l.z);
		}
	}
}
