using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Joystick panel: while dragged, reports the drag's angle in degrees from up (right is 90).
/// </summary>
public class TouchCompoment : MonoBehaviour, IDragHandler
{
    public Action<float> OnAngleChangle;

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 drag = eventData.position - eventData.pressPosition;
        if (OnAngleChangle != null)
        {
            OnAngleChangle((float)(Math.Atan2(drag.x, drag.y) * 180 / Math.PI));
        }
    }
}
