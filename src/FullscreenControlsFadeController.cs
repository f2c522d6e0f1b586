using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Shows and hides the fullscreen playback controls through uiFadeController, and controls whether
/// a click can reach clickToShowPlaybackControls.
/// </summary>
public class FullscreenControlsFadeController : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private GameObject fullscreenContainer;

    [SerializeField]
    private UiFadeController uiFadeController;

    [SerializeField]
    private GameObject clickToShowPlaybackControls;

    public UnityPointerEvent onPointerClick;

    [System.Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData> { }

    private void Update ()
    {
        //turn off the click to show playback controls personality if hte ui is visible, turn it on if it's not
        if (fullscreenContainer.GetComponent<CanvasGroup>().alpha == 1)
        {
            clickToShowPlaybackControls.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        else
        {
            clickToShowPlaybackControls.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }   
    }

    //when the playback controls are hovered over, they should appear for a longer length of time before fading
    public void HandlePlaybackControlsHover()
    {
        uiFadeController.FadeIn();
        // Each hover starts another loop. Overlapping loops all stop together on stop-hover.
        StartCoroutine(LongerUiFade());
    }

    //when the playback controls are no longer being hovered, fade them out fairly normally
    public void HandlePlaybackControlsStopHover()
    {
        // This stops every coroutine on this component, not only LongerUiFade.
        StopAllCoroutines(); 
    }

    private IEnumerator LongerUiFade()
    {
        // Calls FadeOut every 0.5 s until HandlePlaybackControlsStopHover stops it.
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
                
            uiFadeController.FadeOut();
        }
    }

    //this is called when the user clicks on the movie, it functions as a toggle 
    public void MakePlaybackControlsVisible()
    {
        // Alpha 0 fades in and alpha 1 fades out. Any partial alpha snaps to fully visible.
        if (fullscreenContainer.GetComponent<CanvasGroup>().alpha == 0)
        {
            uiFadeController.FadeIn();
        }
        else if (fullscreenContainer.GetComponent<CanvasGroup>().alpha == 1)
        {
            uiFadeController.FadeOut();
        }
        else
        {
            fullscreenContainer.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        onPointerClick.Invoke(data);
    }
}
