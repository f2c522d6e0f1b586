using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Re-exposes pointer events as UnityEvents. The options panel opens on right-click on desktop, or
/// after a one-second hold on mobile.
/// </summary>
public class InfoButtonOptionsPanelActivator : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private GameObject videoInfoButtonsPanel;

    [SerializeField]
    private GameObject markInfoButtonsPanel;

    [SerializeField]
    private EventSystem eventSystem;

    [SerializeField]
    private GameObject mirrorMimicFunctionActivator;

    [SerializeField]
    private GameObject optionsPanel;

    public UnityPointerEvent onPointerClick;
    public UnityPointerEvent onPointerDown;
    public UnityPointerEvent onPointerUp;

    [System.Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData> { }

    private void Awake()
    {
        if(PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Runtime)) {
            // The larger drag threshold keeps small finger movement during a hold from starting a
            // drag.
            eventSystem.pixelDragThreshold = 45;
        }
    }

    //if the user right-clicks on one of the info buttons then the options panel will appear
    public void DetectRightClick(PointerEventData data)
    {
        if (!PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Runtime))
        {
            if (data.button == PointerEventData.InputButton.Right)
            {
                //the options panel should only open if the options panel button's line edit is open - only applies to the marker and video panels
                if (videoInfoButtonsPanel.activeSelf == true)
                {
                    // Requires pointerEnter to be non-null and to have at least one child. An
                    // active first child is the gate.
                    if (data.pointerEnter.transform.GetChild(0).gameObject.activeSelf == true)
                    {
                    optionsPanel.SetActive(true);
                    }
                }
                else if (markInfoButtonsPanel.activeSelf == true)
                {
                    optionsPanel.SetActive(true);
                }
            }
        }
    }

    public void DetectPointerDown(PointerEventData data)
    {
        if(PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Runtime)) {
            // A hold of 1 s opens the panel. Pointer up before then cancels it through
            // DetectPointerUp.
            StartCoroutine(DetectLongPress(data));
        }
    }

    public void DetectPointerUp(PointerEventData data)
    {
        if(PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Runtime)) {
            // This cancels every pending long press on this component, not just the latest one.
            StopAllCoroutines();
        }
    }

    private IEnumerator DetectLongPress(PointerEventData data)
    {
        yield return new WaitForSeconds(1);
        //the options panel should only open if the options panel button's line edit is open - only applies to the marker and video panels
        if (videoInfoButtonsPanel.activeSelf == true)
        {
            if (data.pointerEnter.transform.GetChild(0).gameObject.activeSelf == true)
            {
                optionsPanel.SetActive(true);
            }
        }
        else if (markInfoButtonsPanel.activeSelf == true)
        {
            optionsPanel.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        onPointerClick.Invoke(data);
    }

    public void OnPointerDown(PointerEventData data)
    {
        onPointerDown.Invoke(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        onPointerUp.Invoke(data);
    }
}
