using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PlaybackHoverController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UnityPointerEvent onPointerEnter = new UnityPointerEvent();
    public UnityPointerEvent onPointerExit = new UnityPointerEvent();

    [Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData> { }

    //when the playback controls area is hovered
    public void OnPointerEnter(PointerEventData eventData)
    {
        onPointerEnter.Invoke(eventData);
    }

    //when the pointer leaves the playback controls area
    public void OnPointerExit(PointerEventData eventData)
    {
        onPointerExit.Invoke(eventData);
    }
}
