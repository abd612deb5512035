// Stands in for the Unity engine: GameObject (components, activation, Find by name/tag).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal SceneManagement.Scene m_scene;
		bool m_activeSelf = true;
		internal bool m_asset;
		// The code's components that this object's prefab does not carry (EngineHost.Lacks): GetComponent adds none of them.
		internal Type[] m_lacks = new Type[0];

		// A prefab-like asset: in no scene, never active, so its scripts wake only in copies (Instantiate).
		internal static GameObject CreateAsset(string name)
		{
			s_creatingAsset = true;
			try { return new GameObject(name) { m_asset = true }; }
			finally { s_creatingAsset = false; }
		}
		static bool s_creatingAsset;
		// An object in no scene yet (a path that Transform.Find made and nothing has used).
		internal static GameObject CreateDetached(string name)
		{
			s_creatingDetached = true;
			try { return new GameObject(name); }
			finally { s_creatingDetached = false; }
		}
		static bool s_creatingDetached;
		internal override bool Pending { get { return (object)((Transform)m_components[0]).m_pendingParent != null; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Scenes are not written, so an object cannot know whether UI code will treat it as a UI element:
			// every object carries a RectTransform, which both 3D code (as a Transform) and UI code can use.
			var t = new RectTransform { m_gameObject = this };
			m_components.Add(t);
			if (!s_creatingAsset && !s_creatingDetached) SceneManagement.SceneManager.AddRoot(this);
			foreach (Type c in components) AddComponent(c);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public SceneManagement.Scene scene { get { return transform.root.gameObject.m_scene; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && !m_asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			ActivateTree();
		}
		// Brings every script of this hierarchy in line with its active/enabled state (Awake, OnEnable, OnDisable).
		internal void ActivateTree()
		{
			foreach (Transform t in transform.Walk().ToList())
				foreach (Component c in t.gameObject.m_components.ToList()) c.SyncState();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.m_Type0.IsAbstract && FindComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			c.SyncState();
			return c;
		}
		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		internal static bool CanAdd(Type type) { return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters; }

		// Scenes are not written: a component the code asks for and the object lacks is added (concrete types only),
		// unless its prefab is said not to carry it.
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && CanAdd(type) && !m_lacks.Any(x => x.IsAssignableFrom(type))) c = AddComponent(type);
			return c;
		}
		public Component GetComponent(string type)
		{
			Component c = m_components.FirstOrDefault(x => x.GetType().Name == type && !x.m_destroyed);
			Type t = c != null ? null : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == type && CanAdd(x))).FirstOrDefault(x => x != null);
			return c ?? (t != null ? GetComponent(t) : null);
		}
		public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (Transform t in transform.Walk())
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.FindComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.Walk().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.FindComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return GetComponent<T>();
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			foreach (Transform child in transform.Children.ToList()) child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToList()) if (!(c is Transform)) c.DestroyNow();
			transform.Detach();
			SceneManagement.SceneManager.RemoveRoot(this);
			m_destroyed = true;
			transform.m_destroyed = true;
		}

		// Makes the copy's objects and blank components (inactive until Object.Instantiate has filled them in).
		internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(name) { m_activeSelf = false, tag = tag, layer = layer, m_lacks = m_lacks };
			map[this] = go;
			map[transform] = go.transform;
			foreach (Component c in m_components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_gameObject = go;
				go.m_components.Add(cc);
				map[c] = cc;
			}
			go.transform.SetParent(parent, false);
			foreach (Transform child in transform.Children.ToList()) child.gameObject.CloneTree(map, go.transform);
			go.m_activeSelf = m_activeSelf;
			return go;
		}

		// Finds an active object by name or by path (a/b/c).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject root in SceneManagement.SceneManager.AllRoots())
				foreach (Transform t in root.transform.Walk())
				{
					if (t.name != parts[parts.Length - 1] || !t.gameObject.activeInHierarchy) continue;
					Transform p = t; int i = parts.Length - 1;
					while (i > 0 && p.parent != null && p.parent.name == parts[i - 1]) { p = p.parent; i--; }
					if (i == 0 && (!name.StartsWith("/") || p.parent == null)) return t.gameObject;
				}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return SceneManagement.SceneManager.AllRoots().SelectMany(r => r.transform.Walk()).Select(t => t.gameObject)
				.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}
}
