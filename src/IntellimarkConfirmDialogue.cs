using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one prompt at a time for editing a mark: jump end, speed, zoom or crop area, loop count,
/// or an alignment step. Every prompt first hides all three dropdowns, so only its own control is
/// visible.
/// </summary>
public class IntellimarkConfirmDialogue : UiConfirmDialogue
{
    #region Variables

    // Modal for configuring speed
    [SerializeField] private Dropdown speedSelectionDropdown;
    [SerializeField] private float[] speedSelectionDropdownValues;

    // Modal for configuring zoom
    [SerializeField] private Dropdown zoomSelectionDropdown;
    [SerializeField] private float[] zoomSelectionDropdownValues;
    [SerializeField] private GameObject cropAreaBorder;

    // Modal for configuring loops
    [SerializeField] private Dropdown loopCountSelectionDropdown;
    [SerializeField] private int[] loopCountSelectionValues;

    // Elements that can be disabled to prevent interaction with the intellimark features
    [SerializeField] private Toggle playPauseToggle;
    [SerializeField] private Button[] playbackButtons;
    [SerializeField] private Slider seekSlider;
    [SerializeField] private VideoPanelController videoPanelController;
    [SerializeField] private EditorUIControl editorUIControl;
    [SerializeField] private IntellimarkController intellimarkController;
    [SerializeField] private VideoAlignmentTool videoAlignmentTool;

    #endregion

    #region Mono Callbacks

    private void Awake()
    {
        base.Awake();

        // The dialogue starts with no selection dropdown showing, and each prompt turns on the one
        // it needs.
        HideSelectionDropdowns();
    }

    #endregion

    #region Button Actions

    /// <summary>
    /// Prompts the user to select the jump end.
    /// </summary>
    public void BeginJumpEndSelection(UnityEngine.Events.UnityAction callback)
    {
        HideSelectionDropdowns();

        ShowCustomDialogueGeneric("Select end of jump.", null, callback, () =>
        {
            // Mark times are in seconds and SeekAll takes milliseconds, so an end of 2.5 seeks to
            // 2500.
            videoPanelController.SeekAll(intellimarkController.markBeingEdited.end * 1000);
            callback();
        });

        // Only the zoom prompt passes true to this call.
        editorUIControl.ShowMarkConfirmDialogue(false);
    }
    private void DisableVideoButtonsForJump()
    {
        intellimarkController.DisableVideoInfoButtons();
    }
    public void RemovePlaybackListeners()
    {
    }

    /// <summary>
    /// Prompts the user to select a speed.
    /// </summary>
    /// <param name="callback">Function to be invoked when confirm button is pressed. The parameter will be the currently
    /// selected speed</param>
    public void BeginSpeedSelection(UnityEngine.Events.UnityAction<float> callback)
    {
        HideSelectionDropdowns();

        speedSelectionDropdown.gameObject.SetActive(true);
        // Play/pause and seeking stay locked until one of the two speed handlers below runs. Both
        // handlers unlock them again.
        playPauseToggle.interactable = false;
        seekSlider.interactable = false;

        ShowCustomDialogueGeneric("Select speed", null, () => HandleSpeedConfirmValues(callback),
            () => HandleSpeedConfirmValuesOnClick(callback));

        editorUIControl.ShowMarkConfirmDialogue(false);
    }
    private void HandleSpeedConfirmValues(UnityEngine.Events.UnityAction<float> callback)
    {
        // Throws if the dropdown holds more options than speedSelectionDropdownValues has entries.
        var val = GetSpeedValue(speedSelectionDropdown.value);
        callback(val);

        playPauseToggle.interactable = true;
        seekSlider.interactable = true;
    }

    private void HandleSpeedConfirmValuesOnClick(UnityEngine.Events.UnityAction<float> callback)
    {
        // Hands back the edited mark's stored end instead of the dropdown choice. A speed mark's
        // end is what the info button shows as its factor.
        var val = intellimarkController.markBeingEdited.end;
        callback(val);

        playPauseToggle.interactable = true;
        seekSlider.interactable = true;
    }

