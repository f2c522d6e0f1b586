using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fullscreen here reparents the playback controls and marker bar into fullscreenContainer and
/// resizes them. The previous parents and widths are saved so ResetBounds can restore them.
/// </summary>
public class FullScreenHandler_MM : MonoBehaviour
{
    [SerializeField]
    private GameObject fullscreenContainer;

    [SerializeField]
    private GameObject playbackControlsPanel;

    [SerializeField]
    private GameObject videoSliderContainer;

    [SerializeField]
    GameObject markerBar;

    [SerializeField]
    private Toggle playPauseToggle;

    [SerializeField]
    private RectTransform videoPanelContainer;

    [SerializeField]
    private GameObject mainUIContainer;

    [SerializeField]
    private Button fullscreenButton;

    [SerializeField]
    private GameObject watermark;

    [SerializeField]
    private EditorUIControl editorUIControl;

    [SerializeField]
    private VideoPanelController videoPanelController;

    [SerializeField]
    private FullscreenControlsFadeController fullscreenControlsFadeController;

    [SerializeField]
    private UiFadeController uiFadeController;

    [SerializeField]
    private GameObject fullscreenIcon;

    [SerializeField]
    private GameObject windowedIcon;

    public bool isFullscreen;

    private GameObject playbackParent;
    private GameObject markerBarParent;

    private float fullscreenButtonWidth;
    private float sliderBarWidth;
    private float markerContainerWidth;
    private Vector4 defaultFullscreenButtonColor;
    private Vector4 defaultPlayPauseButtonColor;

    struct VideoPanelLayout
    {
        private Vector2 offsetMin;
        private Vector2 offsetMax;
        private int siblingIndex;

        public VideoPanelLayout(Vector2 _offsetMin, Vector2 _offsetMax, int _siblingIndex)
        {
            offsetMin = _offsetMin;
            offsetMax = _offsetMax;
            siblingIndex = _siblingIndex;
        }

        public void Restore(RectTransform rect)
        {
            rect.offsetMin = offsetMin;
            rect.offsetMax = offsetMax;
            rect.SetSiblingIndex(siblingIndex);
        }
    }

    private VideoPanelLayout videoPanelMin;
    /// <summary>
    /// Offsets of -2 and 2 push each edge 2 units past the anchor rectangle. The panel is also
    /// moved to sibling index 3.
    /// </summary>
    private VideoPanelLayout videoPanelMax = new VideoPanelLayout(new Vector2(-2, -2), new Vector2(2, 2), 3);

    void Start()
    {
        // The windowed layout is captured in Start. A toggle before Start would restore a zeroed
        // layout.
        videoPanelMin = new VideoPanelLayout(videoPanelContainer.offsetMin, videoPanelContainer.offsetMax, videoPanelContainer.GetSiblingIndex());
        defaultFullscreenButtonColor = fullscreenButton.GetComponent<Image>().color;
        defaultPlayPauseButtonColor = playPauseToggle.GetComponent<Image>().color;
    }

