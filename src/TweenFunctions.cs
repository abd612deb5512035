/*
 * Static easing formulas that map elapsed time t over duration to a value moving from from toward
 * from + change. EaseAnimationCurve instead samples a curve at t / duration.
 */
using UnityEngine;

public class TweenFunctions
{
	/// <summary>
	/// EaseLinear(0, 10, 1, 2) normalises t to 0.5 and returns 5.
	/// </summary>
	public static float EaseLinear(float from, float change, float t, float duration) { t /= duration; return change * t + from; }
	public static float EaseAnimationCurve(AnimationCurve curve, float t, float duration) { t /= duration; return curve.Evaluate(t); }

	public static float EaseQuadIn(float from, float change, float t, float duration) { t /= duration; return change * t * t + from; }
	public static float EaseQuadOut(float from, float change, float t, float duration) { t /= duration; return -change * t * (t - 2) + from; }
	/// <summary>
	/// The InOut variants divide t by half the duration, so t runs from 0 to 2. Below 1 they ease
	/// in over the first half of change; after that they shift t down by 1 and ease out over the
	/// second half.
	/// </summary>
	public static float EaseQuadInOut(float from, float change, float t, float duration) { t /= duration / 2; if (t < 1) return change / 2 * t * t + from; t--; return -change / 2 * (t * (t - 2) - 1) + from; }

	public static float EaseExpoIn(float from, float change, float t, float duration) { return change * Mathf.Pow(2, 10 * (t / duration - 1)) + from; }
	public static float EaseExpoOut(float from, float change, float t, float duration) { return change * (-Mathf.Pow(2, -10 * t / duration) + 1) + from; }
	public static float EaseExpoInOut(float from, float change, float t, float duration) { t /= duration / 2; if (t < 1) return change / 2 * Mathf.Pow(2, 10 * (t - 1)) + from; t--; return change / 2 * (-Mathf.Pow(2, -10 * t) + 2) + from; }
}
