using System;
using UnityEngine;
using UnityEngine.UI;

// Adds, edits and applies intellimarks (the nested MarkEvent is declared in Helpers.cs)
public partial class IntellimarkController : MonoBehaviour
{
    // A playback jump larger than this (seconds) in one frame is a seek, not playback crossing marks
    private const float SeekThreshold = 1f;

    [SerializeField] private VideoPanelController videoPanelController;
    [SerializeField] private IntellimarkConfirmDialogue confirmDialogue;
    // The crop area the zoom dialogue shows: its offsets become a crop mark's bounds
    [SerializeField] private RectTransform cropArea;
    [SerializeField] private Toggle playPauseToggle;

    // Raised with the mark's type when a mark is stored (added or edited)
    public MarkEvent onMarkAdded = new MarkEvent();

    // Made with the first video (the debug overlay says "No intellimark yet" until then); it follows the playlist
    [NonSerialized] public Intellimark intellimark;
    // The mark the marks dialog is editing: the dialogue's confirm then updates it instead of adding a mark
    [NonSerialized] public VideoMark markBeingEdited;
    [NonSerialized] public int checks;

    public float LastTime { get; private set; }
    public float VphTime { get; private set; }
    // Where this controller's own seek (a jump or a loop) goes, until playback reports a time near it: the player may first
    // report a stale time, or one just before it, which is no seek back of the user's
    private float ownSeekTarget = float.NaN;

    // The video and time a mark being added is for, and a loop's count until its end is chosen
    private string pendingPath;
    private float pendingStart;
    private int pendingTimes;
    private string currentPath;

    private void Awake()
    {
        // An entry per playlist item, in playlist order
        videoPanelController.onVideoSet.AddListener((filePath, uid, panel) =>
        {
            if (intellimark == null)
            {
                intellimark = new Intellimark();
            }
            intellimark.AddVideo(filePath);
        });
    }

    #region Button Actions

    public void AddSpeedMark()
    {
        if (BeginMark())
        {
            confirmDialogue.BeginSpeedSelection(OnSpeedSelected);
        }
    }

    public void AddZoomMark()
    {
        if (BeginMark())
        {
            confirmDialogue.BeginZoomSelection(OnZoomSelected);
        }
    }

    public void AddJumpMark()
    {
        if (BeginMark())
        {
            confirmDialogue.BeginJumpEndSelection(OnJumpEndSelected);
        }
    }

    public void AddLoopMark()
    {
        if (BeginMark())
        {
            confirmDialogue.BeginLoopCountSelection(OnLoopCountSelected);
        }
    }

    public void AddPauseMark()
    {
        if (BeginMark())
        {
            StoreMark(MarkType.Pause, mark => { });
        }
    }

    // Edits a mark (the marks dialog's edit): reopens its dialogue, whose confirm then runs the edit action
    public void EditMark(VideoMark mark)
    {
        markBeingEdited = mark;
        switch (mark.action)
        {
            case MarkType.Speed:
                confirmDialogue.BeginSpeedSelection(OnSpeedSelected);
                break;
            case MarkType.Zoom:
            case MarkType.Crop:
                confirmDialogue.BeginZoomSelection(OnZoomSelected);
                break;
            case MarkType.Jump:
                confirmDialogue.BeginJumpEndSelection(OnJumpEndSelected);
                break;
            case MarkType.Loop:
                confirmDialogue.BeginLoopCountSelection(OnLoopCountSelected);
                break;
            default:
                // A pause has nothing to edit
                markBeingEdited = null;
                break;
        }
    }

    // The rename of a playlist entry: its marks follow the new path (the music list's entries call it too)
    public void ChangePath(string oldPath, string newPath)
    {
        if (intellimark != null)
        {
            intellimark.ChangePath(oldPath, newPath);
        }
    }

    // Keeps the playlist entries from being selected (e.g. while the end of a jump is chosen)
    public void DisableVideoInfoButtons()
    {
        foreach (VideoInfoButton videoInfoButton in VideoInfoButtonController.videoInfoButtons)
        {
            videoInfoButton.Button.interactable = false;
        }
    }

    #endregion

    #region Dialogue Callbacks

    private void OnSpeedSelected(float speed)
    {
        StoreMark(MarkType.Speed, mark => mark.end = speed);
    }

    // -1 means the crop area: its offsets make a crop mark; another value is a zoom factor
    private void OnZoomSelected(float value)
    {
        if (value == -1f)
        {
            float[] bounds = new float[] { cropArea.offsetMax.y, cropArea.offsetMax.x, cropArea.offsetMin.y, cropArea.offsetMin.x };
            StoreMark(MarkType.Crop, mark => mark.bounds = bounds);
        }
        else
        {
            StoreMark(MarkType.Zoom, mark => mark.end = value);
        }
    }

