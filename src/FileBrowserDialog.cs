/*
 * Adapts a uFileBrowser.FileBrowser already in the scene to the IFileBrowser open and save calls.
 * The constructor finds the browser under a canvas and rewires its up button. Each panel call then
 * reconfigures that one shared browser (title, path, name input, folder search, file-type
 * dropdown), replaces its submit and cancel listeners with ones that forward to the caller's
 * callback, and activates it. Icons given to SetFileIcons are looked up when the dropdown is
 * rebuilt, so they must be set before a panel opens.
 */
using UnityEngine.Events;

public class FileBrowserDialog : IFileBrowser {
    private uFileBrowser.FileBrowser m_fileBrowser;
    private System.Collections.Generic.Dictionary<string, UnityEngine.Sprite> m_specialDirectoryOptions = new System.Collections.Generic.Dictionary<string, UnityEngine.Sprite>();

    public FileBrowserDialog() {
        // Find the FileBrowser class on a canvas object.
        var canvases = UnityEngine.Object.FindObjectsOfType<UnityEngine.Canvas>();
        for (int i = 0; i < canvases.Length; i++) {
            // Passing true includes inactive children, so a hidden browser is still found; the
            // first canvas that has one is used.
            m_fileBrowser = canvases[i].GetComponentInChildren<uFileBrowser.FileBrowser>(true);
            if (m_fileBrowser != null) {
                OverrideBackButtonFunctionality();
                break;
            }
        }

        // If there's no FileBrowser in the scene, throw an exception.
        if (m_fileBrowser == null) {
            // No instance exists without a browser, and every other method dereferences
            // m_fileBrowser without checking it.
            throw new UnityEngine.MissingReferenceException("Cannot find FileBrowser in scene!");
        }
    }

    private void OverrideBackButtonFunctionality() {
        // Find the back button in the file browser
        var buttons = m_fileBrowser.GetComponentsInChildren<UnityEngine.UI.Button>(true);
        UnityEngine.UI.Button backButton = null;
        for(int i = 0; i < buttons.Length; i++) {
            // The button is matched by its GameObject name; if no child has this name, the button
            // keeps its existing listeners.
            if(buttons[i].name == "UpButton") {
                backButton = buttons[i];
                break;
            }
        }

        // Override the functionality of the back button (if it exists)
        if (backButton != null) {
            // This also drops listeners wired in the inspector, so the button then only calls
            // goUp.
            backButton.onClick.RemoveAllListeners();
            backButton.onClick.AddListener(() => {
                m_fileBrowser.goUp();
            });
        }
    }

    public void SetFileIcons(System.Collections.Generic.Dictionary<string, UnityEngine.Sprite> paths) {
        // The caller's dictionary is stored directly; its keys must match the extension strings
        // exactly as passed, before the star prefix is added.
        m_specialDirectoryOptions = paths;
    }

    public void OpenFilePanel(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, bool allowMultiSelection, System.Action<string[]> onComplete) {
        // Setup the file browser
        m_fileBrowser.m_NameInput.gameObject.SetActive(false);
        m_fileBrowser.Title = windowTitle;
        if(!string.IsNullOrEmpty(defaultPath)) {
            m_fileBrowser.DefaultPath = defaultPath;
            m_fileBrowser.setPath(defaultPath);
        }
        m_fileBrowser.setFolderSearch(true);
        PrepareExtensions(fileExtensions);

        // Set events
        if(m_fileBrowser.m_OnSubmit == null) {
            m_fileBrowser.m_OnSubmit = new uFileBrowser.FileBrowser.FileBrowserSubmitEvent();
        }
        // The browser is shared between calls, so old listeners are cleared; otherwise an earlier
        // caller's callback would also fire.
        m_fileBrowser.m_OnSubmit.RemoveAllListeners();
        // The single submitted path is wrapped in a one-element array, so allowMultiSelection has
        // no effect; cancelling passes null.
        m_fileBrowser.m_OnSubmit.AddListener(res => onComplete(new string [] { res } ));
        m_fileBrowser.m_OnCancel.RemoveAllListeners();
        m_fileBrowser.m_OnCancel.AddListener(() => onComplete(null));

        // Activate the file browser, which refreshes and renders it in the foreground.
        m_fileBrowser.gameObject.SetActive(true);
    }

