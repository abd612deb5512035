/*
 * Sets the current EventSystem's drag threshold from a physical distance: 0.5 cm at 326 dpi gives
 * 0.5*326/2.54 = 64.17, truncated to 64 pixels.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThreshold : MonoBehaviour 
{
    const float inchToCm = 2.54f;

    [SerializeField]
    private float dragThresholdCM = 0.5f;

    private EventSystem eventSystem;

    private void SetDragThreshold()
    {
        eventSystem = EventSystem.current;
        if (eventSystem != null)
        {
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

    private void Awake()
    {
        SetDragThreshold();
    }
}
