using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards pointer down events to a UnityPointerEvent.
/// </summary>
public class ActiveButtonTracker : UnityEngine.MonoBehaviour, IPointerDownHandler
{
    [System.Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData>
    {

    }

    public UnityPointerEvent PointerDownEvent;

    /// <summary>
    /// Shared by every tracker: it holds the object from whichever SetActiveButton call ran last.
    /// </summary>
    static public UnityEngine.GameObject activeButton;

    /// <summary>
    /// Set the active button to a button so it can be identified.
    /// </summary>
    public void SetActiveButton(PointerEventData eventData)
    {
        // This is the topmost raycast target under the pointer, which may be a child graphic of
        // the button.
        activeButton = eventData.pointerCurrentRaycast.gameObject;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PointerDownEvent.Invoke(eventData);
    }
}
