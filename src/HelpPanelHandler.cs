/*
 * Button handlers for a help panel: one starts a demo video through the linked handler, and the
 * others open a mail link and a web page.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPanelHandler : MonoBehaviour
{
    [SerializeField]
    DemoVideoHandler demoVideoHandler;

    public void PlayDemoVideo() {
        demoVideoHandler.generateMediaServerAddressTest();
    }

    public void SendFeedback() {
        Application.OpenURL("mailto:info@videostudio.example");
    }

    public void DirectToWebsite() {
        Application.OpenURL("https://www.videostudio.example/videohop.html");
    }
}