    // The end of a jump is where playback is when the user confirms
    private void OnJumpEndSelected()
    {
        float end = CurrentTime();
        StoreMark(MarkType.Jump, mark => mark.end = end);
    }

    private void OnLoopCountSelected(int count)
    {
        pendingTimes = count;
        confirmDialogue.BeginJumpEndSelection(OnLoopEndSelected);
    }

    private void OnLoopEndSelected()
    {
        float end = CurrentTime();
        int times = pendingTimes;
        StoreMark(MarkType.Loop, mark =>
        {
            mark.end = Mathf.Max(mark.start, end);
            mark.start = Mathf.Min(mark.start, end);
            mark.times = times;
            mark.firedCount = 0;
        });
    }

    #endregion

    #region Helpers

    // Notes the active video and its current time for a new mark; false when no video is loaded
    private bool BeginMark()
    {
        markBeingEdited = null;
        pendingPath = videoPanelController.GetActivePanelHandler().filePath;
        pendingStart = CurrentTime();
        return !string.IsNullOrEmpty(pendingPath);
    }

    // Updates the mark being edited, or adds a new mark at the pending video and time
    private void StoreMark(MarkType type, Action<VideoMark> setValues)
    {
        VideoMark mark = markBeingEdited;
        markBeingEdited = null;
        if (mark == null)
        {
            mark = new VideoMark { start = pendingStart };
            intellimark.AddMark(pendingPath, mark);
        }
        mark.action = type;
        setValues(mark);
        onMarkAdded.Invoke(type);
    }

    private float CurrentTime()
    {
        return videoPanelController.GetActivePanelHandler().GetCurrentTimeMS() / 1000f;
    }

    private void Seek(float seconds)
    {
        videoPanelController.SeekAll(seconds * 1000f);
        LastTime = seconds;
        ownSeekTarget = seconds;
    }

    #endregion

    #region Applying Marks

    private void Update()
    {
        VideoPanelHandler vph = videoPanelController.GetActivePanelHandler();
        if (string.IsNullOrEmpty(vph.filePath))
        {
            return;
        }
        VphTime = vph.GetCurrentTimeMS() / 1000f;
        VideoMark[] marks = intellimark.GetMarks(vph.filePath);
        bool landingOwnSeek = Mathf.Abs(VphTime - ownSeekTarget) < SeekThreshold;
        if (landingOwnSeek)
        {
            ownSeekTarget = float.NaN;
        }

        if (vph.filePath != currentPath)
        {
            // Another video: its loops loop again, and the last video's speed doesn't carry over
            currentPath = vph.filePath;
            LastTime = VphTime;
            ResetLoops(marks, float.MinValue);
            videoPanelController.ResetPlaybackRate();
        }
        else if (VphTime < LastTime || VphTime - LastTime > SeekThreshold)
        {
            // A seek: the marks between weren't reached by playback; going back before a loop lets it loop again (not
            // the landing of a loop's own seek just before its start)
            if (VphTime < LastTime && !landingOwnSeek)
            {
                ResetLoops(marks, VphTime);
            }
            LastTime = VphTime;
        }

        if (!videoPanelController.CanApplyMarks || marks == null)
        {
            LastTime = VphTime;
            return;
        }

        for (int i = 0; i < marks.Length; i++)
        {
            VideoMark mark = marks[i];
            checks++;
            // A loop acts at its end, the others at their start
            float at = mark.action == MarkType.Loop ? mark.end : mark.start;
            if (!(LastTime <= at && at < VphTime))
            {
                continue;
            }
            switch (mark.action)
            {
                case MarkType.Speed:
                    foreach (VideoPanel panel in videoPanelController.videoPanels)
                    {
                        panel.videoPanelHandler.mediaPlayer.Control.SetPlaybackRate(mark.end);
                    }
                    break;
                case MarkType.Zoom:
                    videoPanelController.SetPanelScale(mark.end);
                    break;
                case MarkType.Crop:
                    videoPanelController.ApplyCropRect(mark.bounds);
                    break;
                case MarkType.Jump:
                    Seek(mark.end);
                    return;
                case MarkType.Loop:
                    if (mark.firedCount < mark.times)
                    {
                        mark.firedCount++;
                        Seek(mark.start);
                        return;
                    }
                    break;
                case MarkType.Pause:
                    // The toggle shows it (its listener pauses when playing), and all screens pause
                    playPauseToggle.isOn = false;
                    videoPanelController.PauseAll();
                    break;
            }
        }
        LastTime = VphTime;
    }

    // Loops starting at or after the given time loop again
    private static void ResetLoops(VideoMark[] marks, float time)
    {
        if (marks == null)
        {
            return;
        }
        foreach (VideoMark mark in marks)
        {
            if (mark.action == MarkType.Loop && time <= mark.start + 0.01f)
            {
                mark.firedCount = 0;
            }
        }
    }

    #endregion
}
