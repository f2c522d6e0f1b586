/*
 * Guides the user through four marker placements: the top and bottom of a person in the webcam
 * image, then the top and bottom of a person in the background video. The four positions are then
 * used to move, re-pivot and scale the video panel so the two figures line up. StartAlignment runs
 * only when both the video preview and the webcam icon are active. It then locks the other
 * buttons, resets the panel and starts runAlignment. Each step waits until the public
 * waitingForApply flag is cleared, and the drag handlers keep the marker inside the mask. At the
 * end the mask is tinted with the average color of the current video frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RenderHeads.Media.AVProVideo;

public class VideoAlignmentTool : MonoBehaviour
{
    [SerializeField]
    private Image alignmentMarker;
    [SerializeField]
    private Texture2D dragCursor;
    [SerializeField]
    private GameObject videoPanelMask;
    [SerializeField]
    private IntellimarkConfirmDialogue intellimarkConfirmDialogue;
    [SerializeField]
    private GameObject containerAddApplies;
    [SerializeField]
    private Slider webcamAlphaSlider;
    [SerializeField]
    private GameObject videoPreview;
    [SerializeField]
    private GameObject webcamIcon;
    [SerializeField]
    private DisplayUGUI videoPanelDisplayUGUI;
    [SerializeField]
    private Button fullScreenButton;
    [SerializeField]
    private Button videoAlignmentButton;
    [SerializeField]
    private Button shoppingButton;
    [SerializeField]
    private Button helpButton;
    [SerializeField]
    private CanvasGroup backgroundVideoButton;
    [SerializeField]
    private CanvasGroup webcamButton;

    /// <summary>
    /// Set true before each alignment step; waitForApply polls it every frame, and nothing in this
    /// class clears it, so a step ends only when other code sets it to false.
    /// </summary>
    public bool waitingForApply = false;

    /// <summary>
    /// Last pointer position seen while dragging; SetCursorStartPosition must run at the start of a
    /// drag so that the first delta is measured from there.
    /// </summary>
    Vector2 previousPointerPosition = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// The marker's position before the latest drag delta, which CheckPositionValidity restores
    /// when the move leaves the mask.
    /// </summary>
    Vector2 previousMarkerPosition = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// One slot per step of runAlignment, and its length sets the number of steps. Slots 0 and 1
    /// hold the webcam top and bottom, and slots 2 and 3 the background top and bottom.
    /// </summary>
    Vector2[] markerPositions = new Vector2[] {new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f)};

    public void StartAlignment()
    {
        // Unless both objects are active, nothing happens and no buttons are locked.
        if (videoPreview.gameObject.activeSelf && webcamIcon.gameObject.activeSelf)
        {
            // Set intellimark confirm dialogue size
            containerAddApplies.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(1040, containerAddApplies.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y);
            containerAddApplies.transform.GetChild(0).GetComponent<Text>().fontSize = 40;

            // Hide confirm button
            containerAddApplies.transform.GetChild(4).gameObject.SetActive(false);

            // Lock out all buttons
            fullScreenButton.interactable = false;
            videoAlignmentButton.interactable = false;
            shoppingButton.interactable = false;
            helpButton.interactable = false;

            // Lock out video playback in curved screen
            backgroundVideoButton.blocksRaycasts = false;
            webcamButton.blocksRaycasts = false;

            // AdjustVideoPanelPosition adds to the current position and multiplies the current
            // scale, so this reset keeps one alignment from compounding on the previous one.
            ResetVideoPanel();

            StartCoroutine(runAlignment());
        }
    }

    /// <summary>
    /// Returns the mask's first child to the centre, with a centred pivot and unit scale, and turns
    /// the mask color black.
    /// </summary>
    public void ResetVideoPanel()
    {
        // Reset video panel
        videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        videoPanelMask.GetComponent<Image>().color = new Color(0, 0, 0);
    }

    IEnumerator runAlignment()
    {
        // Run the operator through each marker
        string[] prompts = new string[] { "Move the marker to the top of the person in the webcam.", "Move the marker to the bottom of the person in the webcam.", "Move the marker to the top of the person in the background video.", "Move the marker to the bottom of the person in the background video." };
        for (int stepIndex = 0; stepIndex < markerPositions.Length; stepIndex++)
        {
            // The webcam alpha slider is set to 1 for the two webcam steps and to 0 for the two
            // background steps; it ends at 0.5 after all four.
            if (stepIndex == 0 || stepIndex == 1)
                webcamAlphaSlider.value = 1;
            else
                webcamAlphaSlider.value = 0;
            intellimarkConfirmDialogue.ShowAlignmentConfirm(prompts[stepIndex]);
            alignmentMarker.gameObject.SetActive(true);
            waitingForApply = true;
            // The marker position is read only after waitingForApply is cleared, so it holds
            // wherever the user left the marker.
            yield return StartCoroutine(waitForApply());
            markerPositions[stepIndex] = alignmentMarker.GetComponent<RectTransform>().anchoredPosition;
            // The marker goes back to (0, 0) so that every step starts from the centre.
            alignmentMarker.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        alignmentMarker.gameObject.SetActive(false);
        webcamAlphaSlider.value = 0.5f;

        // Unlock all buttons
        fullScreenButton.interactable = true;
        videoAlignmentButton.interactable = true;
        shoppingButton.interactable = true;
        helpButton.interactable = true;

        // Unlock out video playback in curved screen
        backgroundVideoButton.blocksRaycasts = true;
        webcamButton.blocksRaycasts = true;

        // Adjust video panel to alignment positions
        AdjustVideoPanelPosition();

        // Grab video mask color
        AdoptVideoTextureColor();
    }

    IEnumerator waitForApply()
    {
        while (waitingForApply)
        {
            yield return null;
        }
    }

    void AdjustVideoPanelPosition()
    {
        // Get average of the two sets of two markers
        Vector2 webcamPosition = new Vector2((markerPositions[0].x + markerPositions[1].x) / 2, (markerPositions[0].y + markerPositions[1].y) / 2);
        Vector2 backgroundVideoPosition = new Vector2((markerPositions[2].x + markerPositions[3].x) / 2, (markerPositions[2].y + markerPositions[3].y) / 2);

        // Find video panel pivot based on center point of marker 3
        Vector2 backgroundVideoPanelPivot = new Vector2(0.5f + 0.5f * (backgroundVideoPosition.x / 710), 0.5f + 0.5f * (backgroundVideoPosition.y / 484));
        // The pivot maps the background midpoint linearly. A midpoint x of 0 gives a pivot x of
        // 0.5, and 355 gives 0.5 + 0.5 * 355 / 710 = 0.75; y works the same way with 484. Because
        // a RectTransform scales about its pivot, the later scaling is centred there.
        videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().pivot = backgroundVideoPanelPivot;
        // Offset marker position by x and y difference to scoot the video into position
        float xOffset = webcamPosition.x - backgroundVideoPosition.x;
        float yOffset = webcamPosition.y - backgroundVideoPosition.y;
        // The panel shifts by the webcam midpoint minus the background midpoint; webcam (0, 0) and
        // background (50, -20) give an offset of (-50, 20).
        videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x + xOffset, videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y + yOffset);
        // Scale the video based on the average of distance between markers 0 and 1 and 2 and 3
        float webcamScaleDifference = markerPositions[0].y - markerPositions[1].y;
        // Each height is the top y minus the bottom y, and the scale factor is the webcam height
        // over the background height, so 200 over 100 gives 2. A zero background height falls back
        // to 1, which avoids dividing by zero.
        float backgroundVideoScaleDifference = markerPositions[2].y - markerPositions[3].y;
        float scaleFactor = backgroundVideoScaleDifference != 0 ? webcamScaleDifference / backgroundVideoScaleDifference : 1;
        // Only x and y are multiplied; z is kept as it is.
        videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().localScale.x * scaleFactor,
                                                                                                    videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().localScale.y * scaleFactor,
                                                                                                    videoPanelMask.transform.GetChild(0).GetComponent<RectTransform>().localScale.z);

    }

    /// <summary>
    /// Records the pointer position when a drag starts; DragAlignmentMarker measures each move from
    /// it.
    /// </summary>
    public void SetCursorStartPosition(BaseEventData data)
    {
        previousPointerPosition = data.currentInputModule.input.mousePosition;
    }

    /// <summary>
    /// Moves the marker by the pointer's change since the last call rather than snapping it to the
    /// pointer, so the grab offset is kept. The stored pointer position updates on every call, even
    /// when CheckPositionValidity then undoes the move.
    /// </summary>
    public void DragAlignmentMarker(BaseEventData data)
    {
        RectTransform rTransform = alignmentMarker.GetComponent<RectTransform>();

        // Save marker position in case the new position is out of bounds
        previousMarkerPosition = rTransform.anchoredPosition;

        // Move marker
        float x = data.currentInputModule.input.mousePosition.x - previousPointerPosition.x;
        float y = data.currentInputModule.input.mousePosition.y - previousPointerPosition.y;
        rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x + x, rTransform.anchoredPosition.y + y);

        previousPointerPosition = data.currentInputModule.input.mousePosition;

        CheckPositionValidity();
    }

    /// <summary>
    /// The bounds are half the mask size on each side of zero. An 800 by 600 mask allows x in
    /// [-400, 400] and y in [-300, 300], edges included. An out-of-bounds move is undone whole
    /// rather than clamped.
    /// </summary>
    void CheckPositionValidity()
    {
        RectTransform rTransform = alignmentMarker.GetComponent<RectTransform>();
        float maskWidth = videoPanelMask.GetComponent<RectTransform>().sizeDelta.x;
        float maskHeight = videoPanelMask.GetComponent<RectTransform>().sizeDelta.y;

        // Reset marker position to previous position if it is out of bounds
        if ((rTransform.anchoredPosition.x > maskWidth / 2) || (rTransform.anchoredPosition.y > maskHeight / 2) || (rTransform.anchoredPosition.x < -maskWidth / 2) || (rTransform.anchoredPosition.y < -maskHeight / 2))
        {
            rTransform.anchoredPosition = previousMarkerPosition;
        }
    }

    /// <summary>
    /// Extracts the frame at the current playback time in seconds and averages the red, green and
    /// blue of every pixel. The mask is tinted with that average, and the Color constructor sets
    /// alpha to 1.
    /// </summary>
    void AdoptVideoTextureColor()
    {
        // Sample video texture for color
        var thumb = videoPanelDisplayUGUI._mediaPlayer.ExtractFrame(null, (videoPanelDisplayUGUI._mediaPlayer.Control.GetCurrentTimeMs() / 1000), false, 1000); // Avoids bug where first frame of video is used instead of current one
        Color[] pixels = thumb.GetPixels();

        float rTotal = 0;
        float gTotal = 0;
        float bTotal = 0;

        for (int i = 0; i < pixels.Length; i++)
        {
            rTotal += pixels[i].r;
            gTotal += pixels[i].g;
            bTotal += pixels[i].b;
        }

        // Dividing each sum by the pixel count gives the mean channel value.
        rTotal /= pixels.Length;
        gTotal /= pixels.Length;
        bTotal /= pixels.Length;
        // The frame texture is destroyed once its pixels have been copied out, so repeated
        // alignments do not keep it.
        Destroy(thumb);

        // Update the mask color
        videoPanelMask.GetComponent<Image>().color = new Color(rTotal, gTotal, bTotal);
    }

    public void SetCursorToDrag()
    {
        // The hotspot (16, 16) puts the click point 16 pixels in from the top-left corner of the
        // cursor image.
        Cursor.SetCursor(dragCursor, new Vector2(16, 16), CursorMode.Auto);
    }

    public void SetCursorToDefault()
    {
        // A null texture brings back the system's default cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

}