    /// <summary>
    /// Prompts the user to select the area to zoom.
    /// </summary>
    /// <param name="callback">Function to be invoked when confirm button is pressed. The parameter will be -1, meaning
    /// the user selected to zoom to an area</param>
    public void BeginZoomSelection(UnityEngine.Events.UnityAction<float> callback)
    {
        HideSelectionDropdowns();

        playPauseToggle.interactable = false;
        seekSlider.interactable = false;

        ShowCustomDialogueGeneric("Select Area to Zoom", null,
            () => HandleCropConfirm(callback), () => HandleZoomFactorConfirmValuesOnClick(callback));

        editorUIControl.ShowMarkConfirmDialogue(true);
        // The crop border is shown at once, and this prompt uses no zoom dropdown.
        cropAreaBorder.SetActive(true);
        
        // Resets the panel to scale 1 so the area is picked on the unzoomed video.
        videoPanelController.SetPanelScale(1.0f, null);
    }

    /// <summary>
    /// Prompts the user to select a loop count.
    /// </summary>
    /// <param name="callback">Function to be invoked when confirm button is pressed. The parameter will be the number
    /// of times to loop</param>
    public void BeginLoopCountSelection(UnityEngine.Events.UnityAction<int> callback)
    {
        HideSelectionDropdowns();
        
        loopCountSelectionDropdown.gameObject.SetActive(true);
        ShowCustomDialogueGeneric("How many times?", null,
            () => HandleLoopOnConfirmValues(callback), () => HandleLoopOnConfirmValuesOnClick(callback));

        editorUIControl.ShowMarkConfirmDialogue(false);
    }
    private void HandleLoopOnConfirmValues(UnityEngine.Events.UnityAction<int> callback)
    {
        var val = GetLoopCountValue(loopCountSelectionDropdown.value);
        Debug.Log("HandleLoopOnConf val: " + val);
        callback(val);
    }
    
    private void HandleLoopOnConfirmValuesOnClick(UnityEngine.Events.UnityAction<int> callback)
    {
        // Moves every panel to the loop start before returning the mark's existing loop count.
        // Start is in seconds and SeekAll takes milliseconds.
        videoPanelController.SeekAll(intellimarkController.markBeingEdited.start * 1000);
        var val = intellimarkController.markBeingEdited.times;
        Debug.Log("HandleLoopOnConf val: " + val);
        callback(val);
    }
    
    private void HandleZoomFactorConfirmValues(UnityEngine.Events.UnityAction<float> callback)
    {
        var zoomVal = GetZoomValue(zoomSelectionDropdown.value);
        // 100 is the last zoom choice and means "choose an area". The dialogue is reopened in crop
        // mode, and playback stays locked until HandleCropConfirm runs. Any other value is a zoom
        // factor and unlocks playback.
        if (zoomVal == 100f)
        {
            ShowCustomDialogueGeneric("Select Area to Zoom", null,
                () => HandleCropConfirm(callback), null);
            zoomSelectionDropdown.gameObject.SetActive(false);
            cropAreaBorder.SetActive(true);
        }
        else
        {
            callback(zoomVal);

            playPauseToggle.interactable = true;
            seekSlider.interactable = true;
        }
    }

    private void HandleCropConfirm(UnityEngine.Events.UnityAction<float> callback)
    {
        // -1 tells the caller that an area was chosen rather than a zoom factor.
        callback(-1f);

        playPauseToggle.interactable = true;
        seekSlider.interactable = true;
        cropAreaBorder.SetActive(false);
    }

