/*
 * Turns a held press into repeated clicks: pointer down fires once and arms a timer, Update fires
 * again whenever unscaled time passes the due time, and pointer up, pointer exit or disabling the
 * object ends the hold. Unscaled time keeps it repeating while the time scale is zero.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 누르고 있는 동안 반복해서 눌리는 버튼: 누른 순간 한 번, 0.5초 뒤부터 0.1초마다 OnRepeatClick 을 부른다.
/// </summary>
public class RepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityEvent OnRepeatClick = new UnityEvent();

    public float m_fRepeatDelay = 0.5f;
    public float m_fRepeatInterval = 0.1f;

    private bool m_bPressed;
    private float m_fNextRepeatTime;

    public void OnPointerDown(PointerEventData eventData)
    {
        m_bPressed = true;
        m_fNextRepeatTime = Time.unscaledTime + m_fRepeatDelay;
        OnRepeatClick.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_bPressed = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_bPressed = false;
    }

    void OnDisable()
    {
        m_bPressed = false;
    }

    void Update()
    {
        if (!m_bPressed || Time.unscaledTime < m_fNextRepeatTime)
            return;

        // The next due time counts from this frame, so at most one click fires per frame; pressed
        // at 10.0 s, clicks come at 10.0, 10.5, 10.6, 10.7 and so on.
        m_fNextRepeatTime = Time.unscaledTime + m_fRepeatInterval;
        OnRepeatClick.Invoke();
    }
}
