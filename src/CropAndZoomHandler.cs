using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Raises Unity's pointer callbacks as inspector-wired UnityEvents. The crop area moves by adding
/// pointer deltas to its offsets, and any step that breaks CropZoomLimiter's limits is undone.
/// </summary>
public class CropAndZoomHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public CropAndZoomHandler.UnityPointerEvent onBeginDrag;
    public CropAndZoomHandler.UnityPointerEvent onDrag;
    public CropAndZoomHandler.UnityPointerEvent onEndDrag;
    public CropAndZoomHandler.UnityPointerEvent onPointerEnter;
    public CropAndZoomHandler.UnityPointerEvent onPointerExit;

    [SerializeField]
    private GameObject cropAreaBorder;
    [SerializeField]
    private Image zoomMarkCropArea;
    [SerializeField]
    private VideoPanelController videoPanelController;
    [SerializeField]
    private Texture2D[] pointerTextures;
    [SerializeField]
    private GameObject videoPanelMask;

    private GameObject draggingObject;

    /// <summary>
    /// Moving and resizing share this position. It is set at drag start, and each step measures its
    /// delta from it.
    /// </summary>
    private Vector2 previousPointerPosition = new Vector2(0.0f, 0.0f);
    private Vector2 previousOffsetMax = new Vector2(0.0f, 0.0f);
    private Vector2 previousOffsetMin = new Vector2(0.0f, 0.0f);
    
    //Positions the crop area
    public void PositionCropArea(PointerEventData eventData)
    {
        //Gets the position of the crop area
        RectTransform cropArea = cropAreaBorder.GetComponent<RectTransform>();

        //Stores the position so that if the pointer goes outside the screen, the square goes back to its last position
        previousOffsetMax = cropArea.offsetMax;
        // This snapshot is taken before the change so that CropZoomLimiter rolls back only the
        // current step.
        previousOffsetMin = cropArea.offsetMin;

        //Gets the difference between the previous pointer position and the current one
        float offsetVectorX = eventData.position.x - previousPointerPosition.x;
        float offsetVectorY = eventData.position.y - previousPointerPosition.y;

        //Moves the point location using the pointer position offset
        cropArea.offsetMax = new Vector2(cropArea.offsetMax.x + offsetVectorX, cropArea.offsetMax.y + offsetVectorY);
        // Both corners shift by the same delta, so the size does not change. A delta of (10, -4)
        // moves the area 10 right and 4 down.
        cropArea.offsetMin = new Vector2(cropArea.offsetMin.x + offsetVectorX, cropArea.offsetMin.y + offsetVectorY);
        // This is updated even when the limiter rolls the step back. The area then stays put while
        // the next delta is measured from the new pointer position.
        previousPointerPosition = eventData.position;

        //Checks to make sure square has not gone outside the video panel mask
        CropZoomLimiter();
    }

    //Sizes the crop area from any side or corner the user clicks on and drags
    public void SizeCropArea(PointerEventData eventData)
    {
        //Gets the transform of the crop area
        RectTransform cropArea = cropAreaBorder.GetComponent<RectTransform>();

        //Checks to make sure the previous pointer position was not 0 - this prevents a bug where the
        //crop area would resize to avery tall, skinny/short, wide
        if (previousPointerPosition.x != 0.0f && previousPointerPosition.y != 0.0f)
        {
            //Gets the difference between the previous pointer position and the current one
            float offsetVectorX = eventData.position.x - previousPointerPosition.x;
            // This is only reached when neither previous coordinate is exactly 0. Such a step is
            // skipped, but the position is still recorded below.
            float offsetVectorY = eventData.position.y - previousPointerPosition.y;

            //Stores the position so that if the pointer goes outside the screen, the square goes back to its last position
            previousOffsetMax = cropArea.offsetMax;
            previousOffsetMin = cropArea.offsetMin;

            //Switch statement to handle each side and corners different resizing mechanisms
            switch (draggingObject.name)
            {
                // offsetMax holds the top and right edges and offsetMin the bottom and left. These
                // names must match the handle GameObject names exactly. An unknown name changes
                // nothing, but the limiter still runs.
                case "NW Corner":
                    //Sets Y values for North Handle
                    cropArea.offsetMax = new Vector2(cropArea.offsetMax.x, cropArea.offsetMax.y + offsetVectorY);
                    //Sets X values for West Handle
                    cropArea.offsetMin = new Vector2(cropArea.offsetMin.x + offsetVectorX, cropArea.offsetMin.y);
                    break;
                case "SE Corner":
                    //Sets X values for East Handle
                    cropArea.offsetMax = new Vector2(cropArea.offsetMax.x + offsetVectorX, cropArea.offsetMax.y);
                    //Sets Y values for South Handle
                    cropArea.offsetMin = new Vector2(cropArea.offsetMin.x, cropArea.offsetMin.y + offsetVectorY);
                    break;
                // NE moves the top and right edges, both held in offsetMax.
                case "NE Corner":
                    //Sets X values for East Handle
                    cropArea.offsetMax = new Vector2(cropArea.offsetMax.x + offsetVectorX, cropArea.offsetMax.y + offsetVectorY);
                    break;
                // SW moves the bottom and left edges, both held in offsetMin.
                case "SW Corner":
                    //Sets Y values for South Handle
                    cropArea.offsetMin = new Vector2(cropArea.offsetMin.x + offsetVectorX, cropArea.offsetMin.y + offsetVectorY);
                    break;
                case "North Side":
                    //Sets Y values for North Handle
                    cropArea.offsetMax = new Vector2(cropArea.offsetMax.x, cropArea.offsetMax.y + offsetVectorY);
                    break;
                case "South Side":
                    //Sets Y values for South Handle
                    cropArea.offsetMin = new Vector2(cropArea.offsetMin.x, cropArea.offsetMin.y + offsetVectorY);
                    break;
                case "West Side":
                    //Sets X values for West Handle
                    cropArea.offsetMin = new Vector2(cropArea.offsetMin.x + offsetVectorX, cropArea.offsetMin.y);
                    break;
                case "East Side":
                    //Sets X values for East Handle
                    cropArea.offsetMax = new Vector2(cropArea.offsetMax.x + offsetVectorX, cropArea.offsetMax.y);
                    break;
            }
            //Checks to make sure square has not gone outside the video panel mask
            CropZoomLimiter();
        }
        //Sets the previous pointer position to the current one
        previousPointerPosition = eventData.position;
    }

    //Keeps the crop area from being viewed outside the video panel mask
    private void CropZoomLimiter()
    {
        //Gets the transform of the crop area
        RectTransform cropArea = cropAreaBorder.GetComponent<RectTransform>();

        //Gets the size of the crop area by getting the length of the left and right, and top and bottom
        float cropSizeX = videoPanelMask.GetComponent<RectTransform>().sizeDelta.x - (-cropArea.offsetMax.x + cropArea.offsetMin.x);
        // The size is maskSize + offsetMax - offsetMin. With a 400-wide mask, offsetMin.x 50 and
        // offsetMax.x -100, this gives 400 - (100 + 50) = 250.
        float cropSizeY = videoPanelMask.GetComponent<RectTransform>().sizeDelta.y - (-cropArea.offsetMax.y + cropArea.offsetMin.y);

        //Checks to make sure the X and Y values are not less than 35, or that the sides of the square are not on or bigger than the size of the video panel mask
        if (cropSizeX < 35 || cropSizeY < 35 || cropArea.offsetMax.x > 0 || cropArea.offsetMax.y > 0 || cropArea.offsetMin.x < 0 || cropArea.offsetMin.y < 0)
        {
            //Sets the position back to what it was previous if the check finds the square has become too small or has gone outside the video panel mask
            cropArea.offsetMax = previousOffsetMax;
            // The whole step is undone, so a diagonal drag that breaks only one axis is rejected
            // on both.
            cropArea.offsetMin = previousOffsetMin;
        }
    }

    //Changes cursor icon when cursor touches corners or sides
    public void SetPointerType(PointerEventData eventData)
    {
        //Makes sure the pointer is not dragging the crop area
        if (!eventData.dragging)
        {
            //Gets the pointer type based on where it is being hovered - defaults to 5 (base pointer) if 
            //it cannot figure it out
            int pointerType = GetPointerType(eventData);

            //If it is not the base pointer (arrow)
            if (pointerType != 5)
            {
                //Sets the cursor to the sized based on the pointer type
                Cursor.SetCursor(pointerTextures[pointerType], new Vector2(16, 16), CursorMode.Auto);
            }
            else
            {
                //Sets the cursor to the base pointer
                ResetCursor();
            }
        }
    }

    //Turns the cursor icon back to the base pointer
    public void ResetCursor()
    {
        // A null texture restores the system default cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    //Gets the pointer type by checking what the pointer is being hovered over
    private int GetPointerType(PointerEventData eventData)
    {
        //Makes sure the current raycast holds a gameobject
        if (eventData.pointerCurrentRaycast.gameObject)
        {
            //Switch statement to check what the current raycast gameobject is
            switch (eventData.pointerCurrentRaycast.gameObject.name)
            {
                //If its the cross hair, returns the number for the move pointer
                case "Zoom Mark Crop Area":
                    // These values index pointerTextures, so it needs entries 0 to 4. The value 5
                    // means the default cursor and never indexes the array.
                    return 0;
                //If it is one of the corners, returns the number for the diagonal pointers (left to right)
                case "NW Corner":
                case "SE Corner":
                    return 1;
                    //If it is one of the corners, returns the number for the diagonal pointers (right to left)
                case "NE Corner":
                case "SW Corner":
                    return 2;
                    //If it is one of the sides, returns the number for the vertical pointers (up and down)
                case "North Side":
                case "South Side":
                    return 3;
                    //If it is one of the sides, returns the number for the horizontal pointers (left and right)
                case "West Side":
                case "East Side":
                    return 4;
            }
        }
        //If the raycast does not contain a known gameobject, returns the number for the default pointer
        return 5;
    }

    //When drag begins - invokes the event and captures the mouse position and what object the mouse is on
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Listeners run before the position and target below are recorded, so onBeginDrag handlers
        // still see the previous drag's values.
        onBeginDrag.Invoke(eventData);
        previousPointerPosition = eventData.position;
        // The object hit at drag start decides which edge SizeCropArea moves for the whole drag.
        // If no object was hit, SizeCropArea throws when it reads the name.
        draggingObject = eventData.pointerCurrentRaycast.gameObject;
    }

    //When dragging - invokes the drag event
    public void OnDrag(PointerEventData eventData)
    {
        onDrag.Invoke(eventData);
    }

    //When drag stops - invokes the end drag event
    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDrag.Invoke(eventData);
    }

    //When pointer enters - invokes the pointer enter event
    public void OnPointerEnter(PointerEventData eventData)
    {
        onPointerEnter.Invoke(eventData);
    }

    //When pointer leaves - invokes the pointer exit event
    public void OnPointerExit(PointerEventData eventData)
    {
        onPointerExit.Invoke(eventData);
    }

    /// <summary>
    /// Serializable lets the inspector show and wire these events.
    /// </summary>
    [Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData> { }
}

public class UnityObjectEvent : UnityEvent<object> { }
