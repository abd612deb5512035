// Stands in for the Unity engine: RuntimeAnimatorController (the controller asset an Animator plays), AnimationClip and
// AnimationEvent. Controllers are not written: the host gives a controller asset the states the code relies on
// (AddState, see EngineHost.RegisterAsset); the first state added is the one an Animator starts in and comes back to.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal readonly List<State> m_states = new List<State>();

		// Host API: a state, the trigger or bool that enters it (null for the first state), its tag, its clip (null: the
		// state lasts while its bool holds) and the StateMachineBehaviours it carries.
		public RuntimeAnimatorController AddState(string name, string parameter, string tag, AnimationClip clip, params Type[] behaviours)
		{
			m_states.Add(new State { Name = name, Parameter = parameter, Tag = tag, Clip = clip, Behaviours = behaviours });
			return this;
		}

		internal sealed class State
		{
			public string Name, Parameter, Tag;
			public AnimationClip Clip;
			public Type[] Behaviours;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public int intParameter { get; set; }
	}
}
