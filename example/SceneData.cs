// The VideoHOP main screen as data (read by Scene): its objects, their serialized fields, their persistent listeners.
// {a,b,c} repeats a line for each alternative: braces with as many alternatives go in step, others multiply.
// Objects are named by their (unique) names or by a path "Name/Child/Child".
namespace VideoHopExample
{
    public partial class Scene
    {
        // One object a line, indented under its parent. "-Name" starts inactive. After " | ": a kind (button LABEL,
        // text TEXT, slider MIN MAX VALUE, input, dropdown A/B/C, panel [fixed], item [drag], mirror KIND) and/or
        // component types. Names are unique except inside the list item templates (VideoInfoButton finds its parts
        // by name) and the dialogs' own labels.
        const string Objects = @"
Event System | EventSystem StandaloneInputModule
Controllers
  Video Panel Controller | VideoPanelController
  Set Up Wizard Handler | SetUpWizardHandler
  Playlist Controller | PlaylistController
  {Video,Music} List Controller | VideoInfoButtonController
  URL Playlist Entry Handler | URLPlaylistEntryHandler
  Editor UI Control | EditorUIControl
  Intellimark Controller | IntellimarkController
  Intellimark Info Button Controller | UiIntellimarkInfoButtonController
  Mark Icon Container | MarkIconContainer
  Full Screen Handler MM | FullScreenHandler_MM
  Full Screen Handler Holo | FullScreenHandler_Holo
  Video Alignment Tool | VideoAlignmentTool
  WebCam Display | WebCamDisplay
  Mirror Mimic Function Activator | MirrorMimicFunctionActivator
  Demo Video Handler | DemoVideoHandler
  Version Checker | VersionChecker
  Screen Sleep Controller | ScreenSleepController
  Platform UI Setup Handler | PlatformUISetupHandler
  Debug Log Messager | DebugLogMessager
  Modal Panel Log | ModalPanelLog
  Dialog Manager | DialogManager
  {Music,Video} File Browser | FileBrowserHandler
  Increment Button Text Handler | IncrementButtonTextHandler
  Text File Editor | TextFileEditor
  {Music Player,Duration Checker} | MediaPlayer VideoPanelHandler
Main Canvas | Canvas CanvasScaler GraphicRaycaster
  Main UI Container
    Top Menu | HorizontalLayoutGroup
      New Presentation Menu Button | button Start
      WebCam Button | button WebCam
      Video Alignment Button | button Align
      Shopping Button | button Shop | WebsiteLinkButton
      Help Button | button Help
      -Update Dialog Button | button Update Available
    # Playback Controls and Marker Bar at 2 and 3: FullScreenHandler_MM puts them back there
    Video Area
      Video Panel Container | VerticalLayoutGroup
        Video Panel 1 | panel
        -Video Panel {2,3,4} | panel
      -Audio File Image | RawImage
      -Loading Icon | Image LoadingIconAnimator
      -Scrub Time Display | Image
        Scrub Time Display Text | text
      -Crop Area Border | Image CropAndZoomHandler
        Zoom Mark Crop Area | Image CropAndZoomHandler
        {NW Corner,NE Corner,SW Corner,SE Corner,North Side,South Side,West Side,East Side} | Image
      -Alignment Marker | Image EventTrigger EventListenerPlatformSpecific
      Watermark | Image
      Click To Show Playback Controls | button | CanvasGroup FullscreenControlsFadeController
      Hover To Show Playback Controls | Image CanvasGroup PlaybackHoverController
    Playback Controls | button | CanvasGroup
      Play Pause Toggle | Image Toggle UiToggleSpriteSwitcher
        {Pause,Play} Icon | Image
      {Stop,Previous Video,Next Video,Rewind,Fast Forward} Button | button {Stop,Previous,Next,Rewind,Fast Forward}
      Increment {Backward,Forward} Button | button {-1,+1} | IncrementalScrubHandler
      Video Slider Container
        Seek Slider | slider 0 0 0 | IncrementalScrubHandler
      Time Counter Container
        Video Time Counter | text 00:00.00 / 00:00.00
      Fullscreen Button | button
        Fullscreen Icon | Image
        -Windowed Icon | Image
    Marker Bar | Image
      Marker Bar Background | Image
      Marker Container
    Left Panel Toggle | button | CanvasGroup ToggleHandler
      Left Panel Toggle Icon | Image
    Right Panel Toggle | button | CanvasGroup ToggleHandler
      Right Panel Toggle Icon | Image
    Left Panel | Image
      Video List
        Video List Title | text Playlist
        Video List Content | VerticalLayoutGroup
          Video List Item | item drag
        Remove All Videos Button | button Remove All
      Music List
        Load Music Button | button Add Music
        Music Slider | slider 0 0 0
        Music List Content | VerticalLayoutGroup
          Music List Item | item
      Mirror Mimic Panel
        Mirror Mimic {Video,Webcam} Button | mirror {Video,Webcam}
        Webcam Alpha Slider | slider 0 1 0.5
    Right Panel | Image
      Add Video Button | button Add Video
      Select Video Panel | Image
        Local File Tab Button | button Local File
        Web Video Button | button Web Video
        Local File Address Container | AddressInputContainer
          Local File Address Input | input
          Load Video Button | button Browse
        -URL Address Container | AddressInputContainer
          URL Input Field | input
        Apply Button | button Apply
        Cancel Add Video Button | button Cancel
      Intellimark Buttons | VerticalLayoutGroup
        {Speed,Pause,Zoom,Jump,Loop} Mark Button | button {Speed,Pause,Zoom,Jump,Loop}
        Marks Button | button Marks
  -Fullscreen Container | Image CanvasGroup UiFadeController
  Set Up Wizard | Image
    Set Up Header Text | text Welcome to VideoHOP
    {Existing,New} Presentation Button | button {Existing,New} Presentation
    -New Presentation Panel
      Set Up Button {1,2,3,4} | button {One,Two,Three,Four}
  -Webcam Selection Panel | Image
    Webcam Selection Header | text Select a Webcam
    -Webcam Option
      Webcam Option Preview | DisplayUGUI
      Webcam Option Button | button
        Webcam Option Name | text
  -URL Input Panel | Image
    Wizard URL Input Field | input
    Wizard URL Add Button | button Add
  Mark Confirm Dialogue | Image IntellimarkConfirmDialogue
    Mark Confirm Message | text
    Speed Selection Dropdown | dropdown 0.25x/0.5x/0.75x/1.25x/1.5x/2x
    Zoom Selection Dropdown | dropdown 1x/1.25x/1.5x/1.75x/2x/2.5x/3x/4x/6x/8x/Area
    Loop Count Dropdown | dropdown 1/2/3/4/5/10
    Mark {Confirm,Cancel} Button | button {Confirm,Cancel}
  -Marks Dialog | Image
    Close Marks Dialog Button | button Close
    Mark Listing Content | VerticalLayoutGroup
      Mark Listing | Image IntellimarkInfoButton
        Mark Listing Icon | Image
        Mark Listing {Information,File Name} | text
        Mark Listing {Remove,Edit} Button | button {Remove,Edit}
  Intellimark Debug | IntellimarkControllerDebug
    Intellimark Debug Text | text
  -Entry Options Panel | Image
    Close Options Button | button Close
  -Help Panel | Image HelpPanelHandler
    {Demo Video,Feedback,Website,Close Help} Button | button {Demo Video,Feedback,Website,Close}
  -Update Panel | Image
    Update Panel Header | text
    Close Update Panel Button | button Close
  -OK Dialog | Image
    OK Dialog Message | text
    OK Dialog Button | button OK
  -Yes No Dialog | Image
    Yes No Dialog Message | text
    {Yes,No} Button | button {Yes,No}
  -No Data Logged Button | button
  -Error Panel | Image
    Error Panel Message | text No data could be logged: a webcam stream could not be started.
    Error Panel OK Button | button OK
  Test Video Panel Container | CanvasGroup
    Test Video Panel | panel fixed
  Text File Field | input
  -File Browser | Image FileBrowser
    Title | text
    UpButton | button Up
    {BookMarks,Files} | VerticalLayoutGroup
    NameInput | input
    FileType | dropdown
    {OK,Cancel} | button {OK,Cancel}
  Holo Layout
    {Holo Background,Holo Watermark,Holo Bottom Panel} | Image
    Holo Video Container
    Holo Fullscreen Container | CanvasGroup
    Holo Marker And Timestamp Panel
    Holo Fullscreen Button | button Holo Fullscreen
";

