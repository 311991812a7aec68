/*
 * Get gives each GameObject one shared listener, so every caller's onClick lives on the same
 * component; each click calls that delegate with the clicked object and the pointer data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// Hands a click on its GameObject to onClick with the object clicked.
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void PointerHandler(GameObject go, PointerEventData eventData);

    public PointerHandler onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        // Reusing the existing component means a second Get does not add a second listener that
        // would fire separately.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With no handler set, the click is ignored.
        if (onClick != null)
        {
            onClick(gameObject, eventData);
        }
    }
}
