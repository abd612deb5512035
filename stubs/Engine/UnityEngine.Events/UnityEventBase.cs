// Stands in for the Unity engine: UnityEngine.Events.UnityEventBase, the listener list behind every UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_listeners = new List<Delegate>();
		// The calls that a prefab's or scene's inspector sets (Unity's persistent calls): a method by name on an object,
		// given the inspector's argument (an object, int, float, string or bool) or none (a script's method here). They run before the code's listeners and are copied by
		// Instantiate, aimed at the copy's objects (EngineHost.Wire).
		internal readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, object>>> m_persistent = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, object>>>();

		public void RemoveAllListeners() { m_listeners.Clear(); }

		internal void Add(Delegate listener) { if (listener != null) m_listeners.Add(listener); }
		internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var p in m_persistent)
				copy.m_persistent.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, object>>((MonoBehaviour)Mapped(p.Key, map), new KeyValuePair<string, object>(p.Value.Key, Mapped(p.Value.Value, map))));
			return copy;
		}
		static object Mapped(object o, Dictionary<Object, Object> map) { Object m; return o is Object && map.TryGetValue((Object)o, out m) ? m : o; }
		internal void Remove(Delegate listener) { m_listeners.RemoveAll(d => d.Equals(listener)); }
		// Invokes every listener present when the call starts, in the order added, but for one whose target is a destroyed
		// object (a destroyed script's method or lambda on itself), which Unity skips; an exception in one is reported
		// (logged, and kept in EngineHost.Exceptions) and the others still run, as in Unity.
		internal void Call(Action<Delegate> call)
		{
			foreach (var p in m_persistent.ToArray())
				if (p.Key) EngineHost.Send(p.Key, p.Value.Key, p.Value.Value == null ? new object[0] : new object[] { p.Value.Value });
			foreach (Delegate d in m_listeners.ToArray())
			{
				if (d.Target is Object && !(Object)d.Target) continue;
				try { call(d); }
				catch (Exception e) { EngineHost.Report(e); }
			}
		}
	}
}
