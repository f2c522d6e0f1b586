/*
 * Adds or replaces a URL video by first loading it into a hidden test panel, pausing, then
 * checking the shared ModalPanelLog error flag before passing the URL to the real video panel.
 * AddVideoFromURL takes the URL either from the input field or from its argument and starts the
 * CreateURLVideo coroutine. The static flags addingURLVideo and isReplacingURL are public state
 * that other code can read while that coroutine runs. On success the URL and its duration in
 * seconds are stored. On failure a dialog opens, and its OK callback clears the input and the
 * error flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;

public class URLPlaylistEntryHandler : MonoBehaviour
{
    [SerializeField]
    private InputField urlInputField;
    [SerializeField]
    private GameObject urlInputPanel;
    [SerializeField]
    private VideoPanelController videoPanelController;
    [SerializeField]
    private VideoPanel testVideoPanel;
    [SerializeField]
    private Button webVideoButton;
    [SerializeField]
    private EditorUIControl editorUIControl;

    /// <summary>
    /// Static, so it is shared by every instance. It is set only for replacements and cleared by a
    /// successful load or by EndURLReplacement; a failed replacement leaves it set.
    /// </summary>
    public static bool isReplacingURL = false;
    public string addedURL;
    public float addedDurationSec;
    /// <summary>
    /// True from the call to AddVideoFromURL until CreateURLVideo finishes, whichever branch it
    /// takes.
    /// </summary>
    public static bool addingURLVideo = false;

    public void AddVideoFromURL(string replaceURL = null)
    {
        addingURLVideo = true;
        // Only null means a new entry from the input field; any other string, even an empty one,
        // is treated as a replacement.
        if (replaceURL == null)
        {
            var URL = urlInputField.text;
            StartCoroutine(CreateURLVideo(URL, false));
        }
        else
        {
            isReplacingURL = true;
            StartCoroutine(CreateURLVideo(replaceURL, true));
        }
    }

    IEnumerator CreateURLVideo(string URL, bool isReplacement)
    {
        yield return new WaitForEndOfFrame();

        // Set video on testVideoPanel to ensure the video will play
        testVideoPanel.videoPanelHandler.SetVideo(URL);
        // The error flag is read only after this half-second pause, so any error the test load
        // raises within that time decides the outcome.
        yield return new WaitForSeconds(0.5f);

        if (!ModalPanelLog.errorIsDetected)
        {
            addedURL = URL;
            // GetVideoLength is divided by 1000, so a returned 90000 becomes 90 seconds.
            addedDurationSec = testVideoPanel.videoPanelHandler.GetVideoLength() / 1000f;
            isReplacingURL = false;
            testVideoPanel.videoPanelHandler.UnloadVideo();

            testVideoPanel.videoPanelHandler.UnregisterVideoEvents();

            videoPanelController.SetVideo(URL);

            editorUIControl.ResetAllMenuStates();
        }
        else
        {
            if (!isReplacement)
            {
                testVideoPanel.videoPanelHandler.UnloadVideo();
                testVideoPanel.videoPanelHandler.UnregisterVideoEvents();

                DialogManager.Instance.OpenOk("This URL is not valid, please try another.", () =>
                {
                    urlInputField.text = null;
                    ModalPanelLog.errorIsDetected = false;
                }, "OK");
            }
            else
            {
                testVideoPanel.videoPanelHandler.UnloadVideo();
                testVideoPanel.videoPanelHandler.UnregisterVideoEvents();
                // The URL shown is cut to at most 25 characters; Mathf.Min keeps Substring in
                // range, so a 10-character URL is shown whole.
                DialogManager.Instance.OpenOk("The video from the URL: " + URL.Substring(0, Mathf.Min(25, URL.Length)) + "...  does not have a valid link. The URL may have expired or the video has been moved. Please provide a new URL link to the video.", () =>
                {
                    urlInputField.text = null;
                    // For a replacement, the OK callback also reopens the web video entry and the
                    // select-video panel so that a new URL can be given.
                    webVideoButton.onClick.Invoke();
                    editorUIControl.ShowSelectVideoPanel();
                    ModalPanelLog.errorIsDetected = false;
                }, "OK");
            }
        }
        addingURLVideo = false;
    }

    public void EndURLReplacement()
    {
        addedURL = "none added";
        isReplacingURL = false;
    }
}
