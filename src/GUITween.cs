/*
 * Plays a list of tween attributes on this UI element's RectTransform and Graphics. Enabling the
 * component starts Initialize, which after the delay records the starting position and scale and
 * then turns playback on. Update then applies every attribute at the current time and advances
 * that time, and at the end of the duration stops and restores, restarts, or reverses according to
 * repeatType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


[RequireComponent(typeof(RectTransform))]
public class GUITween : MonoBehaviour
{
    public enum ApplyType
    {
        AnchoredPosition,
        Scale,
        EulerRotation,
        AnchorMin,
        AnchorMax,
        Color,
        ColorAlpha,
        GradientAlpha,
        OutlineAlpha
    }

    public enum RepeatType
    {
        Once,
        Loop,
        PingPong
    }

    public float duration = 1;
    public List<GUITweenAttribute> attributes = new List<GUITweenAttribute>();

    public bool autoDestruct;
    public bool autoDisable;
    public float delay;

    public bool ignoreTimeScale;
    public RepeatType repeatType;

    /// <summary>
    /// +1 runs time forward and -1 backward; only PingPong mode flips it.
    /// </summary>
    private float _invert = 1;
    private float _timeScale = 1;

    private RectTransform _rectTransform;
    private Gradient _gradient;
    private UnityEngine.UI.Outline _outline;
    private UnityEngine.UI.Graphic[] _graphics;
    private bool _playing;

    private int _keyLength;
    private float _time;
    private Vector3 _originalScale = new Vector3();
    private Vector3 _originalPosition = new Vector3();

    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
        // Gradient and Outline are looked up once here; the GradientAlpha and OutlineAlpha
        // attributes need them to exist.
        _gradient = GetComponentInChildren<Gradient>();
        _outline = GetComponentInChildren<UnityEngine.UI.Outline>();
        // Includes this object and its children; the non-applyChild Color cases use only the first
        // one found.
        _graphics = GetComponentsInChildren<Graphic>();
    }

    void OnEnable()
    {
        // Each enable restarts the tween from time 0 after the delay.
        StartCoroutine(Initialize(delay));
    }

    // 즉시 tweening 수행
    public void TweenImmediate()
    {
        // tween 정지
        StopAllCoroutines();

        // tween 수행
        StartCoroutine(Initialize(0));
    }

    IEnumerator Initialize(float delay)
    {
        _time = 0; 
        _invert = 1;

        yield return new WaitForSeconds(delay);

        // Captured after the delay, so AnchoredPosition tweens are offsets from wherever the
        // element sits when playback starts.
        _originalPosition = _rectTransform.anchoredPosition3D;
        _originalScale = transform.localScale;


        // from 1로 설정
        for (int i = 0; i < attributes.Count; i++)
        {
            switch (attributes[i].applyType)
            {
                case ApplyType.EulerRotation:
                    // Only rotation is set to its from value before playback; other attributes
                    // take their first values on the first Update.
                    _rectTransform.localRotation = Quaternion.Euler(attributes[i].from);
                    break;
            }
        }
        _playing = true;
    }

    void Update()
    {
        if (_playing)
        {
            // The tween is applied before time advances, so the first frame shows time 0.
            ApplyTween(_time);

            _timeScale = ignoreTimeScale ? 1 : Time.timeScale;

            // Time advances with Time.timeScale unless ignoreTimeScale is set; otherwise a time scale of 0 holds the tween still.
            _time += _timeScale * _invert * Time.unscaledDeltaTime;

            // 시간이 멎으면, 지정한 시간을 넘기면
            if (_time > duration || _time < 0)
            {
                switch (repeatType)
                {
                    case RepeatType.Once:
                        // Once mode restores only the recorded position and scale; rotation,
                        // anchors and colours keep their last applied values.
                        _time = 0;
                        _invert = 1;
                        _playing = false;

                        _rectTransform.anchoredPosition3D = _originalPosition;
                        this._rectTransform.localScale = _originalScale;

                        if (autoDisable)
                            gameObject.SetActive(false);

                        if (autoDestruct)
                            Destroy(gameObject);

                        // With the component disabled, reactivating the GameObject does not call
                        // OnEnable, so the tween replays only once the component is enabled again.
                        this.enabled = false;

                        break;
                    case RepeatType.Loop:
                        // Loop sets time back to exactly 0 rather than carrying the overshoot.
                        _time = 0;
                        break;
                    case RepeatType.PingPong:
                        // Example: duration 1 and time 1.03 clamps to 1 and reverses; time then
                        // falls, and dropping below 0 clamps to 0 and runs forward again.
                        _time = Mathf.Clamp(_time, 0, duration);
                        _invert *= -1;
                        break;
                }
            }
        }
    }

    private void ApplyTween(float t)
    {
        Color tempColor = new Color();

        for (int i = 0; i < attributes.Count; i++)
        {
            switch (attributes[i].applyType)
            {
                case ApplyType.AnchoredPosition:
                    // Position is the attribute's vector added to the recorded start; scale,
                    // rotation and anchors use the vector as an absolute value.
                    _rectTransform.anchoredPosition3D = attributes[i].GetTweenVector3(t, duration) + _originalPosition;
                    break;
                case ApplyType.Scale:
                    this._rectTransform.localScale = attributes[i].GetTweenVector3(t, duration);
                    break;
                case ApplyType.EulerRotation:
                    _rectTransform.localRotation = Quaternion.Euler(attributes[i].GetTweenVector3(t, duration));
                    break;
                case ApplyType.AnchorMin:
                    // Only x and y of the vector reach the Vector2 anchors.
                    _rectTransform.anchorMin = attributes[i].GetTweenVector3(t, duration);
                    break;
                case ApplyType.AnchorMax:
                    _rectTransform.anchorMax = attributes[i].GetTweenVector3(t, duration);
                    break;
                case ApplyType.Color:
                    if (attributes[i].applyChild)
                    {
                        for (int j = 0; j < _graphics.Length; j++)
                        {
                            _graphics[j].color = attributes[i].GetTweenColor(t, duration);
                        }
                    }
                    else
                    {
                        _graphics[0].color = attributes[i].GetTweenColor(t, duration);

                    }

                    break;
                case ApplyType.ColorAlpha:
                    if (attributes[i].applyChild)
                    {
                        for (int j = 0; j < _graphics.Length; j++)
                        {
                            tempColor = _graphics[j].color;
                            // Alpha tweens take the attribute's w component and keep each colour's
                            // RGB.
                            tempColor.a = attributes[i].GetTweenFloat(t, duration);

                            _graphics[j].color = tempColor;
                        }
                    }
                    else
                    {
                        tempColor = _graphics[0].color;
                        tempColor.a = attributes[i].GetTweenFloat(t, duration);

                        _graphics[0].color = tempColor;
                    }
                    break;
                case ApplyType.GradientAlpha:
                    // Both gradient ends get the same alpha.
                    tempColor = _gradient.StartColor;
                    tempColor.a = attributes[i].GetTweenFloat(t, duration);
                    _gradient.StartColor = tempColor;

                    tempColor = _gradient.EndColor;
                    tempColor.a = attributes[i].GetTweenFloat(t, duration);
                    _gradient.EndColor = tempColor;
                    break;
                case ApplyType.OutlineAlpha:
                    tempColor = _outline.effectColor;
                    tempColor.a = attributes[i].GetTweenFloat(t, duration);
                    _outline.effectColor = tempColor;
                    break;
            }
        }
    }
}
