/*
 * Builds and tracks playlist buttons. Each AddButton clones the list item template beside it and
 * points the clone's media player at the file. It then wraps the clone in a VideoInfoButton wired
 * for select, remove and rename, and records it in a static list that every instance shares.
 * Lookup, rename and removal walk that list, matching by file path and optionally by playlist id.
 * The mirror mimic button is switched separately between its loaded and placeholder children.
 */
using RenderHeads.Media.AVProVideo;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VideoInfoButtonController : MonoBehaviour
{
    /// <summary>
    /// VideoListItem treats a file as audio when its extension contains any of these strings.
    /// </summary>
    public static string[] audioFileExtensions = new string[] { "mp3", ".acc", ".au", ".m4a", ".wma", ".flac", "wav", ".mp2" };
    public static List<VideoInfoButton> videoInfoButtons = new List<VideoInfoButton>();
    public VideoListItem listItemPrefab;

    [System.Serializable]
    class OnVideoRemovedEvent : UnityEvent<int> { }
    [SerializeField] OnVideoRemovedEvent onVideoRemoved;
    [SerializeField] VideoPanelController videoPanelController;
    [SerializeField] PlaylistController playlistController;
    [SerializeField] IntellimarkController intellimarkController;
    [SerializeField] UiIntellimarkInfoButtonController intellimarkInfoButtonController;
    [SerializeField] Texture2D waveformImage;
    [SerializeField] Button mirrorMimicVideoInfoButton;
    [SerializeField] Button mirrorMimicWebcamInfoButton;
    [SerializeField] MirrorMimicFunctionActivator mirrorMimicFunctionActivator;
    [SerializeField] IncrementButtonTextHandler incrementButtonTextHandler;

    MediaPlayer currentMP;

    void Awake()
    {
        Debug.Log("List item prefab is not deactivated in this scene");
    }

    public void AddButton(string filePath, int playlistUniqueId, VideoPanel videoPanel)
    {
        string currentFilePathJustFileName = Path.GetFileNameWithoutExtension(filePath);
        // The label is the file name without its extension, so C:/clips/run.mp4 shows as run. On a
        // rename, the new path goes to the intellimark panel, and the original path is remapped to
        // it.
        AddButton(filePath, currentFilePathJustFileName, playlistUniqueId, videoPanel, (string updatedPath) => {
                intellimarkInfoButtonController.SetFilePath(updatedPath);
                intellimarkController.ChangePath(filePath, updatedPath);
            });
    }

    public void AddButton(string filePath, string JustFileName, int playlistUniqueId, VideoPanel videoPanel, UnityAction<string> OnNameChanged)
    {
        // The clone goes under the template's parent, at the template's position and with unit
        // scale. It is activated whatever the template's own active state is.
        VideoListItem currentListItem = Instantiate(listItemPrefab);
        currentListItem.transform.SetParent(listItemPrefab.transform.parent);
        currentListItem.transform.position = listItemPrefab.transform.position;
        currentListItem.transform.localScale = Vector3.one;
        currentListItem.gameObject.SetActive(true);

        SetUpMediaPlayer(currentListItem, filePath);

        VideoInfoButton videoInfoButton = new VideoInfoButton(currentListItem, videoPanelController, playlistController, videoPanel.videoScreenTransparency, JustFileName, filePath, playlistUniqueId);
        currentListItem.AudioThumbnail = waveformImage;
        videoInfoButton.SetUpRemovePlaylistItemButton(() => {
            RemoveVideoButton(videoInfoButton);
        });
        videoInfoButton.SetUpOnFilenameChanged(OnNameChanged);
        // the rename edit has ended: Shift is the playback controls' again
        currentListItem.GetComponentInChildren<InputField>(true).onEndEdit.AddListener(name => incrementButtonTextHandler.inputFieldIsInUse = false);
        videoInfoButton.SetUpSelectButton(() => {
            // Picking from the list only acts when there is a single screen. Clearing the
            // selection afterwards stops the EventSystem from keeping focus on the button.
            if (videoPanelController.ScreenCount == 1)
            {
                videoPanelController.SelectPlaylistItem(filePath, playlistUniqueId);
                EventSystem.current.SetSelectedGameObject(null);
            }
        });

        videoInfoButtons.Add(videoInfoButton);

        // Forces a layout pass now, so the new item is placed this frame instead of at the next
        // canvas rebuild.
        Canvas.ForceUpdateCanvases();
    }

    void SetUpMediaPlayer(VideoListItem currentListItem, string filePath)
    {
        // Only the first call hooks the template's player to its event handler. Later calls just
        // set the item's video path.
        if (currentMP == null)
        {
            currentMP = listItemPrefab.MediaPlayer;
            currentMP.Events.AddListener(listItemPrefab.OnMediaPlayerEvent);
        }

        currentListItem.MediaPlayer.m_VideoPath = filePath;
    }

    public void ShowMirrorMimicVideo(string filePath)
    {
        // Shows child 9, loads the file into the template's player, then shows child 0 and hides
        // child 1. HandleMirrorMimicRemoveButton undoes these steps.
        mirrorMimicVideoInfoButton.transform.GetChild(9).gameObject.SetActive(true);
        SetUpMediaPlayer(listItemPrefab, filePath);

        mirrorMimicVideoInfoButton.transform.GetChild(0).gameObject.SetActive(true);
        mirrorMimicVideoInfoButton.transform.GetChild(1).gameObject.SetActive(false);
    }

    public void RemoveAll()
    {
        // Walks backwards so that, if invoking an entry removes it from the list, the indices
        // still to visit stay valid.
        for (int i = videoInfoButtons.Count - 1; i >= 0; i--)
        {
            videoInfoButtons[i].RemoveButtonOnClick.Invoke();
        }
    }

    public void RemoveVideoButton(VideoInfoButton videoInfoButton)
    {
        // Unlisting before destroying keeps later searches from returning a destroyed button.
        // Listeners are then told the playlist id.
        videoInfoButtons.Remove(videoInfoButton);

        Destroy(videoInfoButton.Button.gameObject);

        if(onVideoRemoved != null)
        {
            onVideoRemoved.Invoke(videoInfoButton.playlistUniqueId);
        }
    }

    public void HandleMirrorMimicRemoveButton(bool onMirrorMimicPhoto)
    {
        // For a photo, only the webcam is stopped. For a video, video 0 is removed and the
        // button's label, thumbnail and placeholder child are restored.
        if(onMirrorMimicPhoto)
        {
            mirrorMimicFunctionActivator.StopCurrentWebcam();
        }
        else
        {
            videoPanelController.RemoveVideo(0); 
            mirrorMimicVideoInfoButton.transform.GetChild(9).gameObject.SetActive(false);
            mirrorMimicVideoInfoButton.transform.GetChild(3).GetComponent<Text>().text = "Background Video";
            mirrorMimicVideoInfoButton.transform.GetChild(0).GetComponent<RawImage>().texture = null;
            mirrorMimicVideoInfoButton.transform.GetChild(0).gameObject.SetActive(false);
            mirrorMimicVideoInfoButton.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
    
    public void SetCurrentlyPlayingButton(string filePath, int playlistUniqueId, VideoPanel videoPanel)
    {
        for(int i = 0; i < videoInfoButtons.Count; i++)
        {
            if(videoInfoButtons[i].FilePath == filePath && videoInfoButtons[i].playlistUniqueId == playlistUniqueId)
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Returns the first match in list order, or null if none. The default -1 accepts any id. With
    /// id 3, an a.mp4 entry of id 2 is skipped.
    /// </summary>
    public VideoInfoButton FindVideoButton(string filePath, int playlistUniqueId = -1)
    {
        for (int i = 0; i < videoInfoButtons.Count; i++)
        {
            if (videoInfoButtons[i].FilePath == filePath)
            {
                if(playlistUniqueId == -1)
                {
                    return videoInfoButtons[i];
                }
                else if(playlistUniqueId == videoInfoButtons[i].playlistUniqueId)
                {
                    return videoInfoButtons[i];
                }
            }

        }
        return null;
    }

    /// <summary>
    /// Every entry with this path is relabelled, so copies of one file in several playlists share
    /// the new name.
    /// </summary>
    public void RenameVideoButtons(string filePath, string updatedName)
    {
        for (int i = 0; i < videoInfoButtons.Count; i++)
        {
            if (videoInfoButtons[i].FilePath == filePath)
            {
                videoInfoButtons[i].UpdateVideoInfoButtonText(updatedName);
            }
        }
    }

    /// <summary>
    /// Focuses the field and sets the handler's flag. The end-edit listener added in AddButton
    /// clears the flag again.
    /// </summary>
    public void SetFocusToRenameInputPanel(InputField activeInputText)
    {
        activeInputText.ActivateInputField();
        incrementButtonTextHandler.inputFieldIsInUse = true;
    }
}
