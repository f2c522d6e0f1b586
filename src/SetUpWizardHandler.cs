using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using RenderHeads.Media.AVProVideo;

/// <summary>
/// Drives the setup wizard. It asks for the number of screens first, then the layout if there are
/// two screens, then one video type per screen, and records the answers in setUpInformation. For
/// two screens, index 4 holds "Grid" or "Overlay" rather than a type.
/// </summary>
public class SetUpWizardHandler : MonoBehaviour
{
    // UI elements that are public and getting called by listener events
    [SerializeField]
    private GameObject setUpWizard;
    [SerializeField]
    private GameObject videoPanelContainer;
    [SerializeField]
    private VideoPanel[] videoPanels;
    [SerializeField]
    private Button existingPresentationButton;
    [SerializeField]
    private Button newPresentationButton;
    [SerializeField]
    private GameObject newPresentationPanel;
    [SerializeField]
    private Text setUpHeaderText;
    [SerializeField]
    private Button setUpButton1;
    [SerializeField]
    private Button setUpButton2;
    [SerializeField]
    private Button setUpButton3;
    [SerializeField]
    private Button setUpButton4;
    [SerializeField]
    private VideoPanelController videoPanelController;
    [SerializeField]
    private VideoInfoButtonController videoInfoButtonController;
    [SerializeField]
    private Text[] videoTypeTags;
    [SerializeField]
    private UnityEvent onPlaylistVideoAdded;
    [SerializeField]
    private Button webcamButton;
    [SerializeField]
    private Button loadVideoButton;
    [SerializeField]
    private GameObject videoViewportContent;
    [SerializeField]
    private GameObject webCamSelectionPanel;
    [SerializeField]
    private GameObject urlInputPanel;
    [SerializeField]
    private Button zoomMarkButton;
    [SerializeField]
    private GameObject videoPanel1Mask;
    [SerializeField]
    private Image cropAreaBorder;

    // Public variables or references
    public GameObject webcamOptionPrefab;
    public static bool isNewPresentation = false;

    // Variables used to track information within the Set Up Wizard
    public string[] setUpInformation = new string[5]; // This array temporarily holds what the user inputs in the wizard set up portion. It contains: Index 0 - # of screens; Index 1 - 4 - type of each screen
    /// <summary>
    /// Names of the webcams chosen so far, in order. webcamsAdded indexes the newest one.
    /// </summary>
    private List<string> webcamInformation = new List<string>();
    private List<WebCamTexture> textures = new List<WebCamTexture>();
    private int webcamsAdded, iteration; // Variables used to track which webcam stream is being added
    public static bool addingNewWebcam; // Bool used to tell other scripts that a new webcam is being added, which lets them not add the new webcams to story points yet

