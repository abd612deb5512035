/*
 * Tracks the pointers pressed on this panel in press order and forwards down and up events to
 * subscribers. When the pointer that started a touch sequence is released, a click event is
 * raised. The Get methods map a press-order index to a finger id, then to a live Touch or a stored
 * PointerEventData.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Holds pointer ids in press order. Index 0 is the oldest pointer still down.
    /// </summary>
    [SerializeField]
    private List<int> m_fingerIdList = new List<int>();
    public int TouchCount
    {
        get { return m_fingerIdList.Count; }
    }
    public List<PointerEventData> eventDatas = new List<PointerEventData>();
    /// <summary>
    /// -100 means there is no first finger.
    /// </summary>
    public int m_nFirstFingerID = -100;

    public delegate void PanelTouchDelegate(UnityEngine.EventSystems.PointerEventData eventData);
    public delegate void Delegate();

    public event PanelTouchDelegate  OnPanelTouchDown;
    public event PanelTouchDelegate OnPanelTouchUp;
    public event Delegate OnPanelTouchClicked;


    private void Start()
    {
        // As the first sibling, this panel is drawn beneath its siblings, so the siblings on top
        // receive raycasts first.
        transform.SetAsFirstSibling();
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        if (OnPanelTouchDown != null) OnPanelTouchDown(eventData);

        eventDatas.Add(eventData);
        m_fingerIdList.Add(eventData.pointerId);


        // The first finger is set only when a press brings the list to one entry, so later fingers
        // never replace it.
        if (m_fingerIdList.Count == 1)
        {
            m_nFirstFingerID = eventData.pointerId;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPanelTouchUp != null) OnPanelTouchUp(eventData);

        // Only the first finger's release clicks, no matter how it moved.
        if (m_nFirstFingerID == eventData.pointerId)
        {
            m_nFirstFingerID = -100;
            if(OnPanelTouchClicked != null)
                OnPanelTouchClicked();
        }

        // List.Remove deletes only the first matching entry.
        m_fingerIdList.Remove(eventData.pointerId);
        eventDatas.Remove(eventData);
    }

    /// <summary>
    /// Both lists are emptied but m_nFirstFingerID is kept, so that finger's later release still
    /// raises a click.
    /// </summary>
    public void RemoveFingerIdList()
    {
        for (int i = m_fingerIdList.Count - 1; i >= 0; i--)
        {
            m_fingerIdList.RemoveAt(i);
        }
        for (int i = eventDatas.Count - 1; i >= 0; i--)
        {
            eventDatas.RemoveAt(i);
        }
    }

    /// <summary>
    /// An index past the list throws ArgumentOutOfRangeException. If no live touch has that finger
    /// id, a default Touch is returned.
    /// </summary>
    public Touch GetFingerTouch(int pointerIndex)
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (Input.touches[i].fingerId == m_fingerIdList[pointerIndex])
            {
                return Input.touches[i];
            }
        }

        return new Touch();
    }

    /// <summary>
    /// Returns null when no stored event data has the pointer id.
    /// </summary>
    public PointerEventData GetMouseTouch(int pointerIndex)
    {
        for (int i = 0; i < eventDatas.Count; i++)
        {
            if (eventDatas[i].pointerId == m_fingerIdList[pointerIndex])
            {
                return eventDatas[i];
            }
        }

        return null;
    }

    public int GetFingerId(int pointerIndex)
    {
        return m_fingerIdList[pointerIndex];
    }
}
