using RenderHeads.Media.AVProVideo;
using UnityEngine;

public class VideoPanel : MonoBehaviour
{
    // What the screen shows (a video or its default texture, e.g. a webcam)
    public DisplayUGUI displayUGui;

    // Plays the videos of this screen
    public VideoPanelHandler videoPanelHandler;

    // The screen's alpha setter, also the object that is scaled for zoom
    public GraphicAlphaSetter videoScreenTransparency;

    // Mask around the screen
    public RectTransform maskRect;
}
