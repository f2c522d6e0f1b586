using UnityEngine;
using UnityEngine.UI;

public class WebCamDisplay : MonoBehaviour
{
    [SerializeField]
    private GameObject webCamSelectionPanel;
    [SerializeField]
    private SetUpWizardHandler setUpWizardHandler;
    [SerializeField]
    private Texture2D blackTexture;

    //Adds a new webcam to the presentation when the user clicks the WebCam button
    //Shows the webcam selection panel, or a popup if no webcams are left to add
    public void ShowWebCamSelection()
    {
        // Exactly two children is read as no webcam options left to add.
        if (webCamSelectionPanel.transform.childCount == 2)
        {
            DialogManager.Instance.OpenOk("There are no more webcam streams that have not already been added to the presentation.", null, "OK");
        }
        else
        {
            webCamSelectionPanel.SetActive(true);
        }
    }

    //Sets the webcam texture to the selected canvas
    public static void Set(VideoPanel panel, WebCamTexture tex)
    {
        panel.displayUGui._defaultTexture = tex;

        if (!PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Runtime))
        {
            // A quaternion with only y set and w zero is a half turn about Y, which mirrors the
            // image left to right. Mobile keeps the display unrotated.
            panel.displayUGui.rectTransform.rotation = new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);
        }
        tex.Play();
    }

    //Removes the webcam from the panel and makes it selectable again in the set up wizard
    public void RemoveWebCam(VideoPanel panel, WebCamTexture tex)
    {
        // The name is read before Clear destroys the texture. It drops the first character, so the
        // name needs at least one.
        string camName = tex.name.Substring(1);
        // Setting black first makes Clear's equality check fail, so the panel keeps black instead
        // of null.
        panel.displayUGui._defaultTexture = blackTexture;
        Clear(panel, tex);
        setUpWizardHandler.AddWebcamOption(camName);
    }

    //Sets Video Panel to Clear
    public static void Clear(VideoPanel panel, WebCamTexture tex)
    {
        if (panel.displayUGui._defaultTexture == tex)
        {
            panel.displayUGui._defaultTexture = null;
        }
        tex.Stop();
        panel.displayUGui.rectTransform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        // Destroy is deferred until the end of the frame.
        GameObject.Destroy(tex);
        tex = null;
    }
}