        // "Object: field=value; ..." for the fields whose value is not the object named by the field's words (those
        // are set by BindByName). Values: object names (a GameObject or its component of the field's type; ~ is the
        // line's object), '|' between array items, else literals.
        const string FieldTable = @"
{Video Panel 1,Video Panel 2,Video Panel 3,Video Panel 4,Test Video Panel} Screen: _mediaPlayer=~; videoDisplay=~; mediaPlayer=~; display=~
{Video Panel 1,Video Panel 2,Video Panel 3,Video Panel 4,Test Video Panel}: displayUGui=~ Screen; videoPanelHandler=~ Screen; videoScreenTransparency=~ Screen; maskRect=~ Mask
{Video Panel 1 Screen,Video Panel 2 Screen,Video Panel 3 Screen,Video Panel 4 Screen,Video List Item}: videoPanelController=Video Panel Controller; setUpWizardHandler=Set Up Wizard Handler; rightPanelToggle=Right Panel Toggle; leftPanelToggle=Left Panel Toggle; clickToShowPlaybackControls=Click To Show Playback Controls; playbackControls=Playback Controls; hoverToShowPlaybackControls=Hover To Show Playback Controls; mainCanvas=Main Canvas
{Music Player,Duration Checker}: mediaPlayer=~
Video Panel Controller: videoPanels=Video Panel 1|Video Panel 2|Video Panel 3|Video Panel 4; intellimarkButtons=Speed Mark Button|Pause Mark Button|Zoom Mark Button|Jump Mark Button|Loop Mark Button; videoInfoButtonController=Video List Controller; videoPanel1=Video Panel 1 Screen; addVideoApplyButton=Apply Button; addressContainers=Local File Address Container|URL Address Container; uiConfirmDialoguePanel=Mark Confirm Dialogue; maxLengthVideoPanelHandler=Video Panel 1 Screen
{Local File Address Container,URL Address Container}: input={Local File Address Input,URL Input Field}
Set Up Wizard Handler: videoPanels=Video Panel 1|Video Panel 2|Video Panel 3|Video Panel 4; videoInfoButtonController=Video List Controller; webcamButton=WebCam Button; videoTypeTags=Video Type Tag 1|Video Type Tag 2|Video Type Tag 3|Video Type Tag 4; videoViewportContent=Video Panel Container; webCamSelectionPanel=Webcam Selection Panel; cropAreaBorder=Crop Area Border; webcamOptionPrefab=Webcam Option
Playlist Controller: playlistHandler=Music Player; fileDurationChecker=Duration Checker; audioSlider=Music Slider
{Video,Music} List Controller: listItemPrefab={Video,Music} List Item; intellimarkInfoButtonController=Intellimark Info Button Controller; mirrorMimicVideoInfoButton=Mirror Mimic Video Button; mirrorMimicWebcamInfoButton=Mirror Mimic Webcam Button
Mirror Mimic {Video,Webcam} Button: videoInfoButtonsPanel=Video List; markInfoButtonsPanel=Marks Dialog; optionsPanel=Entry Options Panel
{Video,Music} List Item: MediaPlayer=~; ThumbnailImage=~ Thumbnail; PlayButton=~; TitleText=~ Title; ProgressSlider=~ Progress; SelectedFrame=~ Selected Frame; AudioIcon=~ Audio Icon; VideoIcon=~ Video Icon; WaveformPanel=~ Waveform Panel; videoInfoButtonsPanel=Video List; markInfoButtonsPanel=Marks Dialog; optionsPanel=Entry Options Panel
URL Playlist Entry Handler: testVideoPanel=Test Video Panel
Editor UI Control: zoomCropArea=Crop Area Border; otherMenus=Entry Options Panel|Marks Dialog
Intellimark Controller: confirmDialogue=Mark Confirm Dialogue; cropArea=Crop Area Border
Intellimark Info Button Controller: listingTemplate=Mark Listing
Mark Listing: iconImage=Mark Listing Icon; information=Mark Listing Information; fileName=Mark Listing File Name; removeButton=Mark Listing Remove Button; editButton=Mark Listing Edit Button
Mark Confirm Dialogue: speedSelectionDropdownValues=0.25|0.5|0.75|1.25|1.5|2; zoomSelectionDropdownValues=1|1.25|1.5|1.75|2|2.5|3|4|6|8|100; loopCountSelectionDropdown=Loop Count Dropdown; loopCountSelectionValues=1|2|3|4|5|10; cropAreaBorder=Crop Area Border; playbackButtons=Stop Button|Previous Video Button|Next Video Button|Rewind Button|Fast Forward Button|Increment Backward Button|Increment Forward Button; dialoguePanel=Mark Confirm Dialogue; messageText=Mark Confirm Message; confirmButton=Mark Confirm Button; cancelButton=Mark Cancel Button; markController=Intellimark Controller
Intellimark Debug: text=Intellimark Debug Text
{Crop Area Border,Zoom Mark Crop Area}: cropAreaBorder=Crop Area Border; videoPanelMask=Video Panel 1 Mask
Video Alignment Tool: videoPanelMask=Video Panel 1 Mask; fullScreenButton=Fullscreen Button; intellimarkConfirmDialogue=Mark Confirm Dialogue; containerAddApplies=Mark Confirm Dialogue; videoPreview=Mirror Mimic Video Thumbnail; webcamIcon=Mirror Mimic Webcam Thumbnail; videoPanelDisplayUGUI=Video Panel 1 Screen; backgroundVideoButton=Mirror Mimic Video Button; webcamButton=Mirror Mimic Webcam Button
Alignment Marker: platforms=WindowsPlayer|OSXPlayer|LinuxPlayer|WindowsEditor|OSXEditor|LinuxEditor
Full Screen Handler MM: playbackControlsPanel=Playback Controls; videoPanelContainer=Video Area; fullscreenControlsFadeController=Click To Show Playback Controls; uiFadeController=Fullscreen Container
Click To Show Playback Controls: uiFadeController=Fullscreen Container
Full Screen Handler Holo: background=Holo Background; videoContainer=Holo Video Container; fsContainer=Holo Fullscreen Container; watermark=Holo Watermark; bottomPanel=Holo Bottom Panel; markerAndTimestampPanel=Holo Marker And Timestamp Panel
{Left,Right} Panel Toggle: panel={Left,Right} Panel
Version Checker: updatePanelHeaderText=Update Panel Header
WebCam Display: webCamSelectionPanel=Webcam Selection Panel
Mirror Mimic Function Activator: webCamDisplay=WebCam Display
Platform UI Setup Handler: panelCloseButtonIcons=Left Panel Toggle Icon|Right Panel Toggle Icon
Debug Log Messager: messageType=Log; message=VideoHOP scene loaded; mode=Start
Text File Editor: textField=Text File Field
Dialog Manager: okPanel=OK Dialog; okMessageText=OK Dialog Message; okButton=OK Dialog Button; okButtonText=OK Dialog Button Text; yesNoPanel=Yes No Dialog; yesNoMessageText=Yes No Dialog Message; noDateLoggedButton=No Data Logged Button
Video File Browser: validExtensions=mp4|mov|m4v|avi|mkv|webm|wmv|mpg|mpeg|wav|mp3|m4a|aac|au|wma|flac|mp2; windowLabel=Load Video; filterLabel=Video Files; localAddressInput=Local File Address Input
Music File Browser: validExtensions=wav|mp3|m4a|aac|au|wma|flac|mp2; windowLabel=Load Music; filterLabel=Audio Files
Increment Button Text Handler: incrementForwardText=Increment Forward Button Text; incrementBackwardText=Increment Backward Button Text
Play Pause Toggle: onImage=Pause Icon; offImage=Play Icon
";

