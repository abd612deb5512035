// Stands in for the Unity engine: Component (a part of a GameObject).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_dying;

		/// <summary>
		/// Still returns the object after this component is destroyed, since the getter checks no
		/// destroyed flag; Unity throws MissingReferenceException there.
		/// </summary>
		public GameObject gameObject { get { ((Transform)m_gameObject.m_components[0]).Attach(); return m_gameObject; } }
		internal override bool Pending { get { return (object)((Transform)m_gameObject.m_components[0]).m_pendingParent != null; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		// Engine hooks: follow the active/enabled state; reset the per-copy state after Instantiate.
		internal virtual void SyncState() { }
		internal virtual void ResetCopy() { }
		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			m_dying = true;
			SyncState();
			m_destroyed = true;
			m_gameObject.m_components.Remove(this);
		}
	}
}
