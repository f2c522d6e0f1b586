// The scene's serialized fields (set by name) and persistent listeners (as wired in the inspector), as tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UObject = UnityEngine.Object;

namespace VideoHopExample
{
    public partial class Scene
    {
        const string Panels = "Video Panel 1|Video Panel 2|Video Panel 3|Video Panel 4";
        const string Drag = "videoPanelController; setUpWizardHandler; rightPanelToggle; " +
            "leftPanelToggle; clickToShowPlaybackControls; playbackControls; " +
            "hoverToShowPlaybackControls; mainCanvas";
        const string Desktops = "WindowsPlayer|OSXPlayer|LinuxPlayer|WindowsEditor|OSXEditor|LinuxEditor";

        // Sets "field=value; ..." on the object's component that has each field. Values by the field's type: an object's
        // name (GameObject, or its component of the field's type), names split by '|' for arrays, else a literal.
        void Bind(string obj, string specs)
        {
            var go = named[obj];
            foreach (var spec in specs.Split(';'))
            {
                int eq = spec.IndexOf('=');
                string name = (eq < 0 ? spec : spec.Substring(0, eq)).Trim();
                string value = eq < 0 ? Words(name) : spec.Substring(eq + 1).Trim();
                var c = go.GetComponents<Component>().FirstOrDefault(x => Field(x.GetType(), name) != null);
                if (c == null) throw new MissingFieldException(obj, name);
                var f = Field(c.GetType(), name);
                f.SetValue(c, Value(f.FieldType, value));
            }
        }

        // "videoPanel1Mask" -> "video Panel 1 Mask" (names are looked up ignoring case)
        static string Words(string field)
        {
            string w = Regex.Replace(field.TrimStart('_'), "([a-z0-9])([A-Z])", "$1 $2");
            return Regex.Replace(Regex.Replace(w, "([A-Z])([A-Z][a-z])", "$1 $2"), "([a-zA-Z])([0-9])", "$1 $2");
        }

