/*
 * Shows one mark as a listing row: Set fills the icon, builds a type-specific description with
 * formatted timestamps, shows the given file name and wires the remove and edit buttons. The
 * remove button ends with a listener that destroys this row's game object. Removing through the
 * button or through TriggerRemove therefore runs the caller's remove action and then deletes the
 * listing. SetFileName changes the shown name later without rebuilding the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

/// <summary>
/// A listing in the Marks Dialog.
/// </summary>
public class IntellimarkInfoButton : MonoBehaviour
{
    #region Variables

    [SerializeField] private Image iconImage;
    /// <summary>
    /// Text that describes every unique value in the intellimark
    /// </summary>
    [SerializeField] private Text information;

    [SerializeField] private Text fileName;

    [SerializeField] private Button removeButton;
    [SerializeField] private Button editButton;

    /// <summary>
    /// The time where the mark happens
    /// </summary>
    public float markTime;

    #endregion

    #region Interface

    /// <summary>
    /// The meaning of end depends on type: it is the speed factor for Speed, the zoom factor for
    /// Zoom, and a time in seconds formatted like markTime for Jump and Loop. Crop and Pause ignore
    /// it, and loopCount is read only for Loop.
    /// </summary>
    public void Set(Sprite icon, float markTime, float end, int loopCount, string markInfo, MarkType type,
        UnityAction removeAction, UnityAction editAction)
    {
        iconImage.sprite = icon;
        this.markTime = markTime;

        switch (type)
        {
            case MarkType.Speed:
                information.text = end + "x speed\nAt: " + TimeStampText(markTime);
                break;
            case MarkType.Zoom:
                information.text = end + "x zoom";
                break;
            case MarkType.Crop:
                information.text = "Crop & Zoom \nAt: " + TimeStampText(markTime);
                break;
            case MarkType.Jump:
                information.text = "Start: " + TimeStampText(markTime) +
                                   "\nEnd: " + TimeStampText(end);
                break;
            case MarkType.Loop:
            {
                if (loopCount == 1)
                {
                    information.lineSpacing = .75f;
                    information.text = "Start: " + TimeStampText(markTime) +
                                       "\nEnd: " + TimeStampText(end) +
                                       "\nLooping: " + loopCount + "x";
                }
                else
                {
                    information.lineSpacing = .75f;
                    information.text = "Start: " + TimeStampText(markTime) +
                                       "\nEnd: " + TimeStampText(end) +
                                       "\nLooping: " + loopCount + "x";
                }
            }
                break;
            case MarkType.Pause:
                information.text = "At: " + TimeStampText(markTime);
                break;
            // Any MarkType without a case here throws, so a new type needs its own text before a
            // row for it can be built.
            default:
                throw new NotImplementedException(type.ToString());
        }

        fileName.text = markInfo;

        //If the remove action is specified, add it to our button
        removeButton.onClick.RemoveAllListeners();
        // Clearing first keeps a repeated Set from stacking remove actions. The destroy listener
        // is added last, so it runs after removeAction.
        if (removeAction != null)
        {
            removeButton.onClick.AddListener(removeAction);
        }

        //If the edit action is specified, add it to our button
        if (editAction != null)
        {
            editButton.onClick.AddListener(editAction);
        }

        //Destroy this game object when the mark gets removed, after the actions get processed
        removeButton.onClick.AddListener(() => Destroy(gameObject));
    }

    #region TimeStamp

    /// <summary>
    /// Formats s seconds as mm:ss.hh below one hour. For example, s = 75.5 gives 75500 ms, Minutes
    /// 1, Seconds 15 and Milliseconds 500, so hundredths is 50 and the text is "01:15.50". From one
    /// hour up, the seconds go to ToClockString instead.
    /// </summary>
    private string TimeStampText(float s)
    {
        System.TimeSpan time = TimeSpan.FromMilliseconds(s * 1000);
        var timeText = "";
        if (time.Hours > 0)
        {
            timeText = TimeFormatExtensions.ToClockString(s, false);
        }
        else
        {
            var trimMS = "";
            // Integer division truncates to hundredths rather than rounding, so 459 ms shows as
            // .45.
            var hundredths = time.Milliseconds / 10;
            trimMS = "." + hundredths.ToString("00");

            var minutes = "";
            if (time.Minutes < 10)
            {
                minutes = "0" + time.Minutes + ":";
            }
            else
            {
                minutes = time.Minutes + ":";
            }

            var seconds = "";
            if (time.Seconds < 10)
            {
                seconds = "0" + time.Seconds;
            }
            else
            {
                seconds = time.Seconds.ToString();
            }

            timeText = minutes + seconds + trimMS;
        }

        return timeText;
    }

    #endregion

    /// <summary>
    /// Remove this mark information button
    /// </summary>
    public void TriggerRemove()
    {
        // Invoking the button's event runs the same listeners as a click, including the destroy,
        // so this row's game object is scheduled for destruction by this call.
        removeButton.onClick.Invoke();
    }

    /// <summary>
    /// Updates the displayed file name
    /// </summary>
    /// <param name="newValue"></param>
    public void SetFileName(string newValue)
    {
        fileName.text = newValue;
    }
    private void EditMark()
    {
        Destroy(gameObject);
    }

    #endregion
}
