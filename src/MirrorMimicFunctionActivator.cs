using UnityEngine;

public class MirrorMimicFunctionActivator : MonoBehaviour
{
    [SerializeField]
    private VideoPanelController videoPanelController;

    [SerializeField]
    private WebCamDisplay webCamDisplay;

    //Stops the webcam shown on a screen; it becomes selectable again in the set up wizard
    public void StopCurrentWebcam()
    {
        foreach (VideoPanel panel in videoPanelController.videoPanels)
        {
            WebCamTexture webcam = panel.displayUGui._defaultTexture as WebCamTexture;
            if (webcam != null)
            {
                webCamDisplay.RemoveWebCam(panel, webcam);
                return;
            }
        }
    }
}
