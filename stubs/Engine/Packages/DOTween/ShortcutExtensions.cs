// Stands in for the DOTween package (DG.Tweening shortcut extensions): the DO* calls the scripts make on
// transforms and images. Start values are taken when the tween is made.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = target.localPosition;
			return new Tweener(target, duration, t => target.localPosition = Snap(Vector3.LerpUnclamped(from, endValue, Tweener.OutQuad(t)), snapping));
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float from = target.localPosition.y;
			return new Tweener(target, duration, t =>
			{
				Vector3 p = target.localPosition;
				float y = Mathf.LerpUnclamped(from, endValue, Tweener.OutQuad(t));
				target.localPosition = new Vector3(p.x, snapping ? Mathf.RoundToInt(y) : y, p.z);
			});
		}

		// Fast takes the shortest way round; FastBeyond360 turns through the whole difference of the angles.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Quaternion from = target.localRotation;
			Vector3 fromEuler = target.localEulerAngles;
			return new Tweener(target, duration, t =>
			{
				float e = Tweener.OutQuad(t);
				if (t >= 1f) target.localEulerAngles = endValue;
				else if (mode == RotateMode.Fast) target.localRotation = Quaternion.Lerp(from, Quaternion.Euler(endValue), e);
				else target.localEulerAngles = Vector3.LerpUnclamped(fromEuler, endValue, e);
			});
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 from = target.localScale;
			Vector3 to = new Vector3(endValue, endValue, endValue);
			return new Tweener(target, duration, t => target.localScale = Vector3.LerpUnclamped(from, to, Tweener.OutQuad(t)));
		}

		// Shakes the scale by punch, vibrato times, dying out (faster with low elasticity), and ends at the start scale.
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 from = target.localScale;
			int shakes = Mathf.Max(1, vibrato);
			float decay = 1f + (1f - Mathf.Clamp01(elasticity));
			return new Tweener(target, duration, t =>
				target.localScale = t >= 1f ? from : from + punch * (Mathf.Sin(t * Mathf.PI * shakes) * Mathf.Pow(1f - t, decay)));
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			float from = target.color.a;
			return new Tweener(target, duration, t =>
			{
				Color c = target.color;
				c.a = Mathf.LerpUnclamped(from, endValue, Tweener.OutQuad(t));
				target.color = c;
			});
		}

		// Pauses the tweens of target; returns how many.
		public static int DOPause(this Component target)
		{
			int n = 0;
			foreach (Tweener tw in DOTweenComponent.Live().Where(tw => ReferenceEquals(tw.m_target, target) && tw.m_playing)) { tw.m_playing = false; n++; }
			return n;
		}

		// Puts the tweens of target back at their start values, paused; returns how many.
		public static int DORewind(this Component target, bool includeDelay = true)
		{
			int n = 0;
			foreach (Tweener tw in DOTweenComponent.Live().Where(tw => ReferenceEquals(tw.m_target, target))) { tw.m_playing = false; tw.Goto(0f); n++; }
			return n;
		}

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z)) : v;
		}
	}
}
