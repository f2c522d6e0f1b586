using System;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Handles drags of both video panels and info buttons. The fields below hold one drag at a time,
/// so a second drag before a drop would overwrite them.
/// </summary>
public class DragAndDropHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public DragAndDropHandler.UnityPointerEvent onBeginDrag;
    public DragAndDropHandler.UnityPointerEvent onDrag;
    public DragAndDropHandler.UnityPointerEvent onEndDrag;

    [SerializeField]
    private VideoPanelController videoPanelController;
    [SerializeField]
    private SetUpWizardHandler setUpWizardHandler;

    [SerializeField]
    private Button rightPanelToggle;
    [SerializeField]
    private Button leftPanelToggle;
    [SerializeField]
    private Button clickToShowPlaybackControls;
    [SerializeField]
    private Button playbackControls;
    [SerializeField]
    private GameObject hoverToShowPlaybackControls;
    [SerializeField]
    private Canvas mainCanvas;

    private GameObject clickedObject;
    private GameObject dropObject;

    private Transform previousParent;

    /// <summary>
    /// This gates move and drop, so drags refused at pick-up (a single screen, or the Overlay
    /// layout) are ignored.
    /// </summary>
    private bool pickedUp;
    private bool rightPanelClosed;
    private bool leftPanelClosed;
    
    /// <summary>
    /// This is set only for info buttons. It both restores their order and selects their video
    /// file.
    /// </summary>
    private int previousSiblingIndex;

    //Stores values for the moved object in the array
    private float[] previousPositionData = new float[11];

    //Triggers while the user clicks on a video panel & disables video controls (unless its the first video panel)
    public void PickUpPanel(PointerEventData eventData)
    {
        
        //Makes sure the video panel is not the only video panel and the layout does not equal overlay
        if (videoPanelController.ScreenCount != 1 && setUpWizardHandler.setUpInformation[4] != "Overlay")
        {
            //Sets the clicked object equal to the object that began being dragged
            clickedObject = eventData.pointerEnter;
            //Disables raycast blocking for the pagination buttons, the playback controls, the hidden playback controls, and the open left and right panel buttons
            SetRaycastBlocking(false);

            //Gets the Video Panel Rect Transfrom 
            RectTransform clickedObjectRectTransform = clickedObject.GetComponent<RectTransform>();

            //Stores Start Data For Reseting Back
            StoreData();

            //Sets the pivot, maximum anchor, minimum anchor, and size of the video panel dragged
            clickedObjectRectTransform.anchorMax = new Vector2(0, 0);
            // StoreData has already run, so these writes can be undone. With anchors at (0,0),
            // anchoredPosition counts from the parent's bottom-left, and pivot 0.5 centres the
            // panel on it.
            clickedObjectRectTransform.anchorMin = new Vector2(0, 0);
            clickedObjectRectTransform.pivot = new Vector2(0.5f, 0.5f);
            // Once the anchors collapse, sizeDelta is the panel's real size, so it keeps its
            // container's sizeDelta while floating.
            clickedObjectRectTransform.sizeDelta = clickedObject.transform.parent.GetComponent<RectTransform>().sizeDelta;

            //Turns the alpha of the video panel dragged down to half and moves it to the top layer of the canvas so it's not cut off
            clickedObject.GetComponent<GraphicAlphaSetter>().SetAlpha(0.5f);

            //Gets the parent and then removes the panel from the grid layout group
            previousParent = clickedObject.transform.parent;
            // The panel is reparented to the canvas so it is no longer placed by its container and
            // draws above other UI.
            clickedObject.transform.SetParent(mainCanvas.transform);

            //Sets the draggable panel as the last sibling - top layer
            clickedObject.transform.SetAsLastSibling();
            
            pickedUp = true;
        }
    }

    //Triggers while the user drags a video panel & moves the dragged object
    public void MoveDraggedPanel(PointerEventData eventData)
    {
        if (pickedUp)
        {
            //Gets the mouse position from the eventData
            Vector3 mousePositionToMove = eventData.position;

            //Sets the panel to the mouse position
            clickedObject.GetComponent<RectTransform>().anchoredPosition3D = mousePositionToMove;
        }
    }

    //Triggers when the user drops the video panel & places it back into the grid layout group
    //If it detects a panel its dropped on, it will swap positions with it
    //If it doesn't detect a panel its dropped on, it will put it back to where it was
    public void DropPanel(PointerEventData eventData)
    {
        if (pickedUp)
        {
            //Gets the hover object from the eventData
            dropObject = eventData.pointerEnter;

            //Checks if the panel was dropped on its own previous container, or where no UI element is under the pointer
            if (dropObject == null || dropObject == previousParent.gameObject)
            {
                //Resets the panel back to the layout
                clickedObject.transform.SetParent(previousParent);
                //Resets Movment
                ResetToStartData();
            }
            else
            {
                //Puts the drop object in the spot of the dragged object
                Transform clickedObjectContainer = dropObject.transform.parent;
                // The drop target's container was captured first because this call changes
                // dropObject.transform.parent. The two objects swap containers.
                dropObject.transform.SetParent(previousParent);
                // Zero offsets put the target's edges exactly on its anchors within its new
                // container.
                dropObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                dropObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                //Moves the dragged object to the drop objects spot
                clickedObject.transform.SetParent(clickedObjectContainer);
                //Resets Movment
                ResetToStartData();
            }

            //Enables raycast blocking for the pagination buttons, the playback controls, the hidden playback controls, and the open left and right panel buttons

            SetRaycastBlocking(true);
            //Turns the alpha back to 100%
            clickedObject.GetComponent<GraphicAlphaSetter>().SetAlpha(1f);
            pickedUp = false;
        }
    }

    //Triggers while the user clicks on a video info button & picks it up for dragging
    public void PickUpInfoButton(PointerEventData eventData)
    {
        //Makes sure the video panel is not the only video panel and the layout does not equal overlay
        if (videoPanelController.ScreenCount != 1 && setUpWizardHandler.setUpInformation[4] != "Overlay")
        {
            //Sets the clicked object equal to the object that began being dragged
            clickedObject = eventData.pointerEnter;

            //Disables raycast blocking for the pagination buttons, the playback controls, the hidden playback controls, and the open left and right panel buttons
            SetRaycastBlocking(false);

            //Gets the Video Info Button Rect Transfrom 
            RectTransform clickedObjectRectTransform = clickedObject.GetComponent<RectTransform>();

            //Stores Start Data For Reseting Back
            StoreData();

            //Sets the pivot, maximum anchor, minimum anchor, and size of the button dragged
            clickedObjectRectTransform.anchorMax = new Vector2(0, 0);
            clickedObjectRectTransform.anchorMin = new Vector2(0, 0);
            clickedObjectRectTransform.pivot = new Vector2(0.5f, 0.5f);
            // This size matches the one forced again after the drop.
            clickedObjectRectTransform.sizeDelta = new Vector2(230, 75);
            
            //Turns the alpha of the button dragged down to half and moves it to the top layer of the canvas so it's not cut off
            Color spriteAlpha = clickedObject.GetComponent<Image>().color;
            spriteAlpha.a = 0.5f;
            clickedObject.GetComponent<Image>().color = spriteAlpha;

            //Gets the parent and then removes the button from its layout group
            previousParent = clickedObject.transform.parent;
            // The index is read before reparenting, since leaving the layout changes it.
            previousSiblingIndex = clickedObject.transform.GetSiblingIndex();
            clickedObject.transform.SetParent(mainCanvas.transform);

            //Sets the draggable button as the last sibling - top layer
            clickedObject.transform.SetAsLastSibling();

            pickedUp = true;
        }
    }

    //Triggers while the user drags a video info button & moves the dragged object
    public void MoveInfoButton(PointerEventData eventData)
    {
        if (pickedUp)
        {
            //Gets the mouse position from the eventData
            Vector3 mousePositionToMove = eventData.position;

            //Sets the panel to the mouse position
            clickedObject.GetComponent<RectTransform>().anchoredPosition3D = mousePositionToMove;
        }
    }

    //Triggers when the user drops a video info button & plays its video on the display it was dropped on
    public void DropInfoButton(PointerEventData eventData)
    {
        if (pickedUp)
        {
            //Gets the hover object from the eventData
            dropObject = eventData.pointerEnter;
            // Sibling index 1 maps to entry 0. A button at sibling 0 gives index -1, which throws.
            string filePath = VideoInfoButtonController.videoInfoButtons[previousSiblingIndex - 1].FilePath;

            // A drop on nothing, or on an object without a DisplayUGUI, passes null as the
            // display.
            videoPanelController.SetVideoOnDisplay(filePath, dropObject != null ? dropObject.GetComponent<DisplayUGUI>() : null);

            //Puts the dragged object back in its layout group
            clickedObject.transform.SetParent(previousParent);
            // The order is restored before the reset so the button returns to its original slot.
            clickedObject.transform.SetSiblingIndex(previousSiblingIndex);

            //Resets Movment
            ResetToStartData();

            //Enables raycast blocking for the pagination buttons, the playback controls, the hidden playback controls, and the open left and right panel buttons
            SetRaycastBlocking(true);
            //Turns the alpha back to 100%
            Color spriteAlpha = clickedObject.GetComponent<Image>().color;
            spriteAlpha.a = 1f;
            clickedObject.GetComponent<Image>().color = spriteAlpha;

            // This is set after ResetToStartData because the zeroed offsets there change
            // sizeDelta.
            clickedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(230, 75);
            
            pickedUp = false;
        }
    }

    //Stores the Orgianl location of Video Panel
    private void StoreData()
    {
        //Stores the transforms data for quick bounce back
        RectTransform clickedObjectRectTransform = clickedObject.GetComponent<RectTransform>();

        //[0] = Position X AnchoredPosition3D
        previousPositionData[0] = clickedObjectRectTransform.anchoredPosition3D.x;
        //[1] = Position Y AnchoredPosition3D
        previousPositionData[1] = clickedObjectRectTransform.anchoredPosition3D.y;
        //[2] = Position Z AnchoredPosition3D
        previousPositionData[2] = clickedObjectRectTransform.anchoredPosition3D.z;

        //[3] = Anchor Max X
        previousPositionData[3] = clickedObjectRectTransform.anchorMax.x;
        //[4] = Anchor Max Y
        previousPositionData[4] = clickedObjectRectTransform.anchorMax.y;

        //[5] = Anchor Min X
        previousPositionData[5] = clickedObjectRectTransform.anchorMin.x;
        //[6] = Anchor Min Y
        previousPositionData[6] = clickedObjectRectTransform.anchorMin.y;

        //[7] = Pivote X
        previousPositionData[7] = clickedObjectRectTransform.pivot.x;
        //[8] = Pivote Y
        previousPositionData[8] = clickedObjectRectTransform.pivot.y;

        //[9] = SizeDelta X
        previousPositionData[9] = clickedObjectRectTransform.sizeDelta.x;
        //[10] = SizeDelta Y
        previousPositionData[10] = clickedObjectRectTransform.sizeDelta.y;
    }

    //Resets the Position of Video Panel
    private void ResetToStartData()
    {
        RectTransform clickedObjectRectTransform = clickedObject.GetComponent<RectTransform>();

        //Sets the transform back to its original position & size if they moved it to a invalid moving spot
        clickedObjectRectTransform.anchoredPosition3D = new Vector3(previousPositionData[0], previousPositionData[1], previousPositionData[2]);
        // These indices must match the layout written in StoreData.
        clickedObjectRectTransform.anchorMax = new Vector2(previousPositionData[3], previousPositionData[4]);
        clickedObjectRectTransform.anchorMin = new Vector2(previousPositionData[5], previousPositionData[6]);
        clickedObjectRectTransform.pivot = new Vector2(previousPositionData[7], previousPositionData[8]);
        clickedObjectRectTransform.sizeDelta = new Vector2(previousPositionData[9], previousPositionData[10]);

        //Removes any offset to ensure it is sized correctly
        clickedObjectRectTransform.offsetMax = new Vector2(0, 0);
        // This runs after the restore, so it overrides the restored anchoredPosition and
        // sizeDelta, leaving the edges on the anchors.
        clickedObjectRectTransform.offsetMin = new Vector2(0, 0);
    }

    //Disables raycast blocking for the pagination buttons, the playback controls, the hidden playback controls, and the open left and right panel buttons
    private void SetRaycastBlocking(bool blocksRaycasts)
    {
        // Turning this off on the dragged object lets pointerEnter at the drop report what lies
        // beneath it rather than the object itself. clickedObject must already be set.
        clickedObject.GetComponent<CanvasGroup>().blocksRaycasts = blocksRaycasts;
        clickToShowPlaybackControls.GetComponent<CanvasGroup>().blocksRaycasts = blocksRaycasts;
        playbackControls.GetComponent<CanvasGroup>().blocksRaycasts = blocksRaycasts;
        hoverToShowPlaybackControls.GetComponent<CanvasGroup>().blocksRaycasts = blocksRaycasts;
        rightPanelToggle.GetComponent<CanvasGroup>().blocksRaycasts = blocksRaycasts;
        leftPanelToggle.GetComponent<CanvasGroup>().blocksRaycasts = blocksRaycasts;

        //Turns off the show playback controls if they are on
        if (!blocksRaycasts)
        {
            // The button's listeners run only when blocking is being turned off, at pick-up.
            playbackControls.GetComponent<Button>().onClick.Invoke();
        }

        //Once drag ends, enables the hover methods
        hoverToShowPlaybackControls.GetComponent<PlaybackHoverController>().enabled = blocksRaycasts;
    }
    
    //When drag begins - invokes the event and closes any open side panels
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The pick-up handlers run first. The panels are then closed under the same conditions
        // that pick-up checks.
        onBeginDrag.Invoke(eventData);

        //If the right panel is open, closes it for the user
        if (!rightPanelToggle.GetComponent<ToggleHandler>().isOn && videoPanelController.ScreenCount != 1 && setUpWizardHandler.setUpInformation[4] != "Overlay")
        {
            rightPanelToggle.GetComponent<Button>().onClick.Invoke();
            // The flag records that this drag closed the panel, so OnEndDrag reopens only panels
            // it closed.
            rightPanelClosed = true;
        }

        //If the left panel is open, closes it for the user
        if (!leftPanelToggle.GetComponent<ToggleHandler>().isOn && videoPanelController.ScreenCount != 1 && setUpWizardHandler.setUpInformation[4] != "Overlay")
        {
            leftPanelToggle.GetComponent<Button>().onClick.Invoke();
            leftPanelClosed = true;
        }
    }

    //When dragging - invokes the drag event
    public void OnDrag(PointerEventData eventData)
    {
        onDrag.Invoke(eventData);
    }

    //When drag stops - invokes the event and reopens the side panels closed by the drag
    public void OnEndDrag(PointerEventData eventData)
    {
        // Drop handlers run before the side panels reopen.
        onEndDrag.Invoke(eventData);

        //If the right panel was closed by drag, reopens it
        if (rightPanelClosed)
        {
            rightPanelToggle.GetComponent<Button>().onClick.Invoke();
            rightPanelClosed = false;
        }

        //If the left panel was closed by drag, reopens it
        if (leftPanelClosed)
        {
            leftPanelToggle.GetComponent<Button>().onClick.Invoke();
            leftPanelClosed = false;
        }
    }

    [Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData> { }
}
