/*
 * Restricts an EventTrigger's inspector-configured entries to chosen runtime platforms. Awake
 * compares Application.platform against the platforms array once and switches the component off
 * when nothing matches. Every overridden event handler then forwards to the EventTrigger base only
 * while the component is enabled, so on other platforms the entries never run. The enabled flag is
 * the only state shared by the two parts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventListenerPlatformSpecific : EventTrigger
{
    /// <summary>
    /// Inspector-set list of platforms on which the trigger stays active. An empty array matches
    /// nothing, so the component disables itself; duplicate entries are harmless because the loop
    /// stops at the first match.
    /// </summary>
    public RuntimePlatform[] platforms;

    // Disables this component unless the application runs on one of the listed platforms.
    private void Awake()
    {
        // Stays false unless a listed platform equals the current one.
        bool validPlatform = false;
        for (int i = 0; i < platforms.Length; i++)
        {
            if (Application.platform == platforms[i])
            {
                validPlatform = true;
                break;
            }
        }
        if (!validPlatform)
        {
            // The handlers below test this flag, so re-enabling the component from elsewhere would
            // let events through again even on an unlisted platform.
            this.enabled = false;
        }
    }

    //Overridden functions of the EventTrigger class all follow the below pattern

    public override void OnBeginDrag(PointerEventData data)
    {
        // This is the gate shared by every override: base.enabled reads the same flag Awake may
        // have cleared, so a disabled component forwards nothing to its EventTrigger entries.
        if (base.enabled)
        {
            base.OnBeginDrag(data);
        }
    }

    public override void OnCancel(BaseEventData data)
    {
        if (base.enabled)
        {
            base.OnCancel(data);
        }
    }

    public override void OnDeselect(BaseEventData data)
    {
        if (base.enabled)
        {
            base.OnDeselect(data);
        }
    }

    public override void OnDrag(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnDrag(data);
        }
    }

    public override void OnDrop(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnDrop(data);
        }
    }

    public override void OnEndDrag(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnEndDrag(data);
        }
    }

    public override void OnInitializePotentialDrag(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnInitializePotentialDrag(data);
        }
    }

    public override void OnMove(AxisEventData data)
    {
        if (base.enabled)
        {
            base.OnMove(data);
        }
    }

    public override void OnPointerClick(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnPointerClick(data);
        }
    }

    public override void OnPointerDown(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnPointerDown(data);
        }
    }

    public override void OnPointerEnter(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnPointerEnter(data);
        }
    }

    public override void OnPointerExit(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnPointerExit(data);
        }
    }

    public override void OnPointerUp(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnPointerUp(data);
        }
    }

    public override void OnScroll(PointerEventData data)
    {
        if (base.enabled)
        {
            base.OnScroll(data);
        }
    }

    public override void OnSelect(BaseEventData data)
    {
        if (base.enabled)
        {
            base.OnSelect(data);
        }
    }

    public override void OnSubmit(BaseEventData data)
    {
        if (base.enabled)
        {
            base.OnSubmit(data);
        }
    }

    public override void OnUpdateSelected(BaseEventData data)
    {
        if (base.enabled)
        {
            // The same gate; the event system sends OnUpdateSelected every frame to the selected
            // object, so this check runs often while it is selected.
            base.OnUpdateSelected(data);
        }
    }
}