        // "Source.event > Target.Method(argument)": the event (a field or property of one of the source's components)
        // calls the method (of the target GameObject or one of its components; a property means its setter) with the
        // event's own arguments, or with the fixed argument (true, false, "text", null, @object) when one is given.
        const string Listeners = @"
Video Panel Controller.onVideoSet > Video List Controller.AddButton
Video Panel Controller.onVideoSentToPanel > Video List Controller.SetCurrentlyPlayingButton
Video Panel Controller.onVideoSentToPanel > Video Panel Controller.StartLoadingIndicator
Video Panel Controller.onFirstVideoSelected > {Next,Previous} Video Button.interactable(true)
Video Panel Controller.onNoVideosLoaded > Audio File Image.SetActive(false)
Video List Controller.onVideoRemoved > Video Panel Controller.RemoveVideo
Music List Controller.onVideoRemoved > Playlist Controller.RemoveMusicPlaylistEntry
Playlist Controller.onMusicSet > Music List Controller.AddButton
Video File Browser.onFileSelected > Video File Browser.SetLocalVideoFilePath
Music File Browser.onFileSelected > Playlist Controller.SetMusic
Add Video Button.onClick > Editor UI Control.ShowSelectVideoPanel
{Local File Tab,Local File Tab,Web Video,Web Video} Button.onClick > {Local File Address,URL Address,URL Address,Local File Address} Container.SetActive({true,false,true,false})
{Load Video,Load Music} Button.onClick > {Video,Music} File Browser.enabled(true)
Apply Button.onClick > Video Panel Controller.ApplyVideo("""")
Cancel Add Video Button.onClick > Editor UI Control.ResetAllMenuStates
Remove All Videos Button.onClick > Video Panel Controller.ClearAllVideos
Play Pause Toggle.onValueChanged > Video Panel Controller.TogglePlay
# the stop button turns the toggle off first, so that its TogglePlay pauses
Stop Button.onClick > Play Pause Toggle.isOn(false)
{Stop,Previous Video,Next Video,Rewind,Fast Forward,Increment Forward,Increment Backward} Button.onClick > Video Panel Controller.{StopAll,PreviousVideo,NextVideo,ToggleRewind,ToggleFastForward,IncrementForward,IncrementBackward}
Seek Slider.onValueChanged > Video Panel Controller.SeekAll
{Increment Forward Button,Increment Backward Button,Seek Slider}.onScroll > {Increment Forward Button,Increment Backward Button,Seek Slider}.ScrollSeek
Increment {Forward,Backward} Button.onPointerDown > Increment {Forward,Backward} Button.BeginScrub{Forward,Backward}
Increment {Forward,Backward} Button.onPointerUp > Increment {Forward,Backward} Button.EndScrub
Fullscreen Button.onClick > Full Screen Handler MM.ToggleFullscreen
Holo Fullscreen Button.onClick > Full Screen Handler Holo.ToggleFullscreen
Click To Show Playback Controls.onPointerClick > Click To Show Playback Controls.MakePlaybackControlsVisible
Hover To Show Playback Controls.{onPointerEnter,onPointerExit} > Click To Show Playback Controls.{HandlePlaybackControlsHover,HandlePlaybackControlsStopHover}
Video Panel {1,2,3,4} Screen.{onBeginDrag,onDrag,onEndDrag} > Video Panel {1,2,3,4} Screen.{PickUpPanel,MoveDraggedPanel,DropPanel}
Video List Item.{onBeginDrag,onDrag,onEndDrag} > Video List Item.{PickUpInfoButton,MoveInfoButton,DropInfoButton}
{Video,Music} List Item.{onPointerClick,onPointerDown,onPointerUp,PointerDownEvent} > {Video,Music} List Item.{DetectRightClick,DetectPointerDown,DetectPointerUp,SetActiveButton}
Mirror Mimic {Video,Webcam} Button.{onPointerClick,onPointerDown,onPointerUp} > Mirror Mimic {Video,Webcam} Button.{DetectRightClick,DetectPointerDown,DetectPointerUp}
{Video,Music} List Item.Events > {Video,Music} List Item.OnMediaPlayerEvent
{Video,Music} List Item/Rename Button.onClick > {Video,Music} List Controller.SetFocusToRenameInputPanel(@{Video,Music} List Item/Rename Input Field)
Close Options Button.onClick > Entry Options Panel.SetActive(false)
{New Presentation Menu,New Presentation} Button.onClick > Set Up Wizard Handler.BeginSetUp
Existing Presentation Button.onClick > Set Up Wizard.SetActive(false)
Set Up Button {1,2,3,4}.onClick > Set Up Wizard Handler.HandleSetUpButtonClick
Set Up Wizard Handler.onPlaylistVideoAdded > Editor UI Control.ShowSelectVideoPanel
Webcam Option Button.onClick > Set Up Wizard Handler.ConfirmWebcamSelection
Webcam Option Button.onClick > Mirror Mimic Webcam {Thumbnail,Remove Button}.SetActive(true)
WebCam Button.onClick > WebCam Display.ShowWebCamSelection
Wizard URL Input Field.onValueChanged > URL Input Field.text
Wizard URL Add Button.onClick > URL Playlist Entry Handler.AddVideoFromURL(null)
Wizard URL Add Button.onClick > URL Input Panel.SetActive(false)
{No Data Logged Button,Error Panel OK Button}.onClick > Error Panel.SetActive({true,false})
Mirror Mimic {Video,Webcam} Remove Button.onClick > Video List Controller.HandleMirrorMimicRemoveButton({false,true})
Mirror Mimic Webcam Remove Button.onClick > Mirror Mimic Webcam {Thumbnail,Remove Button}.SetActive(false)
Webcam Alpha Slider.onValueChanged > Video Panel 2 Screen.SetAlpha
Video Alignment Button.onClick > Video Alignment Tool.StartAlignment
{Speed,Pause,Zoom,Jump,Loop} Mark Button.onClick > Intellimark Controller.Add{Speed,Pause,Zoom,Jump,Loop}Mark
Marks Button.onClick > Intellimark Info Button Controller.Refresh
Marks Button.onClick > Marks Dialog.SetActive(true)
Close Marks Dialog Button.onClick > Marks Dialog.SetActive(false)
# cancelling a mark's dialogue hides the crop area and gives back the controls the dialogue locked
Mark Cancel Button.onClick > Crop Area Border.SetActive(false)
Mark Cancel Button.onClick > {Play Pause Toggle,Seek Slider}.interactable(true)
# the crop area's border resizes from its handles, its middle moves it
{Crop Area Border,Zoom Mark Crop Area}.onDrag > {Crop Area Border,Zoom Mark Crop Area}.{SizeCropArea,PositionCropArea}
{Crop Area Border,Zoom Mark Crop Area}.{onPointerEnter,onPointerExit,onEndDrag} > {Crop Area Border,Zoom Mark Crop Area}.{SetPointerType,ResetCursor,ResetCursor}
{Help Button,Close Help Button}.onClick > Help Panel.SetActive({true,false})
{Demo Video,Feedback,Website} Button.onClick > Help Panel.{PlayDemoVideo,SendFeedback,DirectToWebsite}
Shopping Button.onClick > Shopping Button.OpenProjectWebsite
Version Checker.{OnUpdateFound,OnUpdated} > {Update Dialog Button,Update Panel}.SetActive(true)
Update Dialog Button.onClick > Version Checker.DisplayAvailableUpdate
Close Update Panel Button.onClick > Update Panel.SetActive(false)
";
    }
}
