// Stands in for the Unity engine: MonoBehaviour (script messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_on, m_started, m_destroyCalled, m_wasActive;

		// Awake when first active, OnEnable/OnDisable as the active+enabled state flips, OnDestroy when destroyed after Awake.
		internal override void SyncState()
		{
			if (EngineHost.s_deferActivation && !m_dying) return;
			bool act = !m_dying && gameObject.activeInHierarchy;
			if (act && !m_awoken) { m_awoken = true; EngineHost.Track(this); EngineHost.Send(this, "Awake"); }
			bool on = act && !m_dying && enabled && gameObject.activeInHierarchy;
			if (on != m_on) { m_on = on; EngineHost.Send(this, on ? "OnEnable" : "OnDisable"); }
			if (!act && m_wasActive) StopAllCoroutines();
			m_wasActive = act;
			if (m_dying && m_awoken && !m_destroyCalled) { m_destroyCalled = true; EngineHost.Send(this, "OnDestroy"); }
		}
		internal override void ResetCopy() { m_awoken = m_on = m_started = m_destroyCalled = m_wasActive = false; }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.m_root == routine); }
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.m_method == methodName); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { EngineHost.s_invokes.RemoveAll(i => i.Owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.s_invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
