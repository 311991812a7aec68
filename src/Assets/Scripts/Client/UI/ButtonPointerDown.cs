using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// Hands the press and the release of a pointer on its GameObject to onPointDown and onPointUp.
public class ButtonPointerDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action<PointerEventData> onPointDown;

    public Action<PointerEventData> onPointUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointDown != null)
        {
            onPointDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointUp != null)
        {
            onPointUp(eventData);
        }
    }
}
