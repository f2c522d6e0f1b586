using UnityEngine;

public class DemoVideoHandler : MonoBehaviour
{
    [SerializeField]
    private VideoPanelController videoPanelController;

    // Address of the media server the demo video is served from
    [SerializeField]
    private string mediaServerAddress = "https://media.videostudio.example/videohop";

    [SerializeField]
    private string demoVideoFileName = "VideoHOP_Demo.mp4";

    //Builds the demo video's address on the media server and plays it on the screens
    public void generateMediaServerAddressTest()
    {
        string address = mediaServerAddress.TrimEnd('/') + "/" + demoVideoFileName;
        videoPanelController.SetVideo(address);
    }
}
