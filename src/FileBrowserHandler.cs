/*
 * Lets the user pick a file through a platform-specific dialog each time the component is enabled,
 * then reports the chosen path through a string event. Awake loads a remembered start directory
 * from PlayerPrefs and disables the component. Enabling it opens the dialog, starting in that
 * directory or in a fallback videos or movies folder. The dialog callback only stores the path or
 * disables the component; Update picks up a stored path, raises onFileSelected, saves the file's
 * folder as the next start directory and disables itself, which raises onDisabled. Static helpers
 * locate Android external storage and build the bookmark list for the mobile dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

public partial class FileBrowserHandler : MonoBehaviour
{

    [System.Serializable]
    public class StringEvent : UnityEvent<string> { }
    [SerializeField]
    private StringEvent onFileSelected;
    public StringEvent OnFileSelected {
        get{
            return onFileSelected;
        }
    }

    [SerializeField]
    private UnityEvent onEnabled;
    public UnityEvent onDisabled;

    [SerializeField]
    private string[] validExtensions;
    private string path;

    [SerializeField]
    private bool debugOn;
    [SerializeField]
    private InputField localAddressInput;

    [SerializeField]
    private string windowLabel = "Load Video";
    [SerializeField]
    private string filterLabel = "Video Files";

    private string lastDirectory = string.Empty;

    [SerializeField] private BrowserType browserType = BrowserType.StandaloneFileBrowser;
    public enum BrowserType { StandaloneFileBrowser, Ookii }

    private void Awake() {
        // The key is "lastDirectory" plus the GameObject name, so each object keeps its own
        // folder; an object named "LeftPanel" reads "lastDirectoryLeftPanel".
        lastDirectory = PlayerPrefs.GetString("lastDirectory" + gameObject.name, string.Empty);
        // Starting disabled means the dialog opens only when something later sets enabled to true.
        this.enabled = false;
    }

    void OnEnable()
    {
        // A fallback is needed when nothing was stored or the stored folder has since been
        // removed.
        if(string.IsNullOrEmpty(lastDirectory) || !Directory.Exists(lastDirectory)) {
            if(!Application.isMobilePlatform) {
                string userDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                // Takes the parent of the documents folder, and a "Videos" subfolder is then
                // looked for there; if it is missing, that parent folder is used instead.
                userDirectory = Directory.GetParent(userDirectory).FullName;
                Debug.LogFormat("userDirectory: '{0}'", userDirectory);
                string videoDirectory = Path.Combine(userDirectory, "Videos");
                Debug.LogFormat("videoDirectory: '{0}'", videoDirectory);
                if(Directory.Exists(videoDirectory)) {
                    lastDirectory = videoDirectory;
                } else {
                    Debug.LogError("Video directory not found.");
                    lastDirectory = userDirectory;
                }
            } else {
                lastDirectory = GetMoviesDirectory();
            }
        }
        // Only a directory that exists is written back, so a bad fallback never overwrites the
        // stored value.
        if(!string.IsNullOrEmpty(lastDirectory) && Directory.Exists(lastDirectory)) {
            PlayerPrefs.SetString("lastDirectory" + gameObject.name, lastDirectory);
        }

        IFileBrowser fileBrowser = null;
        if(PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Runtime)) {
            FileBrowserDialog fileBrowserDialog = new FileBrowserDialog();
            // The mobile dialog gets label/path pairs from GetStorageLocations as quick-jump
            // bookmarks.
            fileBrowserDialog.SetBookMarks(GetStorageLocations());
            fileBrowser = fileBrowserDialog;
        } else {
            fileBrowser = new StandaloneFileDialogs();
        }
        if(fileBrowser == null) {
            Debug.LogError("FileBrowserHandler - unsupported platform: " + Application.platform.ToString());
        }

        if(onEnabled != null) {
            onEnabled.Invoke();
        }

        // browserType picks the panel: an open panel with multi-select off, or a save panel.
        switch(browserType) {
            case BrowserType.StandaloneFileBrowser:
                fileBrowser.OpenFilePanel(
                    windowLabel, 
                    lastDirectory, 
                    filterLabel, 
                    validExtensions, 
                    false, 
                    (paths) => {
                        // Only the first path is used; a null or empty result counts as a cancel,
                        // so the component disables itself and no event fires.
                        if(paths != null && paths.Length > 0) {
                            path = paths[0];
                        } else {
                            this.enabled = false;
                            path = null;
                        }
                    }
                );
                break;
            case BrowserType.Ookii:
                fileBrowser.SaveFilePanel(
                    windowLabel,
                    lastDirectory, 
                    filterLabel, 
                    validExtensions, 
                    (selectedPath) => {
                        path = selectedPath;
                        // An empty or null result from the save panel likewise counts as a cancel.
                        if(string.IsNullOrEmpty(path)){
                            this.enabled = false;
                        }
                    }
                );
                break;
            default:
                break;
        }
    }
    void OnDisable()
    {
        // Runs on every disable, whether after a selection or after a cancel.
        if(onDisabled != null) {
            onDisabled.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing happens until a dialog callback has stored a path.
        if(!string.IsNullOrEmpty(path)) {
            // Only open-panel results are checked, and a missing file is just logged; the path is
            // still reported.
            if(browserType == BrowserType.StandaloneFileBrowser && !File.Exists(path)){
                Debug.LogErrorFormat("File: '{0}' does not exist!", path);
            }
            // The last directory is saved only inside this check, so it is not updated when
            // onFileSelected is null.
            if(onFileSelected != null) {
                onFileSelected.Invoke(path);
                lastDirectory = Path.GetDirectoryName(path);
                PlayerPrefs.SetString("lastDirectory" + gameObject.name, lastDirectory);
            }
            // Disabling stops Update and raises onDisabled; path is then cleared so the next
            // enable starts fresh.
            this.enabled = false;

            if(debugOn) {
                Debug.LogFormat("File selected: '{0}'", path);
            }
            path = null;
        }
    }

    /// <summary>
    /// Keeps the first path; an empty array leaves path unchanged.
    /// </summary>
    private void OpenFilesCustomFilterCallback(string[] paths)
    {
        if(paths.Length == 0)
        {
            return;
        }

        path = paths[0];
    }

    /// <summary>
    /// On Android, asks a Java helper for the external storage path, passing the current activity,
    /// and returns it only if that directory exists. Otherwise, and on every other platform, it
    /// returns "/".
    /// </summary>
    public static string GetExternalStoragePath(){
        if (Application.platform == RuntimePlatform.Android)
        {
            using(AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
                using(AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")){
                    using(AndroidJavaClass storageHelper = new AndroidJavaClass("com.naplandgames.Storage")){
                        string extsdcard = storageHelper.CallStatic<string>("GetExternalStoragePath", currentActivity);
                        Debug.Log("ExternalStoragePath: " + extsdcard);
                        if (Directory.Exists(extsdcard))
                        {
                            return extsdcard;
                        }
                    }
                }
            }
        }
        return "/";
    }

    /// <summary>
    /// Tries "Movies" under the external path, then the external path itself, then "/"; off Android
    /// this gives "/Movies" if that exists, else "/".
    /// </summary>
    public static string GetMoviesDirectory(){
        string extpath = GetExternalStoragePath();
        string videoFolder = Path.Combine(extpath, "Movies");
        if(!Directory.Exists(videoFolder)) {
            if(Directory.Exists(extpath)){
                videoFolder = extpath;
            } else {
                videoFolder = "/";
            }
        }
        return videoFolder;
    }

    /// <summary>
    /// Builds label/path pairs; the first entry is "External" with the helper's path, or "Internal"
    /// with "/" when the helper returned "/".
    /// </summary>
    public List<string[]> GetStorageLocations() {
        List<string[]> paths = new List<string[]>();
        string assumedExternalStorageRoot = GetExternalStoragePath();
        if(assumedExternalStorageRoot != "/") {
            paths.Add(new string[] {"External", assumedExternalStorageRoot});
        } else {
            paths.Add(new string[] {"Internal", assumedExternalStorageRoot});
        }
        string sdcard = "/sdcard";
        // Uses "/sdcard" when it exists, otherwise the external root if that exists.
        if(!Directory.Exists(sdcard) && Directory.Exists(assumedExternalStorageRoot)) {
            sdcard = assumedExternalStorageRoot;
        }
        
        if (Directory.Exists(sdcard))
        {
            // Only folders that exist are added, in the order Movies, DCIM as Camera, Download,
            // Pictures, and then a separate SD-card mount.
            string movies = Path.Combine(sdcard, "Movies");
            if(Directory.Exists(movies)) {
                paths.Add(new string[] {"Movies", movies});
            }
            string camera = Path.Combine(sdcard, "DCIM");
            if(Directory.Exists(camera)) {
                paths.Add(new string[] {"Camera", camera});
            }
            string download = Path.Combine(sdcard, "Download");
            if(Directory.Exists(download)) {
                paths.Add(new string[] {"Download", download});
            }
            string pictures = Path.Combine(sdcard, "Pictures");
            if(Directory.Exists(pictures)) {
                paths.Add(new string[] {"Pictures", pictures});
            }
            
        }
        string extSdCard = "/storage/extSdCard";
        if(Directory.Exists(extSdCard)) {
            paths.Add(new string[] {"ExtSDCard", extSdCard});
        }
        return paths;
    }

    public void SetLocalVideoFilePath(string path){
        // Shows the path in the local address field.
        localAddressInput.text = path;
    }
}
