// Stands in for the DOTween package (DG.Tweening.Tweener): one tween, moving its value over frames of the player
// loop (scaled time, OutQuad easing unless it is a punch) and ending exactly at its target.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener
	{
		internal readonly object m_target;
		internal readonly float m_duration;
		readonly Action<float> m_apply;
		internal float m_elapsed;
		internal bool m_playing = true, m_backwards, m_autoKill = true, m_killed;
		internal string m_id;

		internal Tweener(object target, float duration, Action<float> apply)
		{
			m_target = target;
			m_duration = duration;
			m_apply = apply;
			DOTweenComponent.Add(this);
		}

		internal static float OutQuad(float t) { return t * (2f - t); }

		internal bool TargetGone { get { var o = m_target as UnityEngine.Object; return (object)o != null && !o; } }

		internal void Goto(float elapsed)
		{
			m_elapsed = Mathf.Clamp(elapsed, 0f, m_duration);
			if (!TargetGone) m_apply(m_duration <= 0f ? 1f : m_elapsed / m_duration);
		}

		internal void Step(float deltaTime)
		{
			if (!m_playing || m_killed) return;
			if (TargetGone) { m_killed = true; return; }
			Goto(m_elapsed + (m_backwards ? -deltaTime : deltaTime));
			if (m_backwards ? m_elapsed <= 0f : m_elapsed >= m_duration)
			{
				m_playing = false;
				if (m_autoKill) m_killed = true;
			}
		}
	}
}
