/*
 * Runs a set of AVPro video screens from an in-memory playlist and keeps the playback UI in step
 * with them. SetVideo records each new source as a file name and unique id pair, and tells the
 * playlist UI and listeners about it. After a few frames, LoadAndPlayVideo puts the source on the
 * first active, empty display, or on screen 0 once it has been cleared. Media player events from
 * screen 0 reach OnVideoEvent1, which sizes the seek slider and sets VideoReady. Play, pause, seek
 * and rate commands go to every panel, while Update drives the slider and time counter from
 * maxLengthVideoPanelHandler. playlistPosition indexes the current item, so every method that
 * removes or reorders items adjusts it.
 */
using System.Collections;
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VideoPanelController : MonoBehaviour
{
    /// <summary>
    /// All screens this controller drives; Awake reads panel 0 and wires its player events, so the
    /// array must hold at least one entry.
    /// </summary>
    [SerializeField]
    public VideoPanel[] videoPanels;

    [SerializeField]
    private Button[] intellimarkButtons;

    [SerializeField]
    private VideoInfoButtonController videoInfoButtonController;

    [SerializeField]
    private PlaylistController playlistController;

    [System.Serializable]
    public class OnVideoSetEvent : UnityEvent<string, int, VideoPanel> {}
    [SerializeField]
    private UnityEvent onFirstVideoSelected = new UnityEvent();

    [SerializeField]
    private UnityEvent onSecondVideoSelected = new UnityEvent();
    
    /// <summary>
    /// Raised by SetVideo with the new path, its unique id and panel 0, whichever panel ends up
    /// showing the source.
    /// </summary>
    public OnVideoSetEvent onVideoSet;
    /// <summary>
    /// Raised from LoadAndPlayVideo with the panel that actually received the source, once per
    /// load.
    /// </summary>
    public OnVideoSetEvent onVideoSentToPanel;

    [SerializeField]
    private Slider seekSlider = null;

    public Slider SeekSlider { get { return seekSlider; } }

    [SerializeField]
    private Text videoTimeCounter = null;

    public Text VideoTimeCounter { get { return videoTimeCounter; } }

    /// <summary>
    /// Duration in milliseconds shown on the right of the time counter; RefreshPlaybackUi copies it
    /// from the seek slider's maxValue.
    /// </summary>
    public float maxCounterTime;

    [SerializeField]
    private bool debugOn = false;   

    [SerializeField]
    private UnityEvent onNoVideosLoaded;

    /// <summary>
    /// Number of active displays counted at the last LoadAndPlayVideo; RemoveVideo picks its
    /// removal strategy on whether this is 1.
    /// </summary>
    private int _screenCount;

    public int ScreenCount { get { return _screenCount; } }

    [SerializeField]
    private Toggle playPauseToggle = null;

    [SerializeField]
    private Image loadingIcon = null;

    [SerializeField]
    private Image scrubTimeDisplay;

    [SerializeField]
    private Text scrubTimeDisplayText;

    [SerializeField]
    private Canvas mainCanvas;

    [SerializeField]
    private GameObject videoPanel1;

    [SerializeField]
    private Button nextVideoButton;

    [SerializeField]
    private Button previousVideoButton;

    [SerializeField]
    private Button addVideoApplyButton;

    [SerializeField]
    private AddressInputContainer[] addressContainers;

    [SerializeField]
    private URLPlaylistEntryHandler urlPlaylistEntryHandler;

    [SerializeField]
    private EditorUIControl editorUIControl;
    
    [SerializeField]
    private IntellimarkController intellimarkController;

    /// <summary>
    /// Index into playlist of the item treated as current; removal and move methods shift it so it
    /// keeps pointing at the same item.
    /// </summary>
    public int playlistPosition = 0;
    /// <summary>
    /// Next id to hand out; SetVideo uses it and then increments it, so adding the same file twice
    /// still gives two distinguishable entries.
    /// </summary>
    public int playlistUniqueId;
    private int panelIndex;
    private float currentTime = 0;
    public bool VideoReady = false;

    [SerializeField]
    private RawImage audioFileImage;

    [SerializeField]
    private GameObject uiConfirmDialoguePanel;

    /// <summary>
    /// Texture panel 0 shows at startup; a display whose default texture equals this (or is null)
    /// counts as free for a new source.
    /// </summary>
    private Texture videoPanelDefaultTexture;
    private Vector2 videoMaskDefaultSize;
    public int currentPUI;
    private bool doOnce = false;
    /// <summary>
    /// Handler whose clock drives the seek slider, the time counter and relative seeks through
    /// GetActivePanelHandler.
    /// </summary>
    public VideoPanelHandler maxLengthVideoPanelHandler;
    private List<PlayListItem> playlist = new List<PlayListItem>();
    /// <summary>
    /// Pairs a path with its unique id, so that SelectPlaylistItem and RemoveVideo can tell
    /// duplicate paths apart.
    /// </summary>
    [System.Serializable]
    private struct PlayListItem
    {
        public PlayListItem(string fileName, int uid)
        {
            this.fileName = fileName;
            this.uid = uid;
        }

        public string fileName { get; private set; }

        public int uid { get; private set; }
    }

    /// <summary>
    /// Webcam textures created for "Webcam Stream:" sources, kept unique by name and matched to
    /// panels by name.
    /// </summary>
    private List<WebCamTexture> webcamTextures = new List<WebCamTexture>();
    private RectTransform timeCounterContainer;

    /// <summary>
    /// Intended play state of all panels; Update and the first-frame handlers resume playback from
    /// it. wasPlaying holds a copy made by SavePlayState.
    /// </summary>
    private bool isPlaying = false;
    private bool wasPlaying = false;
    private bool isFastForwarding = false;
    private bool isRewinding = false;

    public bool IsPlaying { get { return isPlaying; } }

    /// <summary>
    /// True only when a video has reported its first frame and playback is requested.
    /// </summary>
    public bool CanApplyMarks { get { return VideoReady && IsPlaying; } }

    /// <summary>
    /// Listeners are cleared on every panel before panel 0 gets OnVideoEvent1, so a reloaded scene
    /// does not stack handlers. The default texture captured here is the baseline that the
    /// emptiness checks compare against.
    /// </summary>
    private void Awake()
    {
        _screenCount = 1;
        ClearVideoPlayerListeners();
        AddPlayerListener();
        videoPanelDefaultTexture = videoPanels[0].displayUGui._defaultTexture;
        if (videoPanels[0].maskRect) { videoMaskDefaultSize = videoPanels[0].maskRect.sizeDelta; }
        
    }
    /// <summary>
    /// When the first address field is shown, its text replaces the videoAddress argument and is
    /// loaded directly. Otherwise the URL entry handler takes over.
    /// </summary>
    public void ApplyVideo(string videoAddress)
    {
        if (addressContainers[0].gameObject.activeSelf)
        {
            videoAddress = addressContainers[0].input.text;
            SetVideo(videoAddress);
            editorUIControl.ResetAllMenuStates();
        }
        else
        {
            urlPlaylistEntryHandler.AddVideoFromURL(null);
        }

    }

    /// <summary>
    /// playlistPosition is set to the count before the add, so the new entry becomes current.
    /// Example: with 3 items it becomes 3, the index the new item gets.
    /// </summary>
    public void SetVideo(string filePath = null)
    {
        onFirstVideoSelected.Invoke();
        playlistPosition = playlist.Count;
        // A new source goes to the first empty screen; screen 1 is replaced only when none is left
        if (System.Array.Exists(videoPanels, IsEmptyScreen)) { StartCoroutine(LoadAndPlayVideoCoroutine(filePath, playlistUniqueId)); }
        else { ClearAndLoadVideo(filePath, playlistUniqueId); }
        // The uid used below is the value before the increment at the end, so the playlist, UI and
        // event all see the same id.
        videoInfoButtonController.ShowMirrorMimicVideo(filePath);
        playlist.Add(new PlayListItem( filePath, playlistUniqueId));
        currentPUI = playlistUniqueId;
        playlistController.AddVideoPlaylistEntry(filePath, playlist.Count - 1);
        onVideoSet.Invoke(filePath, playlistUniqueId, videoPanels[0]);
        playlistUniqueId++;
    }

    /// <summary>
    /// Returns null when panelIndex is outside the panel array. Otherwise it returns
    /// maxLengthVideoPanelHandler, not the panel at panelIndex.
    /// </summary>
    public VideoPanelHandler GetActivePanelHandler()
    {
        if (panelIndex < 0 || panelIndex >= videoPanels.Length)
        {
            return null;
        }

        return maxLengthVideoPanelHandler;
    }

    /// <summary>
    /// Stretches videoPanel1 to fill its parent with zero offsets and a centred pivot, which undoes
    /// ApplyCropRect's layout. It then applies a uniform scale to each panel's transparency object.
    /// </summary>
    public void SetPanelScale(float scale, string backgroundPath = null)
    {
        RectTransform rt = videoPanel1.GetComponent<RectTransform>();
        rt.anchorMin = new Vector2(0, 0);
        rt.anchorMax = new Vector2(1, 1);
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
        rt.pivot = new Vector2(.5f, .5f);
        for (int i = 0; i < videoPanels.Length; i++)
        {
            videoPanels[i].videoScreenTransparency.transform.localScale = new Vector3(scale, scale, 1);
        }
    }

    /// <summary>
    /// bounds is read as four edge offsets: indices 0 and 2 act on height, 1 and 3 on width. All
    /// zeros resets the layout instead of cropping.
    /// </summary>
    public void ApplyCropRect(float[] bounds)
    {
        if (bounds[0] == 0 && bounds[1] == 0 && bounds[2] == 0 && bounds[3] == 0)
        {
            SetPanelScale(1, null);
            return;
        }
        videoPanel1.transform.localScale = Vector3.one;
        RectTransform rt = videoPanel1.GetComponent<RectTransform>();
        RectTransform parentRt = videoPanel1.transform.parent.GetComponent<RectTransform>();

        rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.anchorMin = new Vector2(0.5f, 0.5f);
        rt.pivot = new Vector2(0.5f, 0.5f);
        // Visible size is the parent size minus each axis's span. Example: parent 1920x1080 with
        // bounds {-100,-200,100,200} gives 1520x880, and anchoredPos becomes (960,540).
        Vector2 scaledSizeDelta = new Vector2(parentRt.sizeDelta.x - (-bounds[1] + bounds[3]), parentRt.sizeDelta.y - (-bounds[0] + bounds[2]));
        Vector2 anchoredPos = new Vector2(bounds[3] + (scaledSizeDelta.x / 2), bounds[2] + (scaledSizeDelta.y / 2));
        rt.sizeDelta = parentRt.sizeDelta;

        // The crop is scaled up to fill the parent along the axis that limits it. For 1520x880
        // (aspect 1.73) inside 1920x1080 (1.78), height limits it, so fitScale = 1080/880 ≈ 1.23.
        // The scale was reset to one above, so the factor starts from 1.
        float scaledAspect = scaledSizeDelta.x / scaledSizeDelta.y;
        float parentAspect = parentRt.sizeDelta.x / parentRt.sizeDelta.y;
        float fitScale;
        if (scaledAspect > parentAspect)
        {
            fitScale = rt.transform.localScale.x * (parentRt.sizeDelta.x / scaledSizeDelta.x);

        }
        else
        {
            fitScale = rt.transform.localScale.y * (parentRt.sizeDelta.y / scaledSizeDelta.y);
        }
        rt.transform.localScale = new Vector3(fitScale, fitScale, 1);

        // Shifts the panel so the crop centre lands on the parent centre, scaled by fitScale. The
        // symmetric example above gives anchoredPos at the parent centre, so the offset is zero.
        rt.anchoredPosition3D = new Vector3(-(anchoredPos.x - (parentRt.sizeDelta.x / 2)) * fitScale, -(anchoredPos.y - (parentRt.sizeDelta.y / 2)) * fitScale, 0);
    }

    public void PlayVideo(string filePath, int uid)
    {
        SelectPlaylistItem(filePath, uid);
    }

    /// <summary>
    /// Screen 0 is reset to its default texture, and any webcam feed shown on it is detached first.
    /// Unity's Object.ToString yields "name (Type)", which is what the name comparison rebuilds.
    /// </summary>
    private void ClearAndLoadVideo(string filePath, int uid)
    {
        videoPanels[0].videoPanelHandler.ApplyDefaultTex();
        for (int i = 0; i < webcamTextures.Count; i++)
        {
            if (videoPanels[0].displayUGui._defaultTexture != videoPanelDefaultTexture && webcamTextures[i] != null && webcamTextures[i].name + " (UnityEngine.WebCamTexture)" == videoPanels[0].displayUGui._defaultTexture.ToString())
            {
                WebCamDisplay.Clear(videoPanels[0], webcamTextures[i]);
            }
        }
        videoPanels[0].videoScreenTransparency.gameObject.SetActive(true);
        StartCoroutine(LoadAndPlayVideoCoroutine(filePath, uid));
    }
    /// <summary>
    /// Six end-of-frame waits happen in total before the load. The value LoadAndPlayVideo returns
    /// is dropped here.
    /// </summary>
    private IEnumerator LoadAndPlayVideoCoroutine(string fileName, int uid)
    {
        int autoUpdateCounter = 5;
        int i = 0;
        while (i < autoUpdateCounter)
        { //updates to display the webcam/images faster. UpdateOnPlay doesn't work past 1 video due to VideoPanel's transparency setting.
            yield return new WaitForEndOfFrame();
            i++;
        }
        yield return new WaitForEndOfFrame(); //wait a final frame
        LoadAndPlayVideo(fileName, uid);
        yield break;
    }

    /// <summary>
    /// A path match alone is not enough: the uid must match too. The first such entry becomes
    /// current and is reloaded, and with no match nothing changes.
    /// </summary>
    public void SelectPlaylistItem(string fileName, int uid)
    {
        for (int i = 0; i < playlist.Count; i++)
        {
            if (playlist[i].fileName == fileName)
            {
                if (playlist[i].uid == uid)
                {
                    playlistPosition = i;
                    ClearAndLoadVideo(fileName, uid);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Scans every panel, counts the active ones into _screenCount, and gives the source to the
    /// first active panel with no file path and a default or null texture. isVideoReady stops later
    /// panels from taking it too. Returns the chosen index, or 0 if none took it.
    /// </summary>
    private int LoadAndPlayVideo(string filePath, int uid)
    {
        int screenCount = 0;
        int panelRef = 0;
        string nameCheck = "0";
        // "Webcam Stream:" is 14 characters, so shorter paths keep the placeholder "0" and are
        // treated as files.
        if (filePath.Length >= 14) { nameCheck = filePath.Substring(0, 14); }
        
        bool isWebCam = false;
        if (nameCheck == "Webcam Stream:") { isWebCam = true; }
        if (isWebCam) { AddWebcamTexture(filePath.Substring(14)); }
        bool isVideoReady = false;
        for (int i = 0; i < videoPanels.Length; i++)
        {
            if (videoPanels[i].displayUGui.IsActive())
            {
                if (isWebCam)
                {
                    if(!isVideoReady && string.IsNullOrEmpty(videoPanels[i].videoPanelHandler.filePath))
                    {
                        if (videoPanels[i].displayUGui._defaultTexture == videoPanelDefaultTexture || videoPanels[i].displayUGui._defaultTexture == null)
                        {
                            // AddWebcamTexture keeps names unique, so at most one texture matches
                            // the name after the prefix.
                            for (int j = 0; j < webcamTextures.Count; j++)
                            {
                                if (webcamTextures[j].name == filePath.Substring(14))
                                {
                                    SetPanelScale(1);
                                    WebCamDisplay.Set(videoPanels[i], webcamTextures[j]);
                                    videoPanels[i].videoScreenTransparency.transform.SetAsLastSibling();

                                    if (onVideoSentToPanel != null) { onVideoSentToPanel.Invoke(filePath, uid, videoPanels[i]); }

                                    panelRef = i;
                                    isVideoReady = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!isVideoReady && string.IsNullOrEmpty(videoPanels[i].videoPanelHandler.filePath))
                    {
                        if (videoPanels[i].displayUGui._defaultTexture == videoPanelDefaultTexture || videoPanels[i].displayUGui._defaultTexture == null)
                        {
                            SetPanelScale(1);
                            videoPanels[i].videoPanelHandler.SetVideo(filePath);

                            // Each non-matching extension hides the audio image until a match sets
                            // it and breaks. The final state therefore shows whether any listed
                            // extension occurs in the file's extension.
                            foreach (var audioFileExtension in VideoInfoButtonController.audioFileExtensions)
                            {
                                if (System.IO.Path.GetExtension(videoPanels[i].videoPanelHandler.filePath).Contains(audioFileExtension))
                                {
                                    audioFileImage.gameObject.SetActive(true);
                                    intellimarkButtons[2].gameObject.SetActive(false);

                                    break;
                                }
                                else
                                {
                                    audioFileImage.gameObject.SetActive(false);
                                    intellimarkButtons[2].gameObject.SetActive(true);
                                }
                            }

                            // Applies the volume slider of every info button whose path matches,
                            // so the last matching button wins.
                            for (int j = 0; j < VideoInfoButtonController.videoInfoButtons.Count; j++)
                            {
                                if (VideoInfoButtonController.videoInfoButtons[j].FilePath == filePath)
                                {
                                    videoPanels[i].videoPanelHandler.SetVolume(VideoInfoButtonController.videoInfoButtons[j].volumeSlider.value);
                                }
                            }

                            if (onVideoSentToPanel != null) { onVideoSentToPanel.Invoke(filePath, uid, videoPanels[i]); }

                            panelRef = i;
                            isVideoReady = true;
                        }
                    }
                }
            screenCount++;
            }
        }

        // Runs even when no panel accepted the source, so the slider and counter reflect whatever
        // maxLengthVideoPanelHandler holds.
        RefreshPlaybackUi();
        _screenCount = screenCount;
        return panelRef;
    }

    /// <summary>
    /// Uses the same test as LoadAndPlayVideo's file branch, so when SetVideo finds a free screen,
    /// the delayed load has a panel to take it.
    /// </summary>
    private bool IsEmptyScreen(VideoPanel panel)
    {
        return panel.displayUGui.IsActive() && string.IsNullOrEmpty(panel.videoPanelHandler.filePath) && (panel.displayUGui._defaultTexture == videoPanelDefaultTexture || panel.displayUGui._defaultTexture == null);
    }

    // A webcam stream's texture is named with the text after "Webcam Stream:"
    private void AddWebcamTexture(string textureName)
    {
        webcamTextures.RemoveAll(t => t == null);
        if (!webcamTextures.Exists(t => t.name == textureName))
        {
            // The device name drops the first character of the stored name. For "Webcam Stream:
            // Cam", the stored name is " Cam" and the device is "Cam".
            webcamTextures.Add(new WebCamTexture(textureName.Substring(1)) { name = textureName });
        }
    }

    /// <summary>
    /// Like LoadAndPlayVideo but aimed at one given display, and only if that display is free. It
    /// raises no events, sets no volume or audio image, and leaves _screenCount alone.
    /// </summary>
    public void SetVideoOnDisplay(string filePath, DisplayUGUI panel)
    {
        string nameCheck = "0";
        if (filePath.Length >= 14) { nameCheck = filePath.Substring(0, 14); }
        bool isWebCam = false;
        if (nameCheck == "Webcam Stream:") { isWebCam = true; }
        if (isWebCam) { AddWebcamTexture(filePath.Substring(14)); }
        if (isWebCam)
        {
            for (int i = 0; i < videoPanels.Length; i++)
            {
                if (videoPanels[i].displayUGui == panel && string.IsNullOrEmpty(videoPanels[i].videoPanelHandler.filePath))
                {
                    if (videoPanels[i].displayUGui._defaultTexture == videoPanelDefaultTexture ||
                        videoPanels[i].displayUGui._defaultTexture == null)
                    {
                        for (int j = 0; j < webcamTextures.Count; j++)
                        {
                            if (webcamTextures[j].name == filePath.Substring(14))
                            {
                                SetPanelScale(1);
                                WebCamDisplay.Set(videoPanels[i], webcamTextures[j]);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < videoPanels.Length; i++)
            {
                if (videoPanels[i].displayUGui == panel && string.IsNullOrEmpty(videoPanels[i].videoPanelHandler.filePath))
                {
                    if (videoPanels[i].displayUGui._defaultTexture == videoPanelDefaultTexture ||
                        videoPanels[i].displayUGui._defaultTexture == null)
                    {
                        videoPanels[i].videoPanelHandler.SetVideo(filePath);
                    }
                }
            }
        }
    }

    /// <summary>
    /// RemoveVideo has two paths. With several screens, every entry with the uid is dropped and
    /// each panel showing that path is unloaded, then it returns early. With one screen, the first
    /// matching entry is dropped and playback moves to a neighbour.
    /// </summary>
    public void RemoveVideo(int uid)
    {
        if (ScreenCount != 1)
        {
            for (int i = playlist.Count - 1; i >= 0; i --)
            {
                if (playlist[i].uid == uid)
                {
                    string fileName = playlist[i].fileName;
                    playlist.Remove(playlist[i]);
                    playlistController.RemoveVideoPlaylistEntry(fileName);
                    // Items after the removed one shift down by one, so a current index above it
                    // must follow.
                    if (i < playlistPosition)
                    {
                        playlistPosition--;
                    }

                    // Panels are matched by path, so every panel showing that file is unloaded,
                    // even one loaded from another entry with the same path.
                    for (int j = 0; j < videoPanels.Length; j++)
                    {
                        if (videoPanels[j].videoPanelHandler.filePath == fileName)
                        {
                            videoPanels[j].videoPanelHandler.ApplyDefaultTex();
                            videoPanels[j].videoPanelHandler.UnloadVideo();
                        }
                    }
                }
            }
            SetSeekBarSize();
            RefreshPlaybackUi();
            return;
        }
        else
        {
            // Removing the current item keeps the index when a later item exists, so the next item
            // loads. Otherwise it steps back, clamped at 0. Example: [A,B,C] at 1, remove B gives
            // [A,C] and C plays; [A,B,C] at 2, remove C gives [A,B] and B plays.
            for (int i = playlist.Count - 1; i >= 0; i--)
            {
                if (playlist[i].uid == uid)
                {
                    intellimarkController.intellimark.RemoveMark(playlist[i].fileName);
                    playlistController.RemoveVideoPlaylistEntry(playlist[i].fileName);
                    playlist.Remove(playlist[i]);

                    if (i == playlistPosition)
                    {

                        if (playlist.Count > i)
                        {
                            UnityEngine.Debug.Log("should play next");
                        }
                        else
                        {
                            playlistPosition--;

                            if (playlistPosition < 0)
                            {
                                playlistPosition = 0;
                            }

                            UnityEngine.Debug.Log("should play previous");
                        }

                        if (playlist.Count > 0)
                        {
                            UnityEngine.Debug.Log("setting video to: " + playlist[playlistPosition].fileName);
                            SelectPlaylistItem(playlist[playlistPosition].fileName, playlist[playlistPosition].uid);
                        }
                        else
                        {
                            // No items remain, so screen 0 is hidden, reset and unloaded.
                            UnityEngine.Debug.Log("all videos removed");
                            videoPanels[0].videoScreenTransparency.gameObject.SetActive(false);
                            videoPanels[0].videoPanelHandler.ApplyDefaultTex();
                            videoPanels[0].videoPanelHandler.UnloadVideo();
                        }
                    }
                    else if (i < playlistPosition)
                    {
                        playlistPosition--;
                    }
                    break;
                }
            }
            SetSeekBarSize();
            RefreshPlaybackUi();
        }
        
        // The multi-screen path returns before this point, so these playlist-size events fire only
        // after a single-screen removal.
        if (playlist.Count == 0)
        {
            onNoVideosLoaded.Invoke();
        }

        if (playlist.Count == 1)
        {
            onFirstVideoSelected.Invoke();
        }

    }

    /// <summary>
    /// The slider range comes from panel 0's length, while its position comes from
    /// maxLengthVideoPanelHandler's clock.
    /// </summary>
    public void SetSeekBarSize()
    {
        seekSlider.maxValue = videoPanels[0].videoPanelHandler.GetVideoLength();
        seekSlider.value = maxLengthVideoPanelHandler.mediaPlayer.Control.GetCurrentTimeMs();
    }

    /// <summary>
    /// With a loaded handler, the counter is updated and the slider and mark buttons are enabled.
    /// Otherwise a zeroed counter is shown and those controls are disabled and reset.
    /// </summary>
    public void RefreshPlaybackUi()
    {
        SetSeekBarSize();
        maxCounterTime = seekSlider.maxValue;

        if (maxLengthVideoPanelHandler && maxLengthVideoPanelHandler.filePath != null)
        {
            UpdateTimeCounter(maxCounterTime, maxLengthVideoPanelHandler.mediaPlayer.Control.GetCurrentTimeMs());
            // A length of zero means the duration is not known yet, so a coroutine polls for it
            // instead of leaving the counter at zero.
            if (maxCounterTime == 0)
            {
                StartCoroutine(SetSeekMaxTime(maxLengthVideoPanelHandler.mediaPlayer.Control.GetCurrentTimeMs()));
            }
            seekSlider.interactable = true;
            foreach (Button b in intellimarkButtons)
            {
                b.interactable = true;
            }
        }
        else { 
            // 3600000 ms is one hour, the point where FormatTime adds an hours field, so the
            // placeholder matches the format that will follow.
            if (GetActivePanelHandler().GetVideoLength() < 3600000)
            {
                videoTimeCounter.text = "00:00.00 / 00:00.00";
            }
            else
            {
                videoTimeCounter.text = "00:00:00 / 00:00:00";
            }
            foreach (Button b in intellimarkButtons)
            {
                b.interactable = false;
            }
            seekSlider.value = 0;
            seekSlider.interactable = false;
        }
    }

    /// <summary>
    /// Re-reads the slider range once per frame as long as it stays zero. It then shows the time
    /// passed at start against the new duration.
    /// </summary>
    IEnumerator SetSeekMaxTime(float currentTime)
    {
        while (seekSlider.maxValue == 0)
        {
            yield return new WaitForEndOfFrame();
            SetSeekBarSize();
        }
        maxCounterTime = seekSlider.maxValue;
        UpdateTimeCounter(maxCounterTime, currentTime);
        yield break;
    }

    /// <summary>
    /// timeCounterContainer is looked up once and cached; the text is "current / duration" in
    /// FormatTime's format.
    /// </summary>
    public void UpdateTimeCounter(float maxTime, float currentTime)
    {
        var timerText = FormatTime(currentTime);
        var durationText = FormatTime(maxTime);

        if(timeCounterContainer == null) {
            timeCounterContainer = videoTimeCounter.transform.parent.GetComponent<RectTransform>();
        }
        
        videoTimeCounter.text = timerText + " / " + durationText;
    }

    /// <summary>
    /// Builds [h:]mm:ss.cc, where the fraction is hundredths of a second. Example: 65040 ms gives
    /// "01:05.04", and 3725500 ms gives "1:02:05.50". Hours appear only when TimeSpan.Hours is
    /// above zero and are not zero-padded.
    /// </summary>
    public string FormatTime(float milliseconds)
    {
        System.TimeSpan t = System.TimeSpan.FromMilliseconds(milliseconds);

        string hoursText = string.Empty;
        string msText = string.Empty;

        //display hours
        bool doHours;
        if (t.Hours > 0)
        {
            hoursText = t.Hours.ToString() + ":";
            doHours = true;
        }
        else
        {
            doHours = false;
        }



        //display milliseconds
        int ms = t.Milliseconds / 10;
        // Integer division by 10 turns milliseconds 0–999 into hundredths 0–99, padded below to
        // two digits.
        msText = ms.ToString();
        if (ms < 10)
        {
            msText = "0" + msText;
        }
        msText = "." + msText;



        //display minutes
        string minText = string.Empty;
        if (t.Minutes < 10)
        {
            minText = "0" + t.Minutes.ToString() +  ":";
        }
        else
        {
            minText = t.Minutes.ToString() + ":";
        }
        



        //display seconds
        string secText = string.Empty;
        if (t.Seconds < 10)
        {
            secText = "0" + t.Seconds.ToString();
        }
        else
        {
            secText = t.Seconds.ToString();
        }


        if (doHours)
        {
            return hoursText + minText + secText + msText;
        }

        return minText + secText + msText;
    }

    public void TogglePlay()
    {
        if (isPlaying)
        {
            PauseAll();
        }
        else
        {
            PlayAll();
        }
    }

    /// <summary>
    /// Resets the slider and the counter; UpdateTimeCounter(0, 0) shows "00:00.00 / 00:00.00".
    /// </summary>
    public void StopAll()
    {
        if (debugOn) { UnityEngine.Debug.Log("StopAll"); }

        isPlaying = false;
        for (int i = 0; i < videoPanels.Length; i++)
        {
            videoPanels[i].videoPanelHandler.StopVideo();
        }
        seekSlider.value = 0;
        UpdateTimeCounter(0, 0);
    }

    /// <summary>
    /// Panels with a file get their default texture and normal speed back. Webcam feeds are
    /// detached from every panel before the texture list is emptied, because the match needs the
    /// list.
    /// </summary>
    public void ClearAllVideos()
    {
        for (int i = 0; i < videoPanels.Length; i++)
        {
            if (!string.IsNullOrEmpty(videoPanels[i].videoPanelHandler.filePath))
            {
                videoPanels[i].videoPanelHandler.ApplyDefaultTex();
                videoPanels[i].videoPanelHandler.mediaPlayer.Control.SetPlaybackRate(1.0f);
            }

            for (int j = 0; j < webcamTextures.Count; j++)
            {
                if (videoPanels[i].displayUGui._defaultTexture != videoPanelDefaultTexture && webcamTextures[j] != null && webcamTextures[j].name + " (UnityEngine.WebCamTexture)" == videoPanels[i].displayUGui._defaultTexture.ToString())
                {
                    WebCamDisplay.Clear(videoPanels[i], webcamTextures[j]);
                }
            }
        }
        webcamTextures.Clear();
        onNoVideosLoaded.Invoke();
        videoInfoButtonController.RemoveAll();
    }

    /// <summary>
    /// Panels whose length does not exceed the slider position are not started, so a shorter clip
    /// that has already ended stays put.
    /// </summary>
    public void PlayAll()
    {
        if (debugOn) { UnityEngine.Debug.Log("PlayAll"); }

        isPlaying = true;
        for (int i = 0; i < videoPanels.Length; i++)
        {
            if (seekSlider.value < videoPanels[i].videoPanelHandler.GetVideoLength())
            {
                videoPanels[i].videoPanelHandler.Play();
            }
        }
    }

    public void PauseAll()
    {
        isPlaying = false;
        for (int i = 0; i < videoPanels.Length; i++)
        {
            videoPanels[i].videoPanelHandler.Pause();
        }
    }

    /// <summary>
    /// Requires a non-empty playlist, because the index lookup comes after the wrap. Update makes
    /// nextVideoButton non-interactable when the playlist is empty. Example: 3 items at 2 steps to
    /// 3, which wraps to 0.
    /// </summary>
    public void NextVideo()
    {
        playlistPosition++;
        UnityEngine.Debug.Log("next video selected. playlistPosition increased to: " + playlistPosition);
        if (playlistPosition >= playlist.Count)
        {
            playlistPosition = 0;
        }
        UnityEngine.Debug.LogFormat("playListPosition: {0} new video: '{1}'", playlistPosition, playlist[playlistPosition].fileName);
        ClearAndLoadVideo(playlist[playlistPosition].fileName, playlist[playlistPosition].uid);
    }

    /// <summary>
    /// Wraps from the first item to the last; the same non-empty requirement as NextVideo applies.
    /// </summary>
    public void PreviousVideo()
    {
        playlistPosition--;
        UnityEngine.Debug.Log("previous video selected. playlistPosition increased to: " + playlistPosition);
        if (playlistPosition < 0)
        {
            playlistPosition = playlist.Count - 1;
        }
        UnityEngine.Debug.LogFormat("playListPosition: {0} new video: '{1}'", playlistPosition, playlist[playlistPosition].fileName);
        ClearAndLoadVideo(playlist[playlistPosition].fileName, playlist[playlistPosition].uid);
    }

    public void IncrementForward()
    {
        SeekRelative(1000f);
    }

    public void IncrementBackward()
    {
        SeekRelative(-1000f);
    }

    /// <summary>
    /// Holding either Shift key divides the step by ten, so the ±1000 ms buttons move by 100 ms
    /// instead.
    /// </summary>
    public void SeekRelative(float increment)
    {

        if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            increment /= 10;
        }

        float targetTime = GetActivePanelHandler().GetCurrentTimeMS() + increment;

        if(targetTime < 0)
        {
            targetTime = 0;
        }
            
        // Targets at or past the end are ignored rather than clamped. Example: at 59500 of 60000
        // ms, +1000 gives 60500, so no seek happens.
        if (targetTime < GetActivePanelHandler().GetVideoLength())
        {
            SeekAll(targetTime);
        }
    }

    /// <summary>
    /// Pairs with RestorePlayState, which replays this saved flag; wasPlaying starts false, so a
    /// restore without a save pauses.
    /// </summary>
    public void SavePlayState()
    {
        wasPlaying = isPlaying;

        if (debugOn) { UnityEngine.Debug.Log("SavePlayState - wasPlaying:  " + wasPlaying); }
    }

    public void RestorePlayState()
    {
        if (wasPlaying)
        {
            PlayAll();
        }
        else
        {
            PauseAll();
        }
        if (debugOn) { UnityEngine.Debug.Log("RestorePlayState - wasPlaying: " + wasPlaying); }
    }

    /// <summary>
    /// While playing, the slider and counter follow maxLengthVideoPanelHandler every frame. The
    /// rest of Update keeps display defaults and button states current.
    /// </summary>
    void Update()
    {
        if (isPlaying)
        {
            if (seekSlider != null && maxLengthVideoPanelHandler != null && videoTimeCounter != null)
            {
                SliderHelper.Set(seekSlider, maxLengthVideoPanelHandler.GetCurrentTimeMS(), false);
                UpdateTimeCounter(maxCounterTime, maxLengthVideoPanelHandler.GetCurrentTimeMS());
            }
        }

        //seek control refresh, to update when the timeline is dragged
        if (!playPauseToggle.isOn)
        {
            // currentTime keeps the last observed time, so a change between frames triggers a Play
            // then Pause on each panel to refresh the frame shown.
            float previousTime = currentTime;
            if(maxLengthVideoPanelHandler != null)
            {
                currentTime = maxLengthVideoPanelHandler.GetCurrentTimeMS();
            }
            if (previousTime != currentTime)
            {
                for (int i = 0; i < videoPanels.Length; i++)
                {
                    videoPanels[i].videoPanelHandler.Play();
                    videoPanels[i].videoPanelHandler.Pause();
                }
            }
        }

        // A null default texture is put back to the startup one, so emptiness checks and webcam
        // comparisons see the baseline again.
        for (int i = 0; i < videoPanels.Length; i++)
        {
            if (videoPanels[i].displayUGui._defaultTexture == null)
            {
                videoPanels[i].displayUGui._defaultTexture = videoPanelDefaultTexture;
            }
        }

        // Empty playlists disable next and previous here; this code does not re-enable them.
        if (playlist.Count == 0)
        {
            nextVideoButton.interactable = false;
            previousVideoButton.interactable = false;
        }

        // Apply is enabled while either address field has text.
        if (addressContainers[0].input.text.Length == 0 && addressContainers[1].input.text.Length == 0)
        {
            addVideoApplyButton.interactable = false;
        }
        else
        {
            addVideoApplyButton.interactable = true;
        }
    }

    /// <summary>
    /// Seeks every panel to the same time. An active panel shorter than the target is parked at its
    /// end and stopped, and the rest are scrubbed one frame so their picture updates.
    /// </summary>
    public void SeekAll(float pos)
    {
        for (int i = 0; i < videoPanels.Length; i++)
        {
            if (pos > videoPanels[i].videoPanelHandler.GetVideoLength() && videoPanels[i].displayUGui.IsActive())
            {
                videoPanels[i].videoPanelHandler.mediaPlayer.Control.Seek(videoPanels[i].videoPanelHandler.GetVideoLength());
                videoPanels[i].videoPanelHandler.StopVideo();
            }
            else
            {
                videoPanels[i].videoPanelHandler.mediaPlayer.Control.Seek(pos);

                //if we are pausing, we also need to scrub 1 frame here in order to update the seek bar preview
                if (playPauseToggle.isOn)
                {
                    videoPanels[i].videoPanelHandler.Play();
                }
                else
                {
                    videoPanels[i].videoPanelHandler.Play();
                    videoPanels[i].videoPanelHandler.Pause();
                }
            }
        }
        UpdateTimeCounter(maxCounterTime, pos);
        SliderHelper.Set(seekSlider, pos, false);
        // The playlist controller gets the active handler's path and the new time, which keeps its
        // music position aligned with the video.
        if (playlistController) { playlistController.SeekMusicToVideoTime(GetActivePanelHandler().filePath, pos); }
        else { UnityEngine.Debug.Log("No playlist in scene"); }


    }

    /// <summary>
    /// Drops every listener on every panel's player events, including ones added elsewhere.
    /// </summary>
    private void ClearVideoPlayerListeners()
    {
        for (int i = 0; i < videoPanels.Length; i++)
        {
            videoPanels[i].videoPanelHandler.mediaPlayer.Events.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Only panel 0 is wired, so only its events drive OnVideoEvent1's readiness and UI refresh.
    /// </summary>
    public void AddPlayerListener()
    {
        videoPanels[0].videoPanelHandler.mediaPlayer.Events.AddListener(OnVideoEvent1);
    }

    /// <summary>
    /// Wires OnVideoEvent to the first panelCount panels, which must not exceed the array length.
    /// </summary>
    private void AddVideoPlayerListeners(int panelCount)
    {
        for (int i = 0; i < panelCount; i++)
        {
            videoPanels[i].videoPanelHandler.mediaPlayer.Events.AddListener(OnVideoEvent);
        }
    }

    /// <summary>
    /// OnVideoEvent is the multi-panel handler. A ready player is played and paused to show its
    /// first frame. On first frame it resizes the UI, seeks all panels to zero and resumes if
    /// playback was requested.
    /// </summary>
    void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode ec)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                mp.Play();
                mp.Pause();

                break;

            case MediaPlayerEvent.EventType.FirstFrameReady:
                SetSeekBarSize();
                RefreshPlaybackUi();
                SeekAll(0);
                VideoReady = true;
                if (isPlaying)
                {
                    PlayAll();
                }
                break;
        }

        // Both Error and Closing clear VideoReady, so CanApplyMarks turns false until another
        // first frame arrives.
        if (et == MediaPlayerEvent.EventType.Error || et == MediaPlayerEvent.EventType.Closing)
        {
            VideoReady = false;
        }

        if (ec != ErrorCode.None)
        {
            UnityEngine.Debug.LogErrorFormat("Video: '{0}' Could not be played. Error Code: {1}", mp.m_VideoPath,ec);
        }
    }

    /// <summary>
    /// OnVideoEvent1 is the panel 0 handler. Unlike OnVideoEvent it does not seek to zero on first
    /// frame, it turns the play toggle off on Closing, and only Error clears VideoReady.
    /// </summary>
    void OnVideoEvent1(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode ec)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                mp.Play();
                mp.Pause();
                
                // For audio files, readiness is also set by DelayVideoReady a quarter second after
                // ReadyToPlay, rather than waiting on FirstFrameReady.
                foreach (var audioFileExtension in VideoInfoButtonController.audioFileExtensions) {
                    if (System.IO.Path.GetExtension(mp.m_VideoPath).Contains(audioFileExtension)) {
                        StartCoroutine(DelayVideoReady());
                        break;
                    }
                }

                break;

            case MediaPlayerEvent.EventType.FirstFrameReady:
                SetSeekBarSize();
                RefreshPlaybackUi();
                VideoReady = true;
                if (isPlaying)
                {
                    PlayAll();
                }
                break;
            case MediaPlayerEvent.EventType.Closing:
                playPauseToggle.isOn = false;
                break;
        }

        if (et == MediaPlayerEvent.EventType.Error)
        {
            VideoReady = false;
        }

        if (ec != ErrorCode.None)
        {
            UnityEngine.Debug.LogErrorFormat("Video: '{0}' Could not be played. Error Code: {1}", mp.m_VideoPath,ec);
        }
    }

    /// <summary>
    /// Runs the same steps as the FirstFrameReady branch after a 0.25 s wait.
    /// </summary>
    IEnumerator DelayVideoReady() {

        yield return new WaitForSeconds(.25f);
        SetSeekBarSize();
        RefreshPlaybackUi();
        VideoReady = true;
        if (isPlaying)
        {
            PlayAll();
        }
        yield break;
    }

    public void StartLoadingIndicator()
    {
        StartCoroutine(LoadingIconShow(GetActivePanelHandler().mediaPlayer));
    }

    /// <summary>
    /// Shows the icon only after a full second of buffering has passed. If the player is not
    /// buffering at the start, the icon is hidden at once.
    /// </summary>
    IEnumerator LoadingIconShow(MediaPlayer mp)
    {
        while (mp.Control.IsBuffering())
        {
            yield return new WaitForSeconds(1f);
            loadingIcon.gameObject.SetActive(true);
        }
        loadingIcon.gameObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Only panels with a file are reset. A panel that was not playing before the rate change is
    /// paused again afterwards.
    /// </summary>
    public void ResetPlaybackRate()
    {
        for (int i = 0; i < videoPanels.Length; i++)
        {
            if (!string.IsNullOrEmpty(videoPanels[i].videoPanelHandler.filePath))
            {
                bool playState = videoPanels[i].videoPanelHandler.mediaPlayer.Control.IsPlaying();
                videoPanels[i].videoPanelHandler.mediaPlayer.Control.SetPlaybackRate(1.0f);
                if (!playState)
                {
                    videoPanels[i].videoPanelHandler.mediaPlayer.Control.Pause();
                }
            }
        }
    }

    /// <summary>
    /// Fast forward sets only panel 0 to 2x, but ResetPlaybackRate restores every loaded panel. The
    /// flags are separate, so turning rewind off also clears a fast-forward rate.
    /// </summary>
    public void ToggleFastForward()
    {
        if (isFastForwarding)
        {
            ResetPlaybackRate();
            isFastForwarding = false;
        }
        else
        {
            videoPanels[0].videoPanelHandler.mediaPlayer.Control.SetPlaybackRate(2.0f);
            isFastForwarding = true;
        }
    }

    public void ToggleRewind()
    {
        if (isRewinding)
        {
            ResetPlaybackRate();
            isRewinding = false;
        }
        else
        {
            // A negative rate plays panel 0 backwards at 1.5x.
            videoPanels[0].videoPanelHandler.mediaPlayer.Control.SetPlaybackRate(-1.5f);
            isRewinding = true;
        }
    }

    /// <summary>
    /// Applies the volume to every panel whose path equals fileName.
    /// </summary>
    public void SetVolume(string fileName, float volume)
    {
        for (int i = 0; i < videoPanels.Length; i++)
        {
            if (videoPanels[i].videoPanelHandler.filePath == fileName)
            {
                videoPanels[i].videoPanelHandler.SetVolume(volume);
            }
        }
    }

    public int GetPlaylistCount()
    {
        return playlist.Count;
    }

    /// <summary>
    /// Swaps an item with its neighbour and moves playlistPosition so it follows the same item.
    /// Example: [A,B,C] at 1, moving 1 up gives [B,A,C] at 0; moving 2 up while at 1 puts B at 2.
    /// </summary>
    public void MovePlaylistItem(string direction, int position)
    {
        if (direction == "up" && position > 0)
        {
            PlayListItem movedItem = playlist[position];
            playlist[position] = playlist[position - 1];
            playlist[position - 1] = movedItem;

            if (position == playlistPosition)
            {
                playlistPosition--;
            }
            else if (position - 1 == playlistPosition)
            {
                playlistPosition++;
            }
        }
        if (direction == "down" && position < playlist.Count - 1)
        {
            PlayListItem movedItem = playlist[position];
            playlist[position] = playlist[position + 1];
            playlist[position + 1] = movedItem;

            if (position == playlistPosition)
            {
                playlistPosition++;
            }
            else if (position + 1 == playlistPosition)
            {
                playlistPosition--;
            }
        }

        // The playlist UI and the marks are reordered with the same direction and position,
        // keeping them index-aligned with playlist.
        playlistController.MoveVideoEntry(direction, position);
        intellimarkController.intellimark.ShuffleMark(direction, position);
    }
}
