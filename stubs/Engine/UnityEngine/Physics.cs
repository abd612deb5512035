// Stands in for the Unity engine: colliders, rigidbodies and Physics queries. No physics world is simulated:
// a ray hits the enabled colliders of its layers whose box (bounds: a box collider's size at its object's position,
// any other collider a point there) it crosses within its length, nearest first; a sphere finds the enabled colliders
// of its layers whose object's position lies in it.
// Triggers: each fixed step, a script that takes trigger messages stands, at its object's
// position, for the body that its (blank) prefab carries; entering or leaving the bounds of an enabled trigger
// collider sends it OnTriggerEnter / OnTriggerExit with that collider.
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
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
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new System.Collections.Generic.List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float fDistance;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Enters(ray, c.bounds, out fDistance) && fDistance <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * fDistance, distance = fDistance });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		// Where the ray enters the box (slabs on each axis); a ray starting inside enters at 0.
		static bool Enters(Ray ray, Bounds box, out float fDistance)
		{
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { box.center.x, box.center.y, box.center.z }, e = { box.extents.x, box.extents.y, box.extents.z };
			float fNear = 0f, fFar = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (Mathf.Abs(o[i] - c[i]) > e[i]) { fDistance = 0f; return false; }
					continue;
				}
				float t1 = (c[i] - e[i] - o[i]) / d[i], t2 = (c[i] + e[i] - o[i]) / d[i];
				fNear = Mathf.Max(fNear, Mathf.Min(t1, t2));
				fFar = Mathf.Min(fFar, Mathf.Max(t1, t2));
			}
			fDistance = fNear;
			return fNear <= fFar;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
				&& (c.transform.position - position).sqrMagnitude <= radius * radius).ToArray();
		}

		static readonly System.Collections.Generic.List<System.Tuple<MonoBehaviour, Collider>> s_inside = new System.Collections.Generic.List<System.Tuple<MonoBehaviour, Collider>>();
		internal static void StepTriggers(System.Collections.Generic.List<MonoBehaviour> live)
		{
			var triggers = new System.Collections.Generic.List<Collider>();
			foreach (GameObject root in SceneManagement.SceneManager.AllRoots())
				foreach (Transform t in root.transform.Walk())
					foreach (Component c in t.gameObject.m_components)
						if (c is Collider && ((Collider)c).isTrigger && ((Collider)c).enabled && !c.m_destroyed && t.gameObject.activeInHierarchy) triggers.Add((Collider)c);
			foreach (MonoBehaviour b in live)
			{
				if (!b.m_on || !b.m_started || b.m_destroyed || EngineHost.FindMethod(b.GetType(), "OnTriggerEnter", 1) == null && EngineHost.FindMethod(b.GetType(), "OnTriggerExit", 1) == null) continue;
				// A collider of its own that the code switched off takes no contacts.
				Collider own = (Collider)b.gameObject.FindComponent(typeof(Collider));
				if (own != null && !own.enabled) continue;
				foreach (Collider col in triggers)
				{
					if (col.gameObject == b.gameObject) continue;
					Bounds box = col.bounds;
					Vector3 d = b.transform.position - box.center;
					bool bInside = Mathf.Abs(d.x) <= box.extents.x && Mathf.Abs(d.y) <= box.extents.y && Mathf.Abs(d.z) <= box.extents.z;
					var pair = System.Tuple.Create(b, col);
					if (bInside == s_inside.Contains(pair)) continue;
					if (bInside) s_inside.Add(pair); else s_inside.Remove(pair);
					EngineHost.Send(b, bInside ? "OnTriggerEnter" : "OnTriggerExit", col);
				}
			}
			foreach (var pair in s_inside.ToArray())
				if (!triggers.Contains(pair.Item2) || pair.Item1.m_destroyed)
				{
					s_inside.Remove(pair);
					EngineHost.Send(pair.Item1, "OnTriggerExit", pair.Item2);
				}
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
