// Stands in for the Unity engine: Animator (keeps its parameters; no animation is played).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		readonly HashSet<string> m_triggers = new HashSet<string>();
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		// There is no controller asset: its parameters are the ones the scripts have set.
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
		public void Play(string stateName) { }
		public void SetBool(string name, bool value) { m_params[name] = value; }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public void SetTrigger(string name) { m_params[name] = true; m_triggers.Add(name); }
		public void ResetTrigger(string name) { m_params[name] = false; m_triggers.Add(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}

	public struct AnimatorStateInfo
	{
		public bool IsName(string name) { return false; }
		public bool IsTag(string tag) { return false; }
		public float normalizedTime { get { return 0f; } }
	}

	public class RuntimeAnimatorController : Object { }
	public class AnimatorOverrideController : RuntimeAnimatorController { }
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
