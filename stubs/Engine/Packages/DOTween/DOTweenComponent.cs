// Stands in for the DOTween package: the hidden runner object that advances every live tween each frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	internal class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent s_runner;
		static readonly List<Tweener> s_tweens = new List<Tweener>();

		internal static void Add(Tweener tween)
		{
			s_tweens.Add(tween);
			if (!s_runner)
			{
				var go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				s_runner = go.AddComponent<DOTweenComponent>();
			}
		}

		internal static IEnumerable<Tweener> Live() { return s_tweens.Where(t => !t.m_killed).ToArray(); }

		void Update()
		{
			foreach (Tweener t in Live()) t.Step(Time.deltaTime);
			s_tweens.RemoveAll(t => t.m_killed);
		}
	}
}
