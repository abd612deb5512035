using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 캐릭터 모니터의 터치 영역: 가로로 끌면 그만큼 모델을 y 축으로 돌리라고 알린다.
/// </summary>
public class CharacterMonitorTouchPanel : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    public float m_fRotationPerPixel = 0.5f;

    public event Action<float> OnDragYRotation;

    private Vector2 m_lastPosition;

    public void OnPointerDown(PointerEventData eventData)
    {
        m_lastPosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        float fDeltaX = eventData.position.x - m_lastPosition.x;
        m_lastPosition = eventData.position;

        if (OnDragYRotation != null)
            OnDragYRotation(-fDeltaX * m_fRotationPerPixel);
    }
}
