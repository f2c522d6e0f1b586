/*
 * Shows live intellimark state and the active panel's marks as text. The text goes to an assigned
 * UI Text every frame, or, when none is assigned, to a full-screen IMGUI label.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntellimarkControllerDebug : MonoBehaviour {

    [SerializeField]
    private IntellimarkController intellimarkController;
    [SerializeField]
    private VideoPanelController videoPanelController;

    [SerializeField]
    private Text text;

    private GUIStyle style;

    void Update () {
        if(text != null) {
            text.text = GetIntellimarkDebugText();
        }
    }

    void OnGUI() {
        if(this.text != null) {
            return;
        }
        // The style is built once: the font is 1/20 of the shorter screen side, so 1080 px gives
        // 54, and it is not recomputed if the screen size changes.
        if(style == null) {
            style = new GUIStyle();
            int minSideLength = Mathf.Min(Screen.width, Screen.height);
            style.fontSize = (int)(minSideLength/20f);
        }

        GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height), GetIntellimarkDebugText(), style);
    }

    private string GetIntellimarkDebugText() {
        string text = string.Empty;
        // Without an intellimark no panel data is read.
        if(intellimarkController.intellimark == null) {
            text = "No intellimark yet";
        } else {
            VideoPanelHandler vph = videoPanelController.GetActivePanelHandler();
            if(vph != null) {
                text += $"checks: {intellimarkController.checks}\n";
                text += $"VideoReady: {videoPanelController.VideoReady}  IsPlaying: {videoPanelController.IsPlaying}\n";
                // Converts panel time from milliseconds to seconds for display.
                text += $"Current time: {vph.GetCurrentTimeMS()/1000f}\nLastTime: {intellimarkController.LastTime}\n";
                text += $"vphTime: {intellimarkController.VphTime}\n";
                VideoMark[] marks = intellimarkController.intellimark.GetMarks(vph.filePath);
                if(marks == null) {
                    text += "Marks is null\n";
                } else {
                    text += $"Mark count: {marks.Length}\n";
                    for (int i = 0; i < marks.Length; ++i) {
                        text += $"{marks[i].ToString()}\n";
                        // Loop marks also show how many times they have fired.
                        if(marks[i].action == MarkType.Loop) {
                            text += $"firedCount: {marks[i].firedCount.ToString()}\n";
                        }
                    }
                }
            } else {
                text += "GetCurrentVideoPanelHandler is null\n";
            }
        }
        
        
        return text;
    }

}