        // The fields of the program's components that are still empty and name an object of the scene by their words
        // ("seekSlider" -> "Seek Slider") are set to it (or to its component of the field's type).
        void BindByName()
        {
            foreach (var c in Root.GetComponentsInChildren<Component>(true))
            {
                if (c.GetType().Assembly != typeof(VideoPanelController).Assembly) continue;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) as UObject != null) continue;
                        GameObject go;
                        if (!named.TryGetValue(Words(f.Name), out go)) continue;
                        if (f.FieldType == typeof(GameObject)) f.SetValue(c, go);
                        else if (typeof(Component).IsAssignableFrom(f.FieldType) && go.GetComponent(f.FieldType) != null) f.SetValue(c, go.GetComponent(f.FieldType));
                    }
            }
        }

        object Value(Type t, string v)
        {
            if (t.IsArray)
            {
                var parts = v.Length == 0 ? new string[0] : v.Split('|');
                var a = Array.CreateInstance(t.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(Value(t.GetElementType(), parts[i].Trim()), i);
                return a;
            }
            if (t == typeof(string)) return v;
            if (t == typeof(GameObject)) return named[v];
            if (typeof(Component).IsAssignableFrom(t)) return named[v].GetComponent(t) ?? throw new InvalidOperationException(v + " has no " + t.Name);
            if (t.IsEnum) return Enum.Parse(t, v);
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        static readonly object Dynamic = new object();

        // A persistent listener: src's event (a field or property of one of its components) calls dst's method (of the
        // GameObject or one of its components; a property name means its setter) with the event's arguments or with arg.
        void W(string src, string evt, string dst, string method, object arg = null) { Listen(Event(src, evt), dst, method, arg); }
        void W(string src, string evt, string dst, string method) { Listen(Event(src, evt), dst, method, Dynamic); }

        UnityEventBase Event(string src, string evt)
        {
            foreach (var c in named[src].GetComponents<Component>())
            {
                var f = Field(c.GetType(), evt);
                if (f != null && typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) return Ev<UnityEventBase>(c, evt);
                var p = c.GetType().GetProperty(evt);
                if (p != null && typeof(UnityEventBase).IsAssignableFrom(p.PropertyType)) return (UnityEventBase)p.GetValue(c);
            }
            throw new MissingMemberException(src, evt);
        }

        void Listen(UnityEventBase e, string dst, string method, object arg)
        {
            Type[] args = EventArgs(e.GetType());
            bool fixedArg = arg != Dynamic;
            var targets = new List<UObject> { named[dst] };
            targets.AddRange(named[dst].GetComponents<Component>());
            foreach (var t in targets)
            {
                var ms = t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == method || m.Name == "set_" + method).ToList();
                var m2 = fixedArg ? ms.FirstOrDefault(m => m.GetParameters().Length == 1)
                    : ms.FirstOrDefault(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args)) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (m2 == null) continue;
                var ps = m2.GetParameters().Select(p => p.ParameterType).ToArray();
                var dt = ps.Length == 0 ? typeof(UnityAction) : new[] { typeof(UnityAction<>), typeof(UnityAction<,>), typeof(UnityAction<,,>) }[ps.Length - 1].MakeGenericType(ps);
                var d = Delegate.CreateDelegate(dt, t, m2);
                MethodInfo add;
                if (!fixedArg) add = ps.Length == 0 ? typeof(UnityEventBase).GetMethod("AddPersistentListener", new[] { dt }) : e.GetType().GetMethod("AddPersistentListener", new[] { dt });
                else if (typeof(UObject).IsAssignableFrom(ps[0]))
                    add = typeof(UnityEventBase).GetMethods().First(x => x.Name == "AddPersistentListener" && x.IsGenericMethodDefinition).MakeGenericMethod(ps[0]);
                else add = typeof(UnityEventBase).GetMethod("AddPersistentListener", new[] { dt, ps[0] });
                add.Invoke(e, fixedArg ? new[] { d, arg } : new object[] { d });
                return;
            }
            throw new MissingMethodException(dst, method);
        }

        static Type[] EventArgs(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.Namespace == "UnityEngine.Events") return t.GetGenericArguments();
            return new Type[0];
        }

        void Fields(Settings settings)
        {
            // Fields whose words name their object ("seekSlider": "Seek Slider") are set by BindByName; these differ.
            var defaultTex = Tex("Default Screen");
            foreach (var mp in Root.GetComponentsInChildren<MediaPlayer>(true)) mp.m_VideoLocation = MediaPlayer.FileLocation.AbsolutePathOrURL;
            foreach (var p in Panels.Split('|').Concat(new[] { "Test Video Panel" }))
            {
                string sc = p + " Screen";
                C<MediaPlayer>(sc).m_AutoOpen = C<MediaPlayer>(sc).m_AutoStart = false;
                C<DisplayUGUI>(sc)._defaultTexture = defaultTex;
                Bind(sc, "_mediaPlayer=" + sc + "; videoDisplay=" + sc + "; mediaPlayer=" + sc + "; display=" + sc);
                Bind(p, "displayUGui=" + sc + "; videoPanelHandler=" + sc + "; videoScreenTransparency=" + sc + "; maskRect=" + p + " Mask");
                if (this[sc].GetComponent<DragAndDropHandler>() != null) Bind(sc, Drag);
            }
            C<CanvasGroup>("Test Video Panel Container").alpha = 0;
            Bind("Music Player", "mediaPlayer=Music Player");
            Bind("Duration Checker", "mediaPlayer=Duration Checker");
            Bind("Video Panel Controller", "videoPanels=" + Panels + "; intellimarkButtons=Speed Mark Button|Pause Mark Button|Zoom Mark Button|Jump Mark Button|Loop Mark Button; " +
                "videoInfoButtonController=Video List Controller; videoPanel1=Video Panel 1 Screen; addVideoApplyButton=Apply Button; " +
                "addressContainers=Local File Address Container|URL Address Container; uiConfirmDialoguePanel=Mark Confirm Dialogue; maxLengthVideoPanelHandler=Video Panel 1 Screen");
            Bind("Local File Address Container", "input=Local File Address Input");
            Bind("URL Address Container", "input=URL Input Field");
            Bind("Set Up Wizard Handler", "videoPanels=" + Panels + "; videoInfoButtonController=Video List Controller; webcamButton=WebCam Button; " +
                "videoTypeTags=Video Type Tag 1|Video Type Tag 2|Video Type Tag 3|Video Type Tag 4; videoViewportContent=Video Panel Container; " +
                "webCamSelectionPanel=Webcam Selection Panel; cropAreaBorder=Crop Area Border; webcamOptionPrefab=Webcam Option");
            Bind("Playlist Controller", "playlistHandler=Music Player; fileDurationChecker=Duration Checker; audioSlider=Music Slider");
            var waveform = Tex("Waveform");
            foreach (var l in new[] { "Video", "Music" })
            {
                string it = l + " List Item";
                Bind(l + " List Controller", "listItemPrefab=" + it + "; intellimarkInfoButtonController=Intellimark Info Button Controller; " +
                    "mirrorMimicVideoInfoButton=Mirror Mimic Video Button; mirrorMimicWebcamInfoButton=Mirror Mimic Webcam Button");
                Set(C<VideoInfoButtonController>(l + " List Controller"), "waveformImage", waveform);
                Bind(it, "MediaPlayer=" + it + "; ThumbnailImage=" + it + " Thumbnail; PlayButton=" + it + "; TitleText=" + it + " Title; ProgressSlider=" + it + " Progress; " +
                    "SelectedFrame=" + it + " Selected Frame; AudioIcon=" + it + " Audio Icon; VideoIcon=" + it + " Video Icon; WaveformPanel=" + it + " Waveform Panel; " +
                    "videoInfoButtonsPanel=Video List; markInfoButtonsPanel=Marks Dialog; optionsPanel=Entry Options Panel");
                C<VideoListItem>(it).NormalColor = Color.white;
                C<VideoListItem>(it).SelectedColor = new Color(0.5f, 0.8f, 1f, 1f);
                if (this[it].GetComponent<DragAndDropHandler>() != null) Bind(it, Drag);
            }
            Bind("URL Playlist Entry Handler", "testVideoPanel=Test Video Panel");
            Bind("Editor UI Control", "zoomCropArea=Crop Area Border; otherMenus=Entry Options Panel|Marks Dialog");
            Bind("Intellimark Controller", "confirmDialogue=Mark Confirm Dialogue; cropArea=Crop Area Border");
            Stretch(R("Crop Area Border"));
            R("Crop Area Border").offsetMin = new Vector2(300, 200);
            R("Crop Area Border").offsetMax = new Vector2(-300, -200);
            Stretch(R("Zoom Mark Crop Area"));
            Bind("Intellimark Info Button Controller", "listingTemplate=Mark Listing");
            Bind("Mark Listing", "iconImage=Mark Listing Icon; information=Mark Listing Information; fileName=Mark Listing File Name; " +
                "removeButton=Mark Listing Remove Button; editButton=Mark Listing Edit Button");
            Set(C<MarkIconContainer>("Mark Icon Container"), "markIcons", new[] { "Speed", "Zoom", "Crop", "Jump", "Loop", "Pause", "Jump End", "Loop End" }.Select(n =>
            {
                var sprite = Sprite.Create(Tex(n + " Mark Icon", 8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
                return new MarkIcon { name = n, icon = sprite, labelFormat = n + " at {0}", markType = (MarkType)Enum.Parse(typeof(MarkType), n.Split(' ')[0]),
                    position = n.EndsWith(" End") ? MarkIcon.Position.End : MarkIcon.Position.Start };
            }).ToArray());
            Bind("Mark Confirm Dialogue", "speedSelectionDropdownValues=0.25|0.5|0.75|1.25|1.5|2; zoomSelectionDropdownValues=1|1.25|1.5|1.75|2|2.5|3|4|6|8|100; " +
                "loopCountSelectionDropdown=Loop Count Dropdown; loopCountSelectionValues=1|2|3|4|5|10; cropAreaBorder=Crop Area Border; " +
                "playbackButtons=Stop Button|Previous Video Button|Next Video Button|Rewind Button|Fast Forward Button|Increment Backward Button|Increment Forward Button; " +
                "dialoguePanel=Mark Confirm Dialogue; messageText=Mark Confirm Message; confirmButton=Mark Confirm Button; cancelButton=Mark Cancel Button; markController=Intellimark Controller");
            Bind("Intellimark Debug", "text=Intellimark Debug Text");
            var cursors = new[] { "Move", "Resize NW-SE", "Resize NE-SW", "Resize Vertical", "Resize Horizontal" }.Select(n => Tex(n + " Cursor")).ToArray();
            foreach (var n in new[] { "Crop Area Border", "Zoom Mark Crop Area" })
            {
                Bind(n, "cropAreaBorder=Crop Area Border; videoPanelMask=Video Panel 1 Mask");
                Set(C<CropAndZoomHandler>(n), "pointerTextures", cursors);
            }
            Bind("Video Alignment Tool", "videoPanelMask=Video Panel 1 Mask; fullScreenButton=Fullscreen Button; intellimarkConfirmDialogue=Mark Confirm Dialogue; containerAddApplies=Mark Confirm Dialogue; " +
                "videoPreview=Mirror Mimic Video Thumbnail; webcamIcon=Mirror Mimic Webcam Thumbnail; videoPanelDisplayUGUI=Video Panel 1 Screen; " +
                "backgroundVideoButton=Mirror Mimic Video Button; webcamButton=Mirror Mimic Webcam Button");
            Set(C<VideoAlignmentTool>("Video Alignment Tool"), "dragCursor", Tex("Drag Cursor"));
            Center(R("Alignment Marker"), 40, 40);
            Bind("Alignment Marker", "platforms=" + Desktops);
            Bind("Full Screen Handler MM", "playbackControlsPanel=Playback Controls; videoPanelContainer=Video Area; " +
                "fullscreenControlsFadeController=Click To Show Playback Controls; uiFadeController=Fullscreen Container");
            Bind("Click To Show Playback Controls", "uiFadeController=Fullscreen Container");
            Stretch(R("Fullscreen Container"));
            Bind("Full Screen Handler Holo", "background=Holo Background; videoContainer=Holo Video Container; fsContainer=Holo Fullscreen Container; " +
                "watermark=Holo Watermark; bottomPanel=Holo Bottom Panel; markerAndTimestampPanel=Holo Marker And Timestamp Panel");
            var holo = C<FullScreenHandler_Holo>("Full Screen Handler Holo");
            Set(holo, "backgroundColorFullScreen", Color.black);
            Layout(R("Holo Video Container"), Vector2.zero, Vector2.one, new Vector2(-400, -200), new Vector2(0, 50));
            Layout(R("Holo Watermark"), new Vector2(1, 0), new Vector2(1, 0), new Vector2(90, 90), new Vector2(-45, 45));
            Layout(R("Holo Bottom Panel"), Vector2.zero, new Vector2(1, 0), new Vector2(0, 120), new Vector2(0, 60));
            Layout(R("Holo Marker And Timestamp Panel"), Vector2.zero, new Vector2(1, 0), new Vector2(0, 40), new Vector2(0, 140));
            var fs = this["Holo Fullscreen Container"].transform;
            Set(holo, "videoContainerFS", Info(Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, null));
            Set(holo, "watermarkFS", Info(new Vector2(-90, 135), new Vector2(0, 225), new Vector2(90, 90), new Vector2(-45, 180), null));
            Set(holo, "bottomPanelFS", Info(Vector2.zero, new Vector2(0, 120), new Vector2(0, 120), new Vector2(0, 60), fs));
            Set(holo, "markerAndTimestampPanelFS", Info(new Vector2(0, 120), new Vector2(0, 160), new Vector2(0, 40), new Vector2(0, 140), fs));
            Bind("Left Panel Toggle", "panel=Left Panel");
            Bind("Right Panel Toggle", "panel=Right Panel");
            if (!string.IsNullOrEmpty(settings.MediaServer)) Bind("Demo Video Handler", "mediaServerAddress=" + settings.MediaServer);
            Bind("Version Checker", "updatePanelHeaderText=Update Panel Header");
            if (!string.IsNullOrEmpty(settings.UpdateUrl)) Bind("Version Checker", "URL=" + settings.UpdateUrl);
            Bind("WebCam Display", "webCamSelectionPanel=Webcam Selection Panel");
            Set(C<WebCamDisplay>("WebCam Display"), "blackTexture", Tex("Black Texture"));
            Bind("Mirror Mimic Function Activator", "webCamDisplay=WebCam Display");
            Bind("Platform UI Setup Handler", "panelCloseButtonIcons=Left Panel Toggle Icon|Right Panel Toggle Icon");
            Bind("Debug Log Messager", "messageType=Log; message=VideoHOP scene loaded; mode=Start");
            Bind("Text File Editor", "textField=Text File Field");
            Bind("Dialog Manager", "okPanel=OK Dialog; okMessageText=OK Dialog Message; okButton=OK Dialog Button; okButtonText=OK Dialog Button Text; " +
                "yesNoPanel=Yes No Dialog; yesNoMessageText=Yes No Dialog Message; noDateLoggedButton=No Data Logged Button");
            string audio = string.Join("|", AudioExtensions), media = string.Join("|", VideoExtensions) + "|" + audio;
            Bind("Video File Browser", "validExtensions=" + media + "; windowLabel=Load Video; filterLabel=Video Files; localAddressInput=Local File Address Input");
            Bind("Music File Browser", "validExtensions=" + audio + "; windowLabel=Load Music; filterLabel=Audio Files");
            // Disabled until their load buttons enable them (enabled, they open the file dialog)
            C<FileBrowserHandler>("Video File Browser").enabled = C<FileBrowserHandler>("Music File Browser").enabled = false;
            Bind("Increment Button Text Handler", "incrementForwardText=Increment Forward Button Text; incrementBackwardText=Increment Backward Button Text");
            Bind("Play Pause Toggle", "onImage=Pause Icon; offImage=Play Icon");
            C<Toggle>("Play Pause Toggle").targetGraphic = C<Image>("Play Pause Toggle");
            BindByName();
        }

        static FullScreenHandler_Holo.RectInfo Info(Vector2 offsetMin, Vector2 offsetMax, Vector2 size, Vector2 pos, Transform parent)
        {
            return new FullScreenHandler_Holo.RectInfo { offsetMin = offsetMin, offsetMax = offsetMax, sizeDelta = size, anchoredPosition = pos, parent = parent };
        }

        void Wire()
        {
            const string VPC = "Video Panel Controller", Wiz = "Set Up Wizard Handler", Ed = "Editor UI Control", Imc = "Intellimark Controller";
            // Playlists and players
            W(VPC, "onVideoSet", "Video List Controller", "AddButton");
            W(VPC, "onVideoSentToPanel", "Video List Controller", "SetCurrentlyPlayingButton");
            W(VPC, "onVideoSentToPanel", VPC, "StartLoadingIndicator");
            W(VPC, "onFirstVideoSelected", "Next Video Button", "interactable", true);
            W(VPC, "onFirstVideoSelected", "Previous Video Button", "interactable", true);
            W(VPC, "onNoVideosLoaded", "Audio File Image", "SetActive", false);
            W("Video List Controller", "onVideoRemoved", VPC, "RemoveVideo");
            W("Music List Controller", "onVideoRemoved", "Playlist Controller", "RemoveMusicPlaylistEntry");
            W("Playlist Controller", "onMusicSet", "Music List Controller", "AddButton");
            W("Video File Browser", "onFileSelected", "Video File Browser", "SetLocalVideoFilePath");
            W("Music File Browser", "onFileSelected", "Playlist Controller", "SetMusic");

            // Adding videos
            W("Add Video Button", "onClick", Ed, "ShowSelectVideoPanel");
            W("Local File Tab Button", "onClick", "Local File Address Container", "SetActive", true);
            W("Local File Tab Button", "onClick", "URL Address Container", "SetActive", false);
            W("Web Video Button", "onClick", "URL Address Container", "SetActive", true);
            W("Web Video Button", "onClick", "Local File Address Container", "SetActive", false);
            W("Load Video Button", "onClick", "Video File Browser", "enabled", true);
            W("Load Music Button", "onClick", "Music File Browser", "enabled", true);
            W("Apply Button", "onClick", VPC, "ApplyVideo", "");
            W("Cancel Add Video Button", "onClick", Ed, "ResetAllMenuStates");
            W("Remove All Videos Button", "onClick", VPC, "ClearAllVideos");

            // Playback (the stop button turns the toggle off first, so that its TogglePlay pauses)
            W("Play Pause Toggle", "onValueChanged", VPC, "TogglePlay");
            W("Stop Button", "onClick", "Play Pause Toggle", "isOn", false);
            foreach (var b in "Stop:StopAll;Previous Video:PreviousVideo;Next Video:NextVideo;Rewind:ToggleRewind;Fast Forward:ToggleFastForward;Increment Forward:IncrementForward;Increment Backward:IncrementBackward".Split(';'))
                W(b.Split(':')[0] + " Button", "onClick", VPC, b.Split(':')[1]);
            W("Seek Slider", "onValueChanged", VPC, "SeekAll");
            foreach (var n in new[] { "Increment Forward Button", "Increment Backward Button", "Seek Slider" }) W(n, "onScroll", n, "ScrollSeek");
            W("Increment Forward Button", "onPointerDown", "Increment Forward Button", "BeginScrubForward");
            W("Increment Backward Button", "onPointerDown", "Increment Backward Button", "BeginScrubBackward");
            W("Increment Forward Button", "onPointerUp", "Increment Forward Button", "EndScrub");
            W("Increment Backward Button", "onPointerUp", "Increment Backward Button", "EndScrub");

            // Full screen
            W("Fullscreen Button", "onClick", "Full Screen Handler MM", "ToggleFullscreen");
            W("Holo Fullscreen Button", "onClick", "Full Screen Handler Holo", "ToggleFullscreen");
            W("Click To Show Playback Controls", "onPointerClick", "Click To Show Playback Controls", "MakePlaybackControlsVisible");
            W("Hover To Show Playback Controls", "onPointerEnter", "Click To Show Playback Controls", "HandlePlaybackControlsHover");
            W("Hover To Show Playback Controls", "onPointerExit", "Click To Show Playback Controls", "HandlePlaybackControlsStopHover");

            // Drag and drop: screens swap, playlist entries play on the screen they are dropped on
            foreach (var p in Panels.Split('|'))
            {
                W(p + " Screen", "onBeginDrag", p + " Screen", "PickUpPanel");
                W(p + " Screen", "onDrag", p + " Screen", "MoveDraggedPanel");
                W(p + " Screen", "onEndDrag", p + " Screen", "DropPanel");
            }
            W("Video List Item", "onBeginDrag", "Video List Item", "PickUpInfoButton");
            W("Video List Item", "onDrag", "Video List Item", "MoveInfoButton");
            W("Video List Item", "onEndDrag", "Video List Item", "DropInfoButton");

            // Playlist entry templates: options panel (right click / long press), active button, rename focus
            foreach (var l in new[] { "Video", "Music" })
            {
                string it = l + " List Item";
                W(it, "onPointerClick", it, "DetectRightClick");
                W(it, "onPointerDown", it, "DetectPointerDown");
                W(it, "onPointerUp", it, "DetectPointerUp");
                W(it, "PointerDownEvent", it, "SetActiveButton");
                var item = this[it].transform;
                item.Find("Rename Button").GetComponent<Button>().onClick.AddPersistentListener<InputField>(
                    C<VideoInfoButtonController>(l + " List Controller").SetFocusToRenameInputPanel, item.Find("Rename Input Field").GetComponent<InputField>());
            }
            W("Close Options Button", "onClick", "Entry Options Panel", "SetActive", false);

            // Set-up wizard, webcams and URLs
            W("New Presentation Menu Button", "onClick", Wiz, "BeginSetUp");
            W("New Presentation Button", "onClick", Wiz, "BeginSetUp");
            W("Existing Presentation Button", "onClick", "Set Up Wizard", "SetActive", false);
            for (int i = 1; i <= 4; i++) W("Set Up Button " + i, "onClick", Wiz, "HandleSetUpButtonClick");
            W(Wiz, "onPlaylistVideoAdded", Ed, "ShowSelectVideoPanel");
            W("Webcam Option Button", "onClick", Wiz, "ConfirmWebcamSelection");
            W("Webcam Option Button", "onClick", "Mirror Mimic Webcam Thumbnail", "SetActive", true);
            W("Webcam Option Button", "onClick", "Mirror Mimic Webcam Remove Button", "SetActive", true);
            W("WebCam Button", "onClick", "WebCam Display", "ShowWebCamSelection");
            W("Wizard URL Input Field", "onValueChanged", "URL Input Field", "text");
            W("Wizard URL Add Button", "onClick", "URL Playlist Entry Handler", "AddVideoFromURL", (string)null);
            W("Wizard URL Add Button", "onClick", "URL Input Panel", "SetActive", false);
            W("No Data Logged Button", "onClick", "Error Panel", "SetActive", true);
            W("Error Panel OK Button", "onClick", "Error Panel", "SetActive", false);

            // Mirror Mimic and the video alignment tool
            W("Mirror Mimic Video Remove Button", "onClick", "Video List Controller", "HandleMirrorMimicRemoveButton", false);
            W("Mirror Mimic Webcam Remove Button", "onClick", "Video List Controller", "HandleMirrorMimicRemoveButton", true);
            W("Mirror Mimic Webcam Remove Button", "onClick", "Mirror Mimic Webcam Thumbnail", "SetActive", false);
            W("Mirror Mimic Webcam Remove Button", "onClick", "Mirror Mimic Webcam Remove Button", "SetActive", false);
            W("Webcam Alpha Slider", "onValueChanged", "Video Panel 2 Screen", "SetAlpha");
            W("Video Alignment Button", "onClick", "Video Alignment Tool", "StartAlignment");
            foreach (var et in this["Alignment Marker"].GetComponents<EventTrigger>())
            {
                bool desktopOnly = et is EventListenerPlatformSpecific; // the drag cursor where there is a mouse
                foreach (var x in desktopOnly ? new[] { "PointerEnter:SetCursorToDrag", "PointerExit:SetCursorToDefault" } : new[] { "BeginDrag:SetCursorStartPosition", "Drag:DragAlignmentMarker" })
                {
                    var entry = new EventTrigger.Entry { eventID = (EventTriggerType)Enum.Parse(typeof(EventTriggerType), x.Split(':')[0]) };
                    et.triggers.Add(entry);
                    Listen(entry.callback, "Video Alignment Tool", x.Split(':')[1], Dynamic);
                }
            }

            // Intellimarks; the crop area's border resizes from its handles, its middle moves it
            foreach (var m in new[] { "Speed", "Pause", "Zoom", "Jump", "Loop" }) W(m + " Mark Button", "onClick", Imc, "Add" + m + "Mark");
            W("Marks Button", "onClick", "Intellimark Info Button Controller", "Refresh");
            W("Marks Button", "onClick", "Marks Dialog", "SetActive", true);
            W("Close Marks Dialog Button", "onClick", "Marks Dialog", "SetActive", false);
            foreach (var n in new[] { "Crop Area Border", "Zoom Mark Crop Area" })
            {
                W(n, "onDrag", n, n == "Crop Area Border" ? "SizeCropArea" : "PositionCropArea");
                W(n, "onPointerEnter", n, "SetPointerType");
                W(n, "onPointerExit", n, "ResetCursor");
                W(n, "onEndDrag", n, "ResetCursor");
            }

            // Menus, help, update
            W("Help Button", "onClick", "Help Panel", "SetActive", true);
            W("Demo Video Button", "onClick", "Help Panel", "PlayDemoVideo");
            W("Feedback Button", "onClick", "Help Panel", "SendFeedback");
            W("Website Button", "onClick", "Help Panel", "DirectToWebsite");
            W("Close Help Button", "onClick", "Help Panel", "SetActive", false);
            W("Shopping Button", "onClick", "Shopping Button", "OpenProjectWebsite");
            W("Version Checker", "OnUpdateFound", "Update Dialog Button", "SetActive", true);
            W("Version Checker", "OnUpdated", "Update Panel", "SetActive", true);
            W("Update Dialog Button", "onClick", "Version Checker", "DisplayAvailableUpdate");
            W("Close Update Panel Button", "onClick", "Update Panel", "SetActive", false);
        }
    }
}
