/*
 * Holds one serialized tween track for GUITween: an apply type, an easing choice and from/to
 * values stored as Vector4s, read as xyz for vectors, w for alphas and all four for colours.
 */
using UnityEngine;

[System.Serializable]
public class GUITweenAttribute
{
    public enum EasingType
    {
        Linear,
        InQuad,
        OutQuad,
        InAndOutQuad,
        Custom
    }

    public GUITweenAttribute Clone
    {
        get
        {
            GUITweenAttribute data = (GUITweenAttribute)this.MemberwiseClone();
            // The curve is rebuilt from its keys so the copy does not share the original's
            // AnimationCurve object.
            data.easeCurve = new AnimationCurve(easeCurve.keys);
            return data;
        }
    }

    public GUITween.ApplyType applyType;

    public bool applyChild;

    public EasingType easeType = EasingType.InQuad;
    public AnimationCurve easeCurve = new AnimationCurve();
    
    public Vector4 from = new Vector4(1, 1, 1, 1);
    public Vector4 to = new Vector4(1, 1, 1, 1);

    public Vector3 GetTweenVector3(float percentage, float duration)
    {
        // LerpUnclamped lets an eased value outside 0..1 overshoot the endpoints, while Color.Lerp
        // below clamps it.
        return Vector3.LerpUnclamped(new Vector3(from.x, from.y, from.z), new Vector3(to.x, to.y, to.z), GetEasing(percentage, duration));
    }

    public float GetTweenFloat(float percentage, float duration)
    {
        return Mathf.LerpUnclamped(from.w, to.w, GetEasing(percentage, duration));
    }

    public Color GetTweenColor(float percentage, float duration)
    {
        return Color.Lerp(new Color(from.x, from.y, from.z, from.w), new Color(to.x, to.y, to.z, to.w), GetEasing(percentage, duration));
    }

    public float GetEasing(float percentage, float duration)
    {
        // GUITween passes elapsed seconds as percentage; each case eases from 0 to 1 over
        // duration, and an unmatched type returns 0.
        switch (easeType)
        {
            case EasingType.Linear:
                return TweenFunctions.EaseLinear(0, 1, percentage, duration);
            case EasingType.InQuad:
                return TweenFunctions.EaseQuadIn(0, 1, percentage, duration);
            case EasingType.OutQuad:
                return TweenFunctions.EaseQuadOut(0, 1, percentage, duration);
            case EasingType.InAndOutQuad:
                return TweenFunctions.EaseQuadInOut(0, 1, percentage, duration);
            case EasingType.Custom:
                return TweenFunctions.EaseAnimationCurve(easeCurve, percentage, duration);
        }

        return 0;
    }
}
