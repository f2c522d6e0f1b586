/*
 * Turns pointer and scroll input into seeks applied to all video panels through SeekAll. The
 * interface callbacks only re-raise their events as UnityEvents, so their effect depends on
 * listeners. Each seek is relative to the current time of maxLengthVideoPanelHandler, in
 * milliseconds. A held scrub runs a coroutine that steps 1000 ms every 0.75 s until EndScrub is
 * called.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class IncrementalScrubHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IScrollHandler {

    [System.Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData> {}

    public UnityPointerEvent onPointerDown;
    public UnityPointerEvent onPointerUp;
    public UnityPointerEvent onScroll;

    [SerializeField]
    private VideoPanelController videoPanelController;

    private bool pointerIsDown = false;
    private Coroutine scrubCoroutine;

    public void OnPointerDown(PointerEventData eventData) {
        onPointerDown.Invoke(eventData);
    }
    public void OnPointerUp(PointerEventData eventData) {
        onPointerUp.Invoke(eventData);
    }
    public void OnScroll(PointerEventData eventData) {
        onScroll.Invoke(eventData);   
    }

    public void SeekForward() {
        videoPanelController.SeekAll(videoPanelController.maxLengthVideoPanelHandler.GetCurrentTimeMS() + 1000);
    }
    public void SeekBackward() {
        videoPanelController.SeekAll(videoPanelController.maxLengthVideoPanelHandler.GetCurrentTimeMS() - 1000);
    }
    public void BeginScrubForward() {
        scrubCoroutine = StartCoroutine(ConstantSeek("forward"));
    }
    public void BeginScrubBackward() {
        scrubCoroutine = StartCoroutine(ConstantSeek("backward"));
    }
    public void EndScrub() {
        // Clearing the flag also makes a coroutine that is still running skip its seek and leave
        // its loop.
        pointerIsDown = false;
        if(scrubCoroutine != null) {
            StopCoroutine(scrubCoroutine);
            scrubCoroutine = null;
        }
    }
    public void ScrollSeek(PointerEventData eventData) {
        // The vertical scroll delta is scaled to milliseconds: a delta of 2 seeks +2000 ms, and a
        // negative delta seeks back.
        videoPanelController.SeekAll(videoPanelController.maxLengthVideoPanelHandler.GetCurrentTimeMS() + 1000 * eventData.scrollDelta.y);
    }

    /// <summary>
    /// The first step comes only after 0.75 s, so a press released sooner never seeks here. The
    /// direction must be exactly "forward" or "backward"; any other string loops without seeking.
    /// </summary>
    IEnumerator ConstantSeek(string direction) {
        pointerIsDown = true;
        yield return new WaitForSeconds(0.75f);
        if(direction == "forward" && pointerIsDown){
            videoPanelController.SeekAll(videoPanelController.maxLengthVideoPanelHandler.GetCurrentTimeMS() + 1000);
        }
        if(direction == "backward" && pointerIsDown){
            videoPanelController.SeekAll(videoPanelController.maxLengthVideoPanelHandler.GetCurrentTimeMS() - 1000);
        }
        while(pointerIsDown) {
            yield return new WaitForSeconds(0.75f);
            if(direction == "forward" && pointerIsDown){
                videoPanelController.SeekAll(videoPanelController.maxLengthVideoPanelHandler.GetCurrentTimeMS() + 1000);
            }
            if(direction == "backward" && pointerIsDown){
                videoPanelController.SeekAll(videoPanelController.maxLengthVideoPanelHandler.GetCurrentTimeMS() - 1000);
            }
        }
    }

}