    private void Awake()
    {
        // The flag is static, so it outlives this object. It is cleared after use, so only the
        // first Awake after it is set runs the setup.
        if (SetUpWizardHandler.isNewPresentation)
        {
            BeginSetUp();
            SetUpWizardHandler.isNewPresentation = false;
        }

        else if (PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.WebGL)) // If it's a WebGL build (BeginSetUp already adds them)
        {
            // On WebGL without a new presentation, this only gathers webcams. The coroutine then
            // closes the wizard itself.
            StartCoroutine(WaitThenGetWebcams()); // Begin adding webcams
        }
    }

    // Used from the start button in the top gree menu. Reenables set up wizard and resets variables and existing presentation / new pres buttopn
    public void BeginSetUp()
    {
        // Set variables and set wizard active
        setUpWizard.SetActive(true);
        iteration = 0;
        webcamsAdded = 0;
        setUpInformation = new string[5];
        webcamInformation = new List<string>();

        // Set layout groups to active and destroy textures for web cams
        videoPanelContainer.GetComponent<VerticalLayoutGroup>().enabled = true;

        // Slots nulled by ConfirmWebcamSelection, and textures already destroyed, test false and
        // are skipped.
        foreach (WebCamTexture texture in textures)
        {
            if (texture) // If there is a WebcamTexture in the list
            {
                texture.Stop();
                Destroy(texture);
            }
        }
        textures.Clear();

        // Destroy webcam stream options except the first and second children, which are the header and existing webcams option
        foreach (Transform child in webCamSelectionPanel.transform)
        {
            // Destroy is deferred to the end of the frame, so children 0 and 1 keep those indexes
            // while this loop runs.
            if (child != webCamSelectionPanel.transform.GetChild(0) && child != webCamSelectionPanel.transform.GetChild(1))
            {
                Destroy(child.gameObject);
            }
        }

        // Reset the initial / New presentation buttons
        existingPresentationButton.gameObject.SetActive(false);
        newPresentationButton.gameObject.SetActive(false);
        newPresentationPanel.SetActive(true);

        // Reset header text and setup button texts
        setUpHeaderText.text = "Select the Number of Screens";
        setUpButton1.GetComponentInChildren<Text>().text = "One";
        setUpButton2.GetComponentInChildren<Text>().text = "Two";
        setUpButton3.GetComponentInChildren<Text>().text = "Three";
        setUpButton4.GetComponentInChildren<Text>().text = "Four";

        // Start get webcams function
        StartCoroutine(WaitThenGetWebcams());
    }

    // Test whether it is on its first number of screens question, or its later video type selection questions
    public void HandleSetUpButtonClick()
    {
        // The clicked object's name selects the answer, so the setup buttons must keep the names
        // "Set Up Button 1" to "4".
        string buttonName = EventSystem.current.currentSelectedGameObject.name;

        if (iteration == 0) // If the set up is the number of screens
        {
            SetNumberOfScreens(buttonName);
        }
        else if (setUpInformation[0] == "2" && iteration == 1 && setUpInformation[4] == null) // If there are two screens, and the screen combination option has not been selected yet
        {
            SelectScreenCombination(buttonName);
            // Returns before the increment, so the layout question uses no screen slot and
            // iteration stays 1 for the first type question.
            return;
        }
        else
        {
            SelectVideoType(buttonName);
        }

        // Checked before the increment. With 3 screens, the types fill [1], [2] and [3], and
        // FinishSetUp runs on the click where iteration is 3.
        if (iteration == System.Convert.ToInt32(setUpInformation[0])) // If the last video type iteration is done
        {
            FinishSetUp();
        }

        iteration++;
    }

    // Edit the header text, setup button text, and setup information array on the question of the number of screens
    private void SetNumberOfScreens(string name)
    {
        // If the name matches no case, the count is 0: every panel is hidden and the next check
        // finishes setup at once.
        int number = 0; // whether or not to toggle the number of active video panels
        switch (name) // Switch on the name of the selected button and write the correct thing
        {
            case "Set Up Button 1": // One screen
                number = 1;
                break;
            case "Set Up Button 2": // Two
                number = 2;
                // The layout is turned off up front. Choosing side by side turns it back on, while
                // overlay leaves it off and stretches both panels.
                videoPanelContainer.GetComponent<VerticalLayoutGroup>().enabled = false;
                break;
            case "Set Up Button 3": // Three
                number = 3;
                break;
            case "Set Up Button 4": // Four
                number = 4;
                break;
        }

        // Edit the set up information
        setUpInformation[0] = number.ToString();
        for (int i = 0; i < videoPanels.Length; i++)
        {
            videoPanels[i].gameObject.SetActive(i < number);
        }

        if (setUpInformation[0] == "2") // If there are two screens, let them select the screen combination
        {
            // Change the set up texts
            setUpHeaderText.text = "Two Screens Side by Side or Overlayed?";
            setUpButton1.GetComponentInChildren<Text>().text = "Side by Side";
            setUpButton2.GetComponentInChildren<Text>().text = "Overlayed";
            // Button 3 is hidden only for the layout question; SelectScreenCombination shows it
            // again.
            setUpButton3.gameObject.SetActive(false);
        }
        else
        {
            // Change the set up text to display video selection seting up
            setUpHeaderText.text = "Select What to Display on Screen " + (iteration + 1);
            setUpButton1.GetComponentInChildren<Text>().text = "Playlist Video";
            setUpButton2.GetComponentInChildren<Text>().text = "Webcam";
            setUpButton3.GetComponentInChildren<Text>().text = "URL Link to Video";
        }

        setUpButton4.gameObject.SetActive(false);
    }

    // Edit the header text, setup button text, and setup information array on the question of the type of a video panel
    private void SelectVideoType(string name)
    {
        switch (name) // Switch on the name of the selected button and write the correct thing
        {
            case "Set Up Button 1": // Playlist video
                onPlaylistVideoAdded.Invoke();
                setUpInformation[iteration] = "Playlist Video";
                break;
            case "Set Up Button 2": // Webcam
                webCamSelectionPanel.SetActive(true);
                setUpInformation[iteration] = "Webcam";
                // Children 0 and 1 are the header and the existing-webcams option, so a count of 2
                // means no stream options are left.
                if (webCamSelectionPanel.transform.childCount == 2) // If there are no more web cam streams that have not been used in the presentation
                {
                    webCamSelectionPanel.SetActive(false);
                    DialogManager.Instance.OpenOk("There are no more webcam streams that have not already been added to the presentation.", null, "OK");
                }
                // ConfirmWebcamSelection calls HandleSetUpButtonClick again, and each call
                // increments, so this decrement makes the index advance once, after a camera is
                // picked. If no streams are left, the same screen is asked again.
                iteration--;
                break;
            case "Set Up Button 3": // URL
                urlInputPanel.gameObject.SetActive(true);
                setUpInformation[iteration] = "URL";
                break;
        }

        // Change header text
        setUpHeaderText.text = "Select What to Display on Screen " + (iteration + 1);
        if (setUpInformation[4] == "Overlay") // If there are two screens overlayed
        {
            setUpHeaderText.text = "Select What to Display on the Transparent, Foreground Screen";
        }
    }

    // Edit the header text, setup button text, and setup information array on the question of seledting the combination of two screens
    private void SelectScreenCombination(string name)
    {
        switch (name) // Switch on the name of the selected button and write the correct thing
        {
            case "Set Up Button 1": // Side by Side
                setUpInformation[4] = "Grid";
                videoPanelContainer.GetComponent<VerticalLayoutGroup>().enabled = true;
                break;
            case "Set Up Button 2": // Overlayed
                setUpInformation[4] = "Overlay";
                // Stretches the first two panels to fill the container completely, so they sit on
                // top of each other.
                for (int i = 0; i <= 1; i++)
                {
                    videoPanelContainer.transform.GetChild(i).GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                    videoPanelContainer.transform.GetChild(i).GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
                    videoPanelContainer.transform.GetChild(i).GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    videoPanelContainer.transform.GetChild(i).GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                    videoPanelContainer.transform.GetChild(i).GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                }
                break;
        }

        // Change header text
        setUpHeaderText.text = "Select What to Display on Screen " + iteration;
        if (setUpInformation[4] == "Overlay") // If there are two screens overlayed
        {
            setUpHeaderText.text = "Select What to Display on the Opaque, Background Screen";
        }

        // Change screen type options
        setUpButton3.gameObject.SetActive(true);
        setUpButton1.GetComponentInChildren<Text>().text = "Playlist Video";
        setUpButton2.GetComponentInChildren<Text>().text = "Webcam";
        setUpButton3.GetComponentInChildren<Text>().text = "URL Link to Video";
    }

    // Get the webcam names available to the computer, and create panels representing the options
    private IEnumerator WaitThenGetWebcams()
    {
        // Create a webcam stream for every webcam option
        for (int i = 0; i < WebCamTexture.devices.Length; i++)
        {
            // Create the webcam stream
            WebCamTexture texture = new WebCamTexture();
            texture.deviceName = WebCamTexture.devices[i].name;
            textures.Add(texture); // Add it to the current list of texture so any still active ones can be stopped easily
            SetUpWizardHandler.addingNewWebcam = true; // Let the webcam error catcher functions know that we're attempting to use webcams now
            texture.Play();  // Play to access the webcam resolutions and fps
            // Gives the stream 0.25 s to start, and gives any error a chance to be flagged, before
            // the option is built.
            yield return new WaitForSeconds(0.25f);

            // errorIsDetected and addingNewWebcam are static flags shared with the error-handling
            // scripts. Both are reset by the end of each device, so the next device starts clean.
            if(ModalPanelLog.errorIsDetected == false) // If there are not necessarily any errors (usually comes up when you open a webcam stream on windows OS but not WebGL
            {
                GameObject option = Instantiate(webcamOptionPrefab); // Create the game object
                // Clones become siblings of the template object.
                option.transform.SetParent(webcamOptionPrefab.transform.parent);
                option.transform.position = webcamOptionPrefab.transform.position;
                option.transform.localScale = Vector3.one;
                option.gameObject.SetActive(true);

                // Set its base texture and name
                option.transform.GetChild(0).GetComponent<DisplayUGUI>()._defaultTexture = texture;
                if (PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.WebGL) == false) // Flip if it's not a webgl build
                {
                    option.transform.GetChild(0).GetComponent<RectTransform>().rotation = new Quaternion(0f, 180f, 0f, 0f);
                }
                // ConfirmWebcamSelection matches on this label, so it must stay equal to the
                // texture's deviceName.
                option.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = texture.deviceName;
            }
            else // If there are errors, turn off the error detector and add an error message for the user
            {
                texture.Stop();
                DialogManager.Instance.noDateLoggedButton.onClick.Invoke();
                ModalPanelLog.errorIsDetected = false;
            }

            SetUpWizardHandler.addingNewWebcam = false;
        }

        // Configures a one-screen setup at iteration 1 and hides the wizard, so the next
        // confirmation fills screen 1.
        if (PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.WebGL)) // If loading a presentation in the web browser, set the index to 1 and close so it can be added
        {
            iteration = 1;
            setUpInformation[0] = "1";
            setUpWizard.gameObject.SetActive(false);
        }
    }

    // Start a webcam stream for the named device and add an option for it to the selection panel
    public void AddWebcamOption(string deviceName)
    {
        // Create the webcam stream and keep it so it can be stopped later
        WebCamTexture stream = new WebCamTexture();
        stream.deviceName = deviceName;
        // Kept in textures so that BeginSetUp stops it. Unlike the device scan, this adds no delay
        // and no error check.
        textures.Add(stream);
        stream.Play();

        // Create the option from the prefab
        GameObject webcamOption = Instantiate(webcamOptionPrefab);
        webcamOption.transform.SetParent(webcamOptionPrefab.transform.parent);
        webcamOption.transform.position = webcamOptionPrefab.transform.position;
        webcamOption.transform.localScale = Vector3.one;
        webcamOption.gameObject.SetActive(true);

        // Show the stream in the option, mirrored outside of webgl builds, and label it
        webcamOption.transform.GetChild(0).GetComponent<DisplayUGUI>()._defaultTexture = stream;
        if (!PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.WebGL))
        {
            webcamOption.transform.GetChild(0).GetComponent<RectTransform>().rotation = new Quaternion(0f, 180f, 0f, 0f);
        }
        webcamOption.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = stream.deviceName;
    }

    // Edit the webcam panel GameObject to show the correct size and image ratios
    private void IsolateRawImage(GameObject go)
    {
        // Set the rect transform of the individual webcam stream objects to be the right size
        go.transform.GetChild(0).GetComponent<RawImage>().SetNativeSize();
        RectTransform rt = go.transform.GetChild(0).GetComponent<RectTransform>();
        rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.anchorMin = new Vector2(0.5f, 0.5f);
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.anchoredPosition3D = new Vector3(0f, 15f, 0f);
        // Keeps the native aspect at a height of 300. For example, a 640x480 native size becomes
        // 400x300.
        float ratio = (rt.sizeDelta.x / rt.sizeDelta.y);
        rt.sizeDelta = new Vector2(300 * ratio, 300);
    }

    // Used from the selection of a webcam stream
    public void ConfirmWebcamSelection()
    {
        // Reads the label of the clicked option, so that object's child 0 must hold the Text.
        webcamInformation.Add(EventSystem.current.currentSelectedGameObject.transform.GetChild(0).GetComponent<Text>().text);
        webCamSelectionPanel.SetActive(false);
        foreach (Transform child in webCamSelectionPanel.transform)
        {
            if (child != webCamSelectionPanel.transform.GetChild(0) && child != webCamSelectionPanel.transform.GetChild(1))
            {
                // Matching is by label, so every option and stream sharing the chosen name is
                // removed.
                if(child.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text == webcamInformation[webcamsAdded]) // If the name of the webcam stream option is the name of the selected webcam
                {
                    // Destroy the option in the webcam selection panel
                    child.transform.GetChild(0).GetComponent<DisplayUGUI>()._defaultTexture = null;
                                        
                    for(int i = 0; i < textures.Count; i++) // Destroys the texture object in the list of active streams
                    {
                        if (textures[i])
                        {
                            if (textures[i].deviceName == webcamInformation[webcamsAdded])
                            {
                                textures[i].Stop();
                                Destroy(textures[i]);
                                // Nulled rather than removed, so the indexes stay valid during the
                                // loop. BeginSetUp skips null slots.
                                textures[i] = null; // Set the value in the list to null but make sure the list still contains that many indexes
                                Destroy(child.gameObject);
                            }
                        }
                    }
                }
            }
        }

        // Add the webcam stream the the proper videopanel
        videoPanelController.SetVideo("Webcam Stream: " + webcamInformation[webcamsAdded]);

        // Advanced only after SetVideo, since it indexes the name just added.
        webcamsAdded++; // Iterate the index
        // This re-entry makes up for the decrement done in SelectVideoType.
        HandleSetUpButtonClick(); // Call the next set up question
    }

    // Continue the set up of the presentation
    private void FinishSetUp()
    {
        // On WebGL, this method does not hide the wizard.
        if (PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.WebGL) == false) // If it's not a webgl build, let the screens animate out before taking away the set up panel and adding the tags
        {
            StartCoroutine(WaitForScreensToAnimateOut());
        }

        // Add the video type tags to each video panel
        for (int i = 0; i < System.Convert.ToInt32(setUpInformation[0]); i++) // For each video panel
        {
            // Tags take the types from [1] to [count], so videoTypeTags needs at least count
            // entries.
            videoTypeTags[i].text = setUpInformation[i + 1];
            videoTypeTags[i].gameObject.SetActive(false);
        }

        if (setUpInformation[0] == "2" && setUpInformation[4] == "Overlay") // If there are two video players being overlayed on top of eachother
        {
            // Set the opaqueness image to be active on the last child of the viewport (the background image)
            Transform videoPanel = videoViewportContent.gameObject.transform.GetChild(videoViewportContent.transform.childCount - 1);
            Transform calibration = videoPanel.gameObject.transform.GetChild(0);
            calibration.gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }

        if (PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.WebGL)) // If it's a webgl build
        {
            zoomMarkButton.interactable = false;
        }
        else if (setUpInformation[0] != "1") // If there are two or more, edit the crop area so it isn't covering what is outside the bounds of the scalable video panel
        {
            // Counts 2 and 3 inset the border 450 from each side and 60 from the top and bottom.
            // Count 4 uses 175 for the sides.
            cropAreaBorder.transform.SetParent(videoPanel1Mask.transform);

            switch (System.Convert.ToInt32(setUpInformation[0]))
            {
                case 2:
                    cropAreaBorder.GetComponent<RectTransform>().offsetMax = new Vector2(-450f, -60f);
                    cropAreaBorder.GetComponent<RectTransform>().offsetMin = new Vector2(450f, 60f);
                    break;
                case 3:
                    cropAreaBorder.GetComponent<RectTransform>().offsetMax = new Vector2(-450f, -60f);
                    cropAreaBorder.GetComponent<RectTransform>().offsetMin = new Vector2(450f, 60f);
                    break;
                case 4:
                    cropAreaBorder.GetComponent<RectTransform>().offsetMax = new Vector2(-175f, -60f);
                    cropAreaBorder.GetComponent<RectTransform>().offsetMin = new Vector2(175f, 60f);
                    break;
            }
        }

        // Reset buttons
        setUpButton1.gameObject.SetActive(true);
        setUpButton2.gameObject.SetActive(true);
        setUpButton3.gameObject.SetActive(true);
        setUpButton4.gameObject.SetActive(true);
    }

    // Waits for 5 frames before setting the set up panel as inactive so the set up panels can properly animate out
    private IEnumerator WaitForScreensToAnimateOut()
    {
        int frames = 5;
        int count = 0;
        // The counter advances only on frames with no submenu open. The wizard therefore hides
        // five such frames after both submenus close, plus one more frame.
        while (count < frames)
        {
            yield return new WaitForEndOfFrame();
            if (webCamSelectionPanel.gameObject.activeSelf || urlInputPanel.gameObject.activeSelf) // If a submenu is active, which would get disabled by the setUpWizard later, enable it next frame
            {
                count--;
            }
            count++;
        }
        yield return new WaitForEndOfFrame();

        // Set the set up wizard to inactive
        setUpWizard.SetActive(false);
    }
}