    public void SetBookMarks(System.Collections.Generic.List<string[]> paths) {

        // Clearing first means each call replaces the whole bookmark list.
        m_fileBrowser.m_BookMarkList.MarkList.Clear();

        for (int i = 0; i < paths.Count; i++) {
            string name = paths[i][0];
            // Index 0 is the bookmark name and index 1 its path; entries with a null or empty name
            // are skipped.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(paths[i][0])) {
                continue;
            }
            uFileBrowser.FileBrowser.BookMark b = new uFileBrowser.FileBrowser.BookMark(
                name,
                uFileBrowser.FileBrowser.BookMark.BookmarkType.Custom,
                paths[i][1]
            );

            m_fileBrowser.m_BookMarkList.AddBookmark(b);
        }

    }


    public void SaveFilePanel(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, System.Action<string> onComplete) {
        m_fileBrowser.setFolderSearch(false);
        m_fileBrowser.m_NameInput.gameObject.SetActive(true);
        m_fileBrowser.Title = windowTitle;
        if (!string.IsNullOrEmpty(defaultPath)) {
            m_fileBrowser.DefaultPath = defaultPath;
            m_fileBrowser.setPath(defaultPath);
        }
        PrepareExtensions(fileExtensions);

        if (m_fileBrowser.m_OnSubmit == null) {
            m_fileBrowser.m_OnSubmit = new uFileBrowser.FileBrowser.FileBrowserSubmitEvent();
        }
        m_fileBrowser.m_OnSubmit.RemoveAllListeners();
        // A save submission passes the single result string straight through; cancelling passes
        // null.
        m_fileBrowser.m_OnSubmit.AddListener(res => onComplete(res));
        m_fileBrowser.m_OnCancel.RemoveAllListeners();
        m_fileBrowser.m_OnCancel.AddListener(() => onComplete(null));

        m_fileBrowser.gameObject.SetActive(true);
    }


    private void PrepareExtensions(string[] extensions) {
        UnityEngine.Sprite defaultIcon = null;
        // The first option's image is read before the options are cleared, so it becomes the
        // default icon; it is null if the dropdown was empty.
        if (m_fileBrowser.m_FileTypeDropDpwn.options.Count > 0) {
            defaultIcon = m_fileBrowser.m_FileTypeDropDpwn.options[0].image;
        }

        m_fileBrowser.m_FileTypeDropDpwn.ClearOptions();
        var options = new System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData>();
        if (extensions != null && extensions.Length > 0) {
            for (int i = 0; i < extensions.Length; i++) {
                /*we utilize the system to set the icon as display image in the file browser,
                but I'm concerned that the PNG extension might break the system at any point down the road.
                just some insight as to why that bit might look weird.*/
                var newIcon = defaultIcon;
                if (m_specialDirectoryOptions.ContainsKey(extensions[i])) {
                    newIcon = m_specialDirectoryOptions[extensions[i]];
                }
                string file = extensions[i];
                // Example: ".png" becomes "*.png", "png" becomes "*.png", and "*.txt" is
                // unchanged. An empty string would throw here when index 0 is read.
                if (extensions[i][0] == '.') {
                    file = "*" + file;
                } else if (extensions[i][0] != '*') {
                    file = "*." + file;
                }
                options.Add(new UnityEngine.UI.Dropdown.OptionData(file, newIcon));
            }
        } else {
            // When no extensions are given, the dropdown gets a single "*.*" option.
            options.Add(new UnityEngine.UI.Dropdown.OptionData("*.*", defaultIcon));
        }
        
        m_fileBrowser.m_FileTypeDropDpwn.AddOptions(options);

    }
}
