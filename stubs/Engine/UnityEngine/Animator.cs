// Stands in for the Unity engine: Animator. It plays the states of its controller (see RuntimeAnimatorController) over
// frames (EngineHost runs StepAll after Update): a trigger that is set, or a bool that holds, enters its state from any
// other state; leaving a state calls its StateMachineBehaviours' OnStateExit (the new state is current by then, as in
// Unity), entering one calls OnStateEnter; the clip's events call the method of that name on the object's scripts when
// the state's time passes them; at the clip's end (a state with no clip: when its bool no longer holds) the first state
// comes back. Without a controller it keeps its parameters and plays nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal static readonly List<Animator> s_animators = new List<Animator>();
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		readonly HashSet<string> m_triggers = new HashSet<string>();
		// Each state's behaviours, made for this Animator when it first enters the state.
		readonly Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]> m_behaviours = new Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]>();
		RuntimeAnimatorController.State m_state, m_play;
		float m_time;

		public Animator() { s_animators.Add(this); }

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		// Its parameters are the ones the scripts have set.
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				var list = new List<AnimatorControllerParameter>();
				foreach (var kv in m_params)
					list.Add(new AnimatorControllerParameter { name = kv.Key, type = m_triggers.Contains(kv.Key) ? AnimatorControllerParameterType.Trigger
						: kv.Value is bool ? AnimatorControllerParameterType.Bool : kv.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float });
				return list.ToArray();
			}
		}
		public int parameterCount { get { return m_params.Count; } }
		// The named state is entered at the next step.
		public void Play(string stateName) { m_play = States.FirstOrDefault(s => s.Name == stateName) ?? m_play; }
		public void SetBool(string name, bool value) { m_params[name] = value; }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public void SetTrigger(string name) { m_params[name] = true; m_triggers.Add(name); }
		public void ResetTrigger(string name) { m_params[name] = false; m_triggers.Add(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(m_state); }

		List<RuntimeAnimatorController.State> States
		{
			get
			{
				// An override controller plays its base controller's states.
				RuntimeAnimatorController controller = runtimeAnimatorController is AnimatorOverrideController
					? ((AnimatorOverrideController)runtimeAnimatorController).runtimeAnimatorController : runtimeAnimatorController;
				return controller != null ? controller.m_states : new List<RuntimeAnimatorController.State>();
			}
		}

		AnimatorStateInfo Info(RuntimeAnimatorController.State state)
		{
			if (state == null) return new AnimatorStateInfo();
			return new AnimatorStateInfo { m_name = state.Name, m_tag = state.Tag, m_normalizedTime = state.Clip != null && state.Clip.length > 0 ? m_time / state.Clip.length : 0f };
		}

		internal static void StepAll(float dt)
		{
			s_animators.RemoveAll(a => a.m_destroyed);
			foreach (Animator a in s_animators.ToArray())
				if (a.isActiveAndEnabled && a.States.Count > 0) a.Step(dt * a.speed);
		}

		void Step(float dt)
		{
			List<RuntimeAnimatorController.State> states = States;
			if (m_state == null || !states.Contains(m_state)) { m_state = null; Enter(states[0]); }
			RuntimeAnimatorController.State next = m_play ?? states.FirstOrDefault(s => s != m_state && s.Parameter != null && GetBool(s.Parameter));
			m_play = null;
			if (next != null)
			{
				if (next.Parameter != null && m_triggers.Contains(next.Parameter)) m_params[next.Parameter] = false;
				Enter(next);
			}
			RuntimeAnimatorController.State now = m_state;
			float from = m_time;
			m_time += dt;
			if (now.Clip != null)
				foreach (AnimationEvent e in now.Clip.events)
					if (e.time >= from && e.time < m_time && m_state == now) Fire(e);
			if (m_state == now && (now.Clip != null ? m_time >= now.Clip.length : now.Parameter != null && !GetBool(now.Parameter)))
				Enter(states[0]);
		}

		void Enter(RuntimeAnimatorController.State state)
		{
			RuntimeAnimatorController.State old = m_state;
			m_state = state;
			m_time = 0;
			if (old != null)
				foreach (StateMachineBehaviour b in Behaviours(old)) Call(() => b.OnStateExit(this, Info(old), 0));
			foreach (StateMachineBehaviour b in Behaviours(state)) Call(() => b.OnStateEnter(this, Info(state), 0));
		}

		StateMachineBehaviour[] Behaviours(RuntimeAnimatorController.State state)
		{
			StateMachineBehaviour[] list;
			if (!m_behaviours.TryGetValue(state, out list))
				m_behaviours[state] = list = state.Behaviours.Select(t => (StateMachineBehaviour)Activator.CreateInstance(t, true)).ToArray();
			return list;
		}

		// An animation event calls the method of its name on each script of the object, with its int when it takes one.
		void Fire(AnimationEvent e)
		{
			foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
				if (EngineHost.FindMethod(b.GetType(), e.functionName, 1) != null) EngineHost.Send(b, e.functionName, e.intParameter);
				else EngineHost.Send(b, e.functionName);
		}

		static void Call(Action action)
		{
			try { action(); } catch (Exception e) { EngineHost.Report(e); }
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_name, m_tag;
		internal float m_normalizedTime;
		public bool IsName(string name) { return m_name != null && (name == m_name || name == "Base Layer." + m_name); }
		public bool IsTag(string tag) { return m_tag != null && tag == m_tag; }
		public float normalizedTime { get { return m_normalizedTime; } }
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}
	public class Avatar : Object { }
	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
		public bool defaultBool { get; set; }
		public int defaultInt { get; set; }
		public float defaultFloat { get; set; }
	}
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class ScriptableObject : Object { }

	// Base of the scripts an Animator state calls on entering/leaving it.
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