    private void Update()
    {
        if (isFullscreen)
        {
            fullscreenContainer.GetComponent<CanvasGroup>().interactable = true;
            fullscreenContainer.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            fullscreenContainer.GetComponent<CanvasGroup>().interactable = false;
            fullscreenContainer.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    public void ToggleFullscreen()
    {
        if (isFullscreen)
        {
            // ResetBounds runs first, so the elements are back under their windowed parents before
            // they are re-activated.
            ResetBounds();

            //resetting the UI elements to be visible
            fullscreenButton.gameObject.SetActive(true);
            videoSliderContainer.gameObject.SetActive(true);
            markerBar.gameObject.SetActive(true);

            //resetting the colors of these objects
            fullscreenButton.GetComponent<Image>().color = defaultFullscreenButtonColor;
            playPauseToggle.GetComponent<Image>().color = defaultPlayPauseButtonColor;
        }
        else
        {
            MoveOutsideMenus();
        }
    }

    private void MoveOutsideMenus()
    {
        //reset any menus that may have been left scaled out after having been called up
        editorUIControl.ResetAllMenuStates();

        //turns on the dark backdrop of the fullscreen view
        fullscreenContainer.gameObject.SetActive(true);

        //make sure the playback controls pop up right away
        fullscreenControlsFadeController.MakePlaybackControlsVisible();

        //make it so the playback controls and the video scrubber definitely pop up right away
        uiFadeController.EstablishUiVisible();

        //change the size of the video panel to fit the screen
        videoPanelMax.Restore(videoPanelContainer);

        //Parent and resize the playback controls panel so that it fits properly in the fullscreen view
        playbackParent = playbackControlsPanel.transform.parent.gameObject;
        // The parent is saved before reparenting. ResetBounds reads playbackParent and
        // markerBarParent, so it needs a prior fullscreen entry.
        playbackControlsPanel.transform.SetParent(fullscreenContainer.transform);
        // Index 0 draws the controls behind the marker bar, which is placed at index 1.
        playbackControlsPanel.transform.SetSiblingIndex(0); 
        // The original width is saved before the button is resized to match the play/pause toggle.
        fullscreenButtonWidth = fullscreenButton.GetComponent<RectTransform>().sizeDelta.x;
        fullscreenButton.GetComponent<RectTransform>().sizeDelta = new Vector2(playPauseToggle.GetComponent<RectTransform>().sizeDelta.x, fullscreenButton.GetComponent<RectTransform>().sizeDelta.y);
        sliderBarWidth = videoSliderContainer.GetComponent<RectTransform>().sizeDelta.x;
        // The slider width is forced to 1665. The earlier width is kept in sliderBarWidth for
        // restoring.
        videoSliderContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(1665, videoSliderContainer.GetComponent<RectTransform>().sizeDelta.y);

        //Parent and resize the marker backdrop so hte bookmarks are still visible in the fullscreen
        markerBarParent = markerBar.transform.parent.gameObject;
        markerBar.transform.SetParent(fullscreenContainer.transform);
        markerBar.transform.SetSiblingIndex(1);
        // This is computed after the button resize. With a toggle width of 80, offsetMax.x becomes
        // -80, so the bar stops that far short of the right anchor and leaves room for the button.
        markerBar.GetComponent<RectTransform>().offsetMax = new Vector2(-fullscreenButton.GetComponent<RectTransform>().sizeDelta.x, markerBar.GetComponent<RectTransform>().offsetMax.y);
        // Requires a second child under markerBar. Its width is matched to the slider so the
        // markers span the same length as the scrubber.
        markerContainerWidth = markerBar.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.x;
        markerBar.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(videoSliderContainer.GetComponent<RectTransform>().sizeDelta.x, markerBar.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y);

        //changing the little fullscreen icons
        fullscreenIcon.SetActive(false);
        windowedIcon.SetActive(true);

        //moving the watermark to the main video panel
        watermark.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-45, 225f, 0f);

        // The flag is set only after every element has moved.
        isFullscreen = true;
    }

    private void ResetBounds()
    {
        //resetting the bounds of the video panel
        videoPanelMin.Restore(videoPanelContainer);

        //resetting all resized, moved, etc, UI elements
        playbackControlsPanel.transform.SetParent(playbackParent.transform);
        playbackControlsPanel.transform.SetSiblingIndex(2); //placed to account for the video panel being placed between interface layers
        // The button width is restored before the marker bar offset is recomputed from it, so the
        // bar again leaves room for the original width.
        fullscreenButton.GetComponent<RectTransform>().sizeDelta = new Vector2(fullscreenButtonWidth, fullscreenButton.GetComponent<RectTransform>().sizeDelta.y);
        videoSliderContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(sliderBarWidth, videoSliderContainer.GetComponent<RectTransform>().sizeDelta.y);
        markerBar.transform.SetParent(markerBarParent.transform);
        // The marker bar returns to a fixed index 3, not to its original index, which is never
        // saved.
        markerBar.transform.SetSiblingIndex(3);
        markerBar.GetComponent<RectTransform>().offsetMax = new Vector2(-fullscreenButton.GetComponent<RectTransform>().sizeDelta.x, markerBar.GetComponent<RectTransform>().offsetMax.y);
        markerBar.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(markerContainerWidth, markerBar.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y);
        fullscreenIcon.SetActive(true);
        windowedIcon.SetActive(false);
        watermark.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-45, 45f, 0f);
        // The container is hidden last, after its reparented children have been moved out.
        fullscreenContainer.gameObject.SetActive(false);
        isFullscreen = false;
    }
}
