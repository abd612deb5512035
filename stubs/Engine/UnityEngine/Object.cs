// Stands in for the Unity engine: UnityEngine.Object (Unity's null rules, Instantiate, Destroy, Find*).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only three of Unity's flags are defined here, with the same values as Unity's.
	/// </summary>
	public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_nextId;
		readonly int m_id = ++s_nextId;
		string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { Component c = this as Component; return (object)c != null && (object)c.gameObject != null ? c.gameObject.name : m_name; }
			set { Component c = this as Component; if ((object)c != null && (object)c.gameObject != null) c.gameObject.name = value; else m_name = value ?? ""; }
		}
		public HideFlags hideFlags { get; set; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && !Alive(this); }
		public override string ToString() { return m_name + " (" + GetType().FullName + ")"; }

		static bool Alive(Object o) { return (object)o != null && !o.m_destroyed && !o.Pending; }
		internal virtual bool Pending { get { return false; } }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Destroy is deferred to the end of the frame (or t seconds later); DestroyImmediate is not.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineHost.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) obj.DestroyNow(); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored in this stub. In Unity, destroying an asset
		/// requires the flag to be true; otherwise Unity refuses with an error.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		internal virtual void DestroyNow() { m_destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go && go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else if (go) SceneManagement.SceneManager.MoveToDontDestroy(go);
		}

		// Copies the object as Unity's serializer does: a GameObject (or a component's GameObject) with its children
		// and components. Each component copy is made new (so its field initializers run) and then takes the
		// original's serialized state (see CopyFields); references inside the copied hierarchy point at the copies.
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Instantiate(original, parent, false, t => { t.position = position; t.rotation = rotation; });
		}
		public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			Transform src = original is GameObject ? ((GameObject)original).transform : original is Component ? ((Component)original).transform : null;
			return Instantiate(original, parent, worldPositionStays, t => { if (worldPositionStays) { t.position = src.position; t.rotation = src.rotation; } });
		}
		static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
		{
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			// Copying a path that Transform.Find made is a use of it: it joins the hierarchy first.
			if ((object)srcGo != null) srcGo.transform.Attach();
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (srcGo == null)
			{
				// An original that is not a GameObject, such as a Material, is copied field by
				// field with MemberwiseClone. Reference fields, like a material's property table,
				// are therefore shared between the original and the copy, whereas a Unity copy has
				// state of its own.
				Object c = original.CloneShallow();
				c.name = original.name + "(Clone)";
				return c;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = srcGo.CloneTree(map, parent);
			copy.name = srcGo.name + "(Clone)";
			foreach (var kv in map) if (kv.Key is Component) { CopyFields(kv.Key, kv.Value, map, 0); ((Component)kv.Value).ResetCopy(); }
			place(copy.transform);
			copy.ActivateTree();
			return map[original];
		}
		// Engine classes (the UnityEngine namespaces) copy their plain state: values, strings and object references.
		// Script classes copy what Unity serializes: public or [SerializeField] fields of values, strings, object
		// references, arrays/lists of these and [Serializable] classes (copied deep). Other fields keep what the new
		// instance was made with.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = (t.Namespace ?? "").StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name == "m_gameObject" || f.Name == "m_parent") continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object v;
					if (Copy(f.GetValue(src), f.FieldType, engine, map, depth, out v)) f.SetValue(dst, v);
				}
			}
		}
		static bool Copy(object v, Type type, bool engine, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			Object o; Object m;
			if (type.IsValueType || type == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(type)) { o = v as Object; if (o != null && map.TryGetValue(o, out m)) r = m; return true; }
			if (v is Events.UnityEventBase) { r = ((Events.UnityEventBase)v).CopyFor(map); return true; }
			if (engine || depth > 7) return false;
			Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (elem != null)
			{
				object e;
				if (!Copy(null, elem, false, map, depth + 1, out e)) return false;
				if (v == null) return true;
				var src = (IList)v;
				IList list = type.IsArray ? (IList)Array.CreateInstance(elem, src.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < src.Count; i++)
				{
					Copy(src[i], elem, false, map, depth + 1, out e);
					if (type.IsArray) list[i] = e; else list.Add(e);
				}
				r = list;
				return true;
			}
			if (!type.IsClass || !type.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type)) return false;
			// A null [Serializable] field stays null in the copy here. Unity's serializer has no
			// null for such classes and gives the copy's field a new default instance.
			if (v == null) return true;
			Type vt = v.GetType();
			r = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
			CopyFields(v, r, map, depth + 1);
			return true;
		}
		internal Object CloneShallow()
		{
			var c = (Object)MemberwiseClone();
			typeof(Object).GetField("m_id", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, ++s_nextId);
			return c;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject root in SceneManagement.SceneManager.AllRoots())
				foreach (GameObject go in root.transform.Walk().Select(t => t.gameObject))
				{
					if (!go.activeInHierarchy) continue;
					if (type.IsInstanceOfType(go)) list.Add(go);
					foreach (Component c in go.m_components)
						if (type.IsInstanceOfType(c)) list.Add(c);
				}
			return list.ToArray();
		}
	}
}