    private void HandleZoomFactorConfirmValuesOnClick(UnityEngine.Events.UnityAction<float> callback)
    {
        // Puts the border back to the edited mark's bounds. offsetMax takes (bounds[1], bounds[0])
        // and offsetMin takes (bounds[3], bounds[2]), so each pair is stored y before x.
        cropAreaBorder.GetComponent<RectTransform>().offsetMax = new Vector2(intellimarkController.markBeingEdited.bounds[1], intellimarkController.markBeingEdited.bounds[0]);
        cropAreaBorder.GetComponent<RectTransform>().offsetMin = new Vector2(intellimarkController.markBeingEdited.bounds[3], intellimarkController.markBeingEdited.bounds[2]);
        callback(-1f);

        playPauseToggle.interactable = true;
        seekSlider.interactable = true;
        cropAreaBorder.SetActive(false);
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Hides the speed, zoom and loop count selection dropdowns from the user.
    /// </summary>
    public void HideSelectionDropdowns()
    {
        // Each dropdown is checked first, so the method also works when one is not assigned.
        if (speedSelectionDropdown)
        {
            speedSelectionDropdown.gameObject.SetActive(false);
        }
        if (zoomSelectionDropdown)
        {
            zoomSelectionDropdown.gameObject.SetActive(false);
        }
        if (loopCountSelectionDropdown)
        {
            loopCountSelectionDropdown.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gets the speed value located at the given index in the speed selection dropdown.
    /// </summary>
    /// <param name="index">Index of speed value whos value to be retrieved</param>
    /// <returns>The speed value at the given index in the speed selection dropdown.</returns>
    public float GetSpeedValue(int index)
    {
        // An out-of-range index throws rather than falling back to a default speed.
        if (index < 0 || index >= speedSelectionDropdownValues.Length) 
            throw new IndexOutOfRangeException("index: " + index);
        
        return speedSelectionDropdownValues[index];
    }

    /// <summary>
    /// Gets the zoom factor value located at the given index in the zoom selection dropdown.
    /// </summary>
    /// <param name="index">Index of zoom value whos value to be retrieved</param>
    /// <returns>The zoom value at the given index in the zoom selection dropdown.</returns>
    public float GetZoomValue(int index)
    {
        float val = 0;
        // This table is fixed in code, so the dropdown's options must be listed in this order.
        // Index 10 yields 100, the value HandleZoomFactorConfirmValues treats as the crop choice.
        switch (index)
        {
            case 0:
                val = 1f;
                break;
            case 1:
                val = 1.25f;
                break;
            case 2:
                val = 1.5f;
                break;
            case 3:
                val = 1.75f;
                break;
            case 4:
                val = 2f;
                break;
            case 5:
                val = 2.5f;
                break;
            case 6:
                val = 3f;
                break;
            case 7:
                val = 4f;
                break;
            case 8:
                val = 6f;
                break;
            case 9:
                val = 8f;
                break;
            case 10:
                val = 100f;
                break;
            default:
                throw new IndexOutOfRangeException("index: " + index);
        }

        return val;
    }

    /// <summary>
    /// Gets the loop value located at the given index in the loop count dropdown.
    /// </summary>
    /// <param name="index">Index of loop count value whos value to be retrieved</param>
    /// <returns>The loop count value at the given index in the loop count dropdown.</returns>
    public int GetLoopCountValue(int index)
    {
        if (index < 0 || index >= loopCountSelectionValues.Length) 
            throw new IndexOutOfRangeException("index: " + index);
        
        return loopCountSelectionValues[index];
    }

    /// <summary>
    /// Prompt the user with a dialog for an alignment step. 
    /// </summary>
    public void ShowAlignmentConfirm(string message)
    {
        HideSelectionDropdowns();

        ShowCustomDialogueGeneric(message, null, () => OnAlignmentConfirm(), null);

        editorUIControl.ShowMarkConfirmDialogue(false);
    }

    private void OnAlignmentConfirm()
    {
        // Clearing this flag is the only effect of confirming an alignment step.
        videoAlignmentTool.waitingForApply = false;
    }

    #endregion
}
