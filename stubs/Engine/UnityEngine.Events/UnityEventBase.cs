// Stands in for the Unity engine: UnityEngine.Events.UnityEventBase, the listener list behind every UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_listeners = new List<Delegate>();

		public void RemoveAllListeners() { m_listeners.Clear(); }

		internal void Add(Delegate listener) { if (listener != null) m_listeners.Add(listener); }
		internal void Remove(Delegate listener) { m_listeners.RemoveAll(d => d.Equals(listener)); }
		// Invokes every listener present when the call starts, in the order added; an exception in one is reported
		// (logged, and kept in EngineHost.Exceptions) and the others still run, as in Unity.
		internal void Call(Action<Delegate> call)
		{
			foreach (Delegate d in m_listeners.ToArray())
			{
				try { call(d); }
				catch (Exception e) { EngineHost.Report(e); }
			}
		}
	}
}
