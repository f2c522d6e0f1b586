// The scene's GameObjects and components (names are unique, so that typed input can name them).
using System;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VideoHopExample
{
    public partial class Scene
    {
        static readonly Type[] ScreenParts = { typeof(DisplayUGUI), typeof(GraphicAlphaSetter), typeof(CanvasGroup), typeof(MediaPlayer), typeof(VideoPanelHandler) };

        void Hierarchy()
        {
            N("Event System", null, typeof(EventSystem), typeof(StandaloneInputModule));
            N("Controllers", null);
            foreach (var n in new[] { "Video Panel Controller:VideoPanelController", "Set Up Wizard Handler:SetUpWizardHandler",
                "Playlist Controller:PlaylistController", "Video List Controller:VideoInfoButtonController",
                "Music List Controller:VideoInfoButtonController", "URL Playlist Entry Handler:URLPlaylistEntryHandler",
                "Editor UI Control:EditorUIControl", "Intellimark Controller:IntellimarkController",
                "Intellimark Info Button Controller:UiIntellimarkInfoButtonController", "Mark Icon Container:MarkIconContainer",
                "Full Screen Handler MM:FullScreenHandler_MM", "Full Screen Handler Holo:FullScreenHandler_Holo",
                "Video Alignment Tool:VideoAlignmentTool", "WebCam Display:WebCamDisplay",
                "Mirror Mimic Function Activator:MirrorMimicFunctionActivator", "Demo Video Handler:DemoVideoHandler",
                "Version Checker:VersionChecker", "Screen Sleep Controller:ScreenSleepController",
                "Platform UI Setup Handler:PlatformUISetupHandler", "Debug Log Messager:DebugLogMessager",
                "Modal Panel Log:ModalPanelLog", "Dialog Manager:DialogManager", "Video File Browser:FileBrowserHandler",
                "Music File Browser:FileBrowserHandler", "Increment Button Text Handler:IncrementButtonTextHandler",
                "Text File Editor:TextFileEditor" })
            {
                var p = n.Split(':');
                N(p[0], "Controllers", typeof(VideoPanelController).Assembly.GetType(p[1]));
            }
            N("Music Player", "Controllers", typeof(MediaPlayer), typeof(VideoPanelHandler));
            N("Duration Checker", "Controllers", typeof(MediaPlayer), typeof(VideoPanelHandler));

            N("Main Canvas", null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            N("Main UI Container", "Main Canvas");
            Stretch(R("Main UI Container"));

            // Top menu
            N("Top Menu", "Main UI Container", typeof(HorizontalLayoutGroup));
            B("New Presentation Menu Button", "Top Menu", "Start");
            B("WebCam Button", "Top Menu", "WebCam");
            B("Video Alignment Button", "Top Menu", "Align");
            B("Shopping Button", "Top Menu", "Shop", true, typeof(WebsiteLinkButton));
            B("Help Button", "Top Menu", "Help");
            B("Update Dialog Button", "Top Menu", "Update Available", false);

            // Left side: the video and music playlists and Mirror Mimic
            B("Left Panel Toggle", "Main UI Container", null, true, typeof(CanvasGroup), typeof(ToggleHandler));
            N("Left Panel Toggle Icon", "Left Panel Toggle", typeof(Image));
            N("Left Panel", "Main UI Container", typeof(Image));
            N("Video List", "Left Panel");
            T("Video List Title", "Video List", "Playlist");
            N("Video List Content", "Video List", typeof(VerticalLayoutGroup));
            ListItem("Video List Item", "Video List Content", true);
            B("Remove All Videos Button", "Video List", "Remove All");
            N("Music List", "Left Panel");
            B("Load Music Button", "Music List", "Add Music");
            S("Music Slider", "Music List", 0, 0, 0);
            N("Music List Content", "Music List", typeof(VerticalLayoutGroup));
            ListItem("Music List Item", "Music List Content", false);
            N("Mirror Mimic Panel", "Left Panel");
            MirrorMimicButton("Video");
            MirrorMimicButton("Webcam");
            S("Webcam Alpha Slider", "Mirror Mimic Panel", 0, 1, 0.5f);

            // Right side: adding videos and intellimarks
            B("Right Panel Toggle", "Main UI Container", null, true, typeof(CanvasGroup), typeof(ToggleHandler));
            N("Right Panel Toggle Icon", "Right Panel Toggle", typeof(Image));
            N("Right Panel", "Main UI Container", typeof(Image));
            B("Add Video Button", "Right Panel", "Add Video");
            N("Select Video Panel", "Right Panel", typeof(Image));
            B("Local File Tab Button", "Select Video Panel", "Local File");
            B("Web Video Button", "Select Video Panel", "Web Video");
            N("Local File Address Container", "Select Video Panel", typeof(AddressInputContainer));
            I("Local File Address Input", "Local File Address Container");
            B("Load Video Button", "Local File Address Container", "Browse");
            Off("URL Address Container", "Select Video Panel", typeof(AddressInputContainer));
            I("URL Input Field", "URL Address Container");
            B("Apply Button", "Select Video Panel", "Apply");
            B("Cancel Add Video Button", "Select Video Panel", "Cancel");
            N("Intellimark Buttons", "Right Panel", typeof(VerticalLayoutGroup));
            foreach (var m in new[] { "Speed", "Pause", "Zoom", "Jump", "Loop" }) B(m + " Mark Button", "Intellimark Buttons", m);
            B("Marks Button", "Intellimark Buttons", "Marks");

            // The screens
            N("Video Area", "Main UI Container");
            Stretch(R("Video Area"));
            N("Video Panel Container", "Video Area", typeof(VerticalLayoutGroup));
            Stretch(R("Video Panel Container"));
            for (int i = 1; i <= 4; i++) VideoPanel("Video Panel " + i, "Video Panel Container", i == 1, true);
            Off("Audio File Image", "Video Area", typeof(RawImage));
            Off("Loading Icon", "Video Area", typeof(Image), typeof(LoadingIconAnimator));
            Off("Scrub Time Display", "Video Area", typeof(Image));
            T("Scrub Time Display Text", "Scrub Time Display", "");
            Off("Crop Area Border", "Video Area", typeof(Image), typeof(CropAndZoomHandler));
            N("Zoom Mark Crop Area", "Crop Area Border", typeof(Image), typeof(CropAndZoomHandler));
            foreach (var h in CropHandles) N(h, "Crop Area Border", typeof(Image));
            Off("Alignment Marker", "Video Area", typeof(Image), typeof(EventTrigger), typeof(EventListenerPlatformSpecific));
            N("Watermark", "Video Area", typeof(Image));
            B("Click To Show Playback Controls", "Video Area", null, true, typeof(CanvasGroup), typeof(FullscreenControlsFadeController));
            N("Hover To Show Playback Controls", "Video Area", typeof(Image), typeof(CanvasGroup), typeof(PlaybackHoverController));

            // Playback controls
            B("Playback Controls", "Main UI Container", null, true, typeof(CanvasGroup));
            N("Play Pause Toggle", "Playback Controls", typeof(Image), typeof(Toggle), typeof(UiToggleSpriteSwitcher));
            N("Pause Icon", "Play Pause Toggle", typeof(Image));
            N("Play Icon", "Play Pause Toggle", typeof(Image));
            B("Stop Button", "Playback Controls", "Stop");
            B("Previous Video Button", "Playback Controls", "Previous");
            B("Next Video Button", "Playback Controls", "Next");
            B("Rewind Button", "Playback Controls", "Rewind");
            B("Fast Forward Button", "Playback Controls", "Fast Forward");
            B("Increment Backward Button", "Playback Controls", "-1", true, typeof(IncrementalScrubHandler));
            B("Increment Forward Button", "Playback Controls", "+1", true, typeof(IncrementalScrubHandler));
            N("Video Slider Container", "Playback Controls");
            S("Seek Slider", "Video Slider Container", 0, 0, 0).gameObject.AddComponent<IncrementalScrubHandler>();
            N("Time Counter Container", "Playback Controls");
            T("Video Time Counter", "Time Counter Container", "00:00.00 / 00:00.00");
            B("Fullscreen Button", "Playback Controls");
            N("Fullscreen Icon", "Fullscreen Button", typeof(Image));
            Off("Windowed Icon", "Fullscreen Button", typeof(Image));
            N("Marker Bar", "Main UI Container", typeof(Image));
            N("Marker Bar Background", "Marker Bar", typeof(Image));
            N("Marker Container", "Marker Bar");
            Off("Fullscreen Container", "Main Canvas", typeof(Image), typeof(CanvasGroup), typeof(UiFadeController));

            // Set-up wizard and its sub panels
            N("Set Up Wizard", "Main Canvas", typeof(Image));
            T("Set Up Header Text", "Set Up Wizard", "Welcome to VideoHOP");
            B("Existing Presentation Button", "Set Up Wizard", "Existing Presentation");
            B("New Presentation Button", "Set Up Wizard", "New Presentation");
            Off("New Presentation Panel", "Set Up Wizard");
            string[] counts = { "One", "Two", "Three", "Four" };
            for (int i = 1; i <= 4; i++) B("Set Up Button " + i, "New Presentation Panel", counts[i - 1]);
            Off("Webcam Selection Panel", "Main Canvas", typeof(Image));
            T("Webcam Selection Header", "Webcam Selection Panel", "Select a Webcam");
            // Child 1, the existing option: the template of the options made per webcam (child 0 its stream, child 1
            // its button whose child 0 is the name: the wizard reads both through these indices)
            Off("Webcam Option", "Webcam Selection Panel");
            N("Webcam Option Preview", "Webcam Option", typeof(DisplayUGUI));
            B("Webcam Option Button", "Webcam Option");
            T("Webcam Option Name", "Webcam Option Button", "");
            Off("URL Input Panel", "Main Canvas", typeof(Image));
            I("Wizard URL Input Field", "URL Input Panel");
            B("Wizard URL Add Button", "URL Input Panel", "Add");

            // Intellimark dialogues: children 0-5 are read by index (UiConfirmDialogue, VideoAlignmentTool)
            N("Mark Confirm Dialogue", "Main Canvas", typeof(Image), typeof(IntellimarkConfirmDialogue));
            T("Mark Confirm Message", "Mark Confirm Dialogue", "");
            D("Speed Selection Dropdown", "Mark Confirm Dialogue", "0.25x", "0.5x", "0.75x", "1.25x", "1.5x", "2x");
            D("Zoom Selection Dropdown", "Mark Confirm Dialogue", "1x", "1.25x", "1.5x", "1.75x", "2x", "2.5x", "3x", "4x", "6x", "8x", "Area");
            D("Loop Count Dropdown", "Mark Confirm Dialogue", "1", "2", "3", "4", "5", "10");
            B("Mark Confirm Button", "Mark Confirm Dialogue", "Confirm");
            B("Mark Cancel Button", "Mark Confirm Dialogue", "Cancel");
            Off("Marks Dialog", "Main Canvas", typeof(Image));
            B("Close Marks Dialog Button", "Marks Dialog", "Close");
            N("Mark Listing Content", "Marks Dialog", typeof(VerticalLayoutGroup));
            N("Mark Listing", "Mark Listing Content", typeof(Image), typeof(IntellimarkInfoButton));
            N("Mark Listing Icon", "Mark Listing", typeof(Image));
            T("Mark Listing Information", "Mark Listing", "");
            T("Mark Listing File Name", "Mark Listing", "");
            B("Mark Listing Remove Button", "Mark Listing", "Remove");
            B("Mark Listing Edit Button", "Mark Listing", "Edit");
            N("Intellimark Debug", "Main Canvas", typeof(IntellimarkControllerDebug));
            T("Intellimark Debug Text", "Intellimark Debug", "");

            // Other panels and dialogs
            Off("Entry Options Panel", "Main Canvas", typeof(Image));
            B("Close Options Button", "Entry Options Panel", "Close");
            Off("Help Panel", "Main Canvas", typeof(Image), typeof(HelpPanelHandler));
            B("Demo Video Button", "Help Panel", "Demo Video");
            B("Feedback Button", "Help Panel", "Feedback");
            B("Website Button", "Help Panel", "Website");
            B("Close Help Button", "Help Panel", "Close");
            Off("Update Panel", "Main Canvas", typeof(Image));
            T("Update Panel Header", "Update Panel", "");
            B("Close Update Panel Button", "Update Panel", "Close");
            Off("OK Dialog", "Main Canvas", typeof(Image));
            T("OK Dialog Message", "OK Dialog", "");
            B("OK Dialog Button", "OK Dialog", "OK");
            Off("Yes No Dialog", "Main Canvas", typeof(Image));
            T("Yes No Dialog Message", "Yes No Dialog", "");
            B("Yes Button", "Yes No Dialog", "Yes");
            B("No Button", "Yes No Dialog", "No");
            B("No Data Logged Button", "Main Canvas", null, false);
            Off("Error Panel", "Main Canvas", typeof(Image));
            T("Error Panel Message", "Error Panel", "No data could be logged: a webcam stream could not be started.");
            B("Error Panel OK Button", "Error Panel", "OK");
            N("Test Video Panel Container", "Main Canvas", typeof(CanvasGroup));
            VideoPanel("Test Video Panel", "Test Video Panel Container", true, false);
            I("Text File Field", "Main Canvas");

            // The in-app file browser (mobile)
            Off("File Browser", "Main Canvas", typeof(Image), typeof(uFileBrowser.FileBrowser));
            T("Title", "File Browser", "");
            B("UpButton", "File Browser", "Up");
            N("BookMarks", "File Browser", typeof(VerticalLayoutGroup));
            N("Files", "File Browser", typeof(VerticalLayoutGroup));
            I("NameInput", "File Browser");
            D("FileType", "File Browser");
            B("OK", "File Browser", "OK");
            B("Cancel", "File Browser", "Cancel");

            // The Holo layout's own full screen
            N("Holo Layout", "Main Canvas");
            N("Holo Background", "Holo Layout", typeof(Image));
            N("Holo Video Container", "Holo Layout");
            N("Holo Fullscreen Container", "Holo Layout", typeof(CanvasGroup));
            N("Holo Watermark", "Holo Layout", typeof(Image));
            N("Holo Bottom Panel", "Holo Layout", typeof(Image));
            N("Holo Marker And Timestamp Panel", "Holo Layout");
            B("Holo Fullscreen Button", "Holo Layout", "Holo Fullscreen");
        }

        static readonly string[] CropHandles = { "NW Corner", "NE Corner", "SW Corner", "SE Corner", "North Side", "South Side", "West Side", "East Side" };

        // A screen: panel (VideoPanel) > [0] calibration (its child 1: the opaque backdrop shown under an overlay),
        // [1] mask > screen (the mask's only child: VideoAlignmentTool moves child 0), [2] video type tag
        void VideoPanel(string name, string parent, bool active, bool draggable)
        {
            Make(name, parent, active, new[] { typeof(VideoPanel) });
            Stretch(R(name));
            N(name + " Calibration", name);
            Stretch(R(name + " Calibration"));
            N(name + " Calibration Frame", name + " Calibration", typeof(Image));
            Off(name + " Backdrop", name + " Calibration", typeof(Image));
            N(name + " Mask", name, typeof(Image), typeof(Mask));
            Center(R(name + " Mask"), 1420, 968);
            var screen = N(name + " Screen", name + " Mask", ScreenParts);
            if (draggable) screen.AddComponent<DragAndDropHandler>();
            Stretch(R(screen));
            if (draggable) Off("Video Type Tag " + name.Substring(name.Length - 1), name, typeof(Text));
        }

        // A playlist entry template (inactive, the list's first child). VideoInfoButton finds "Volume Slider",
        // "Remove Button" and "Rename Input Field" by name; InfoButtonOptionsPanelActivator reads child 0 (line edit).
        void ListItem(string name, string parent, bool draggable)
        {
            var go = Off(name, parent, typeof(Image), typeof(Button), typeof(CanvasGroup), typeof(MediaPlayer), typeof(VideoListItem),
                typeof(InfoButtonOptionsPanelActivator), typeof(ActiveButtonTracker));
            if (draggable) go.AddComponent<DragAndDropHandler>();
            N(name + " Line Edit", go, typeof(Image));
            N(name + " Thumbnail", go, typeof(RawImage));
            T(name + " Title", go, "");
            I("Rename Input Field", go);
            S("Volume Slider", go, 0, 1, draggable ? 1f : 0.5f);
            B("Remove Button", go, "X");
            B("Rename Button", go, "Rename");
            S(name + " Progress", go, 0, 1, 0);
            Off(name + " Selected Frame", go, typeof(Image));
            Off(name + " Audio Icon", go, typeof(Image));
            Off(name + " Video Icon", go, typeof(Image));
            Off(name + " Waveform Panel", go, typeof(Image));
        }

        // Mirror Mimic's background video / webcam button: VideoInfoButtonController reads children 0, 1, 3 and 9.
        void MirrorMimicButton(string kind)
        {
            string b = "Mirror Mimic " + kind + " Button";
            B(b, "Mirror Mimic Panel", null, true, typeof(CanvasGroup));
            Off(b.Replace("Button", "Thumbnail"), b, typeof(RawImage));
            N(b.Replace("Button", "Placeholder"), b, typeof(Image));
            N(b.Replace("Button", "Frame"), b, typeof(Image));
            T(b.Replace("Button", "Title"), b, kind == "Video" ? "Background Video" : "Webcam");
            for (int i = 4; i <= 8; i++) N(b.Replace("Button", "Part " + i), b, typeof(Image));
            B(b.Replace("Button", "Remove Button"), b, "X", false);
        }
    }
}
