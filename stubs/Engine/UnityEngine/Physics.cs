// Stands in for the Unity engine: colliders, rigidbodies and Physics queries. No physics world is simulated:
// rays find no hit; a sphere finds the enabled colliders of its layers whose object's position lies in it.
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
					Send(b, bInside ? "OnTriggerEnter" : "OnTriggerExit", col);
				}
			}
			foreach (var pair in s_inside.ToArray())
				if (!triggers.Contains(pair.Item2) || pair.Item1.m_destroyed)
				{
					s_inside.Remove(pair);
					if (!pair.Item1.m_destroyed) Send(pair.Item1, "OnTriggerExit", pair.Item2);
				}
		}
		static void Send(MonoBehaviour b, string message, Collider col)
		{
			System.Reflection.MethodInfo m = EngineHost.FindMethod(b.GetType(), message, 1);
			if (m == null) return;
			try { m.Invoke(b, new object[] { col }); }
			catch (System.Exception e) { EngineHost.Report(e); }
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
