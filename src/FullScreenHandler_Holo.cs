/*
 * Switches a video UI between a windowed and a full-screen layout. Awake snapshots the background
 * colour and the layouts of four RectTransforms into RectInfo values. ToggleFullscreen then
 * applies either those snapshots or the inspector-set full-screen RectInfo values, cross-fades the
 * background, fires the matching UnityEvent and flips isFullScreen. Update reads isFullScreen
 * every frame so that the fsContainer's CanvasGroup takes input only in full screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FullScreenHandler_Holo : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onFullScreen;

    [SerializeField]
    private UnityEvent onWindowed;

    //Background
    [SerializeField]
    private Image background;

    [SerializeField]
    private Color backgroundColorFullScreen;
    private Color backgroundColorDefault;

    //Video

    [SerializeField]
    private RectTransform videoContainer;

    // Bypass unity's constant clobbering of the video container and just cache these.
    [SerializeField]
    private RectTransform fsContainer;
    private RectTransform wdContainer;

    //Caches of the default layout of the rect transform
    private RectInfo videoContainerDefault;

    [SerializeField]
    private RectInfo videoContainerFS;

    /// <summary>
    /// Holds a RectTransform's offsets, size, anchored position and parent so a layout can be
    /// reapplied later. Because it is a struct, each snapshot is a value copy.
    /// </summary>
    [System.Serializable]
    public struct RectInfo
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        public Transform parent;

        //Getter
        public RectInfo(RectTransform rect)
        {
            offsetMin = rect.offsetMin;
            offsetMax = rect.offsetMax;
            sizeDelta = rect.sizeDelta;
            anchoredPosition = rect.anchoredPosition;
            parent = rect.parent;
        }

        //Setter
        public void ApplyTo(RectTransform rect, bool withParent = true)
        {
            if (withParent)
            {
                // Reparenting happens before the geometry is written, so the values below are
                // applied under the new parent.
                rect.SetParent(parent);
            }
            rect.offsetMin = offsetMin;
            rect.offsetMax = offsetMax;
            // sizeDelta and anchoredPosition describe the same edges as the offsets, so these
            // later writes take precedence wherever they disagree with offsetMin and offsetMax.
            rect.sizeDelta = sizeDelta;
            rect.anchoredPosition = anchoredPosition;
        }
    }

    // Watermark
    [SerializeField]
    private RectTransform watermark;

    private RectInfo watermarkDefault;

    [SerializeField]
    private RectInfo watermarkFS;

    // Bottom Panel
    [SerializeField]
    private RectTransform bottomPanel;

    private RectInfo bottomPanelDefault;

    [SerializeField]
    private RectInfo bottomPanelFS;

    // Timestamp and Marker Bar Container
    [SerializeField]
    private RectTransform markerAndTimestampPanel;

    private RectInfo markerAndTimestampPanelDefault;

    [SerializeField]
    private RectInfo markerAndTimestampPanelFS;


    public bool isFullScreen;

    private void Awake()
    {
        backgroundColorDefault = background.color;
        // These snapshots must be taken before the first toggle, because the windowed view
        // restores exactly these values, including each panel's current parent.
        videoContainerDefault = new RectInfo(videoContainer);
        watermarkDefault = new RectInfo(watermark);
        bottomPanelDefault = new RectInfo(bottomPanel);
        markerAndTimestampPanelDefault = new RectInfo(markerAndTimestampPanel);
    }

    private void Update()
    {
        if (isFullScreen)
        {    
            // Both flags follow isFullScreen every frame, so the full-screen container only
            // receives clicks while in full screen. This requires a CanvasGroup on fsContainer.
            fsContainer.gameObject.GetComponent<CanvasGroup>().interactable = true;
            fsContainer.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            fsContainer.gameObject.GetComponent<CanvasGroup>().interactable = false;
            fsContainer.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    public void ToggleFullscreen()
    {
        if (isFullScreen)
        {
            WindowedView();
        }
        else
        {
            FullScreenView();
        }
    }

    private void FullScreenView()
    {
        // The event fires before the flag changes, so listeners still read isFullScreen as false.
        onFullScreen.Invoke();
        isFullScreen = true;

        // The fade lasts 0.5 s, ignores time scale and includes alpha, so the alpha of the
        // full-screen colour takes effect.
        background.CrossFadeColor(backgroundColorFullScreen, 0.5f, true, true);
        // Passing false keeps the video's and the watermark's current parents and changes only
        // their geometry. The two panels below are also moved under the parent stored in their
        // RectInfo.
        videoContainerFS.ApplyTo(videoContainer, false);
        watermarkFS.ApplyTo(watermark, false);
        bottomPanelFS.ApplyTo(bottomPanel);
        markerAndTimestampPanelFS.ApplyTo(markerAndTimestampPanel);
    }

    private void WindowedView()
    {
        onWindowed.Invoke();
        isFullScreen = false;

        background.CrossFadeColor(backgroundColorDefault, 0.5f, true, true);
        videoContainerDefault.ApplyTo(videoContainer, false);
        watermarkDefault.ApplyTo(watermark, false);
        bottomPanelDefault.ApplyTo(bottomPanel);
        markerAndTimestampPanelDefault.ApplyTo(markerAndTimestampPanel);
    }
}
