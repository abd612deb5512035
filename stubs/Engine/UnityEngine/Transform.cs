// Stands in for the Unity engine: Transform (hierarchy, local/world placement, Find that makes a missing path).
// A path that Find makes is pending: it equals null, as a missing child does in Unity, until the code uses it;
// then it joins the hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal Transform m_pendingParent;
		Dictionary<string, Transform> m_pending;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal IEnumerable<Transform> Children { get { return m_children; } }
		internal IEnumerable<Transform> Walk()
		{
			yield return this;
			foreach (Transform c in m_children.ToList()) foreach (Transform t in c.Walk()) yield return t;
		}
		internal void Detach() { if (m_parent != null) m_parent.m_children.Remove(this); m_parent = null; }

		public Transform parent { get { Attach(); return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { Attach(); return m_children.Count; } }
		// Scenes are not written: a child past the ones there is made blank, as the prefab's row would be.
		public Transform GetChild(int index)
		{
			Attach();
			while (index >= m_children.Count) new GameObject().transform.SetParent(this, false);
			return m_children[index];
		}
		public IEnumerator GetEnumerator() { Attach(); return m_children.ToList().GetEnumerator(); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetSiblingIndex(int index)
		{
			// Unity also moves a root transform among its scene's roots, but this stub leaves a
			// root where it is.
			if (m_parent == null) return;
			List<Transform> s = m_parent.m_children;
			s.Remove(this);
			s.Insert(Mathf.Clamp(index, 0, s.Count), this);
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Attach();
			if ((object)parent != null) parent.Attach();
			// Unity refuses a parent that is this transform or one of its descendants, but this
			// stub does not check for that.
			if ((object)m_parent == parent) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			SceneManagement.Scene scene = gameObject.scene;
			if (m_parent == null) SceneManagement.SceneManager.RemoveRoot(gameObject);
			Detach();
			if (parent != null) { m_parent = parent; parent.m_children.Add(this); }
			else { gameObject.m_scene = scene; SceneManagement.SceneManager.AddRoot(gameObject); }
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
			}
			gameObject.ActivateTree();
		}

		// The child at path a/b/c; parts that are missing are made pending (scenes are not written).
		public Transform Find(string n)
		{
			Attach();
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform c = t.m_children.FirstOrDefault(x => x.name == part);
				if (c == null)
				{
					if (t.m_pending == null) t.m_pending = new Dictionary<string, Transform>();
					if (!t.m_pending.TryGetValue(part, out c))
					{
						c = GameObject.CreateDetached(part).transform;
						c.m_pendingParent = t;
						t.m_pending[part] = c;
					}
				}
				t = c;
			}
			return t;
		}

		// A pending path joins the hierarchy when it is first used.
		internal void Attach()
		{
			Transform parent = m_pendingParent;
			if ((object)parent == null) return;
			m_pendingParent = null;
			parent.m_pending.Remove(m_gameObject.name);
			parent.Attach();
			m_parent = parent;
			parent.m_children.Add(this);
			m_gameObject.ActivateTree();
		}

		public Vector3 localPosition { get { return m_localPosition; } set { Attach(); m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { Attach(); m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { Attach(); m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(m_localRotation) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_localPosition);
			return new Vector3(m_localScale.x != 0 ? v.x / m_localScale.x : 0, m_localScale.y != 0 ? v.y / m_localScale.y : 0, m_localScale.z != 0 ? v.z / m_localScale.z : 0);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public enum Space { World = 0, Self = 1 }
}
