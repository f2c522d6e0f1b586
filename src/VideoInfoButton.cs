using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// A playlist entry around a VideoListItem
public class VideoInfoButton
{
    // Names of the list item's children this entry uses
    private const string VolumeSliderName = "Volume Slider";
    private const string RemoveButtonName = "Remove Button";
    private const string RenameInputName = "Rename Input Field";

    // The entry's button on the list item's root
    public Button Button;
    public string FilePath;
    public int playlistUniqueId;
    public Slider volumeSlider;

    private VideoListItem listItem;
    private Button removeButton;
    private InputField renameInput;
    private UnityAction<string> onFilenameChanged;

    public UnityEvent RemoveButtonOnClick { get { return removeButton.onClick; } }

    public VideoInfoButton(VideoListItem item, VideoPanelController vpc, PlaylistController pc, GraphicAlphaSetter screen, string justFileName, string filePath, int playlistUniqueId)
    {
        listItem = item;
        Button = item.GetComponent<Button>();
        FilePath = filePath;
        this.playlistUniqueId = playlistUniqueId;

        volumeSlider = FindChild<Slider>(item, VolumeSliderName);
        removeButton = FindChild<Button>(item, RemoveButtonName);
        renameInput = FindChild<InputField>(item, RenameInputName);

        UpdateVideoInfoButtonText(justFileName);

        //the volume slider sets the entry's volume on the screens and in the music playlist
        volumeSlider.onValueChanged.AddListener((float volume) =>
        {
            vpc.SetVolume(FilePath, volume);
            pc.AdjustMusicVolume(FilePath, volume);
        });

        //a name typed into the rename field renames the entry's file
        if (renameInput != null)
        {
            renameInput.onEndEdit.AddListener(RenameFile);
        }
    }

    public void SetUpRemovePlaylistItemButton(UnityAction onRemove)
    {
        removeButton.onClick.AddListener(onRemove);
    }

    public void SetUpOnFilenameChanged(UnityAction<string> onFilenameChanged)
    {
        this.onFilenameChanged = onFilenameChanged;
    }

    public void SetUpSelectButton(UnityAction onSelect)
    {
        Button.onClick.AddListener(onSelect);
    }

    public void UpdateVideoInfoButtonText(string text)
    {
        listItem.TitleText.text = text;
    }

    //Shows the new name and passes the renamed file's path (same folder and extension) on
    private void RenameFile(string newName)
    {
        if (string.IsNullOrEmpty(newName))
        {
            return;
        }

        UpdateVideoInfoButtonText(newName);
        if (onFilenameChanged != null)
        {
            string folder = FilePath.Substring(0, FilePath.Length - Path.GetFileName(FilePath).Length);
            onFilenameChanged(folder + newName + Path.GetExtension(FilePath));
        }
    }

    private static T FindChild<T>(VideoListItem item, string childName) where T : Component
    {
        foreach (T component in item.GetComponentsInChildren<T>(true))
        {
            if (component.name == childName)
            {
                return component;
            }
        }
        return null;
    }
}
