// Stands in for the Unity engine: colliders, rigidbodies and Physics queries. No physics world is simulated:
// rays find no hit; a sphere finds the enabled colliders of its layers whose object's position lies in it.
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
		public Vector3 point { get { return Vector3.zero; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return new RaycastHit[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
				&& (c.transform.position - position).sqrMagnitude <= radius * radius).ToArray();
		}
	}

	// Layer names to numbers: the built-in ones, others numbered from 8 as they are first asked for.
	public struct LayerMask
	{
		static readonly System.Collections.Generic.List<string> s_names = new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string layerName)
		{
			int i = s_names.IndexOf(layerName);
			if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
			if (s_names.Count >= 32) return -1;
			s_names.Add(layerName);
			return s_names.Count - 1;
		}
	}
}
