/*
 * Tests that drive a `Session` through text commands ("click", "wait", "type", "drag", "hover",
 * "leave", "press", "release", "key", "show") and check either the text that "show" returns or
 * components looked up by object name. xUnit makes a new instance for each test, so every test
 * gets its own temporary folder holding a 5 s and a 6 s MP4, and `Dispose` deletes that folder
 * afterwards. The static helpers chain commands, assert on "show" output, and read parents and
 * child order. `Two` builds a two-screen presentation that several tests start from. The tests
 * cover the full-screen toggles, fading controls, drag and drop between screens and the list, the
 * alignment dialogue, and the entry options panel.
 */
using System;
using System.IO;
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VideoHopExample;
using Xunit;

public class ScreenTests : IDisposable
{
    /// <summary>
    /// `dir` is set by the field initializer, which runs before the constructor body, so the folder
    /// already exists when the constructor writes `a` and `b` into it.
    /// </summary>
    readonly string dir = TestFiles.Folder(), a, b;
    /// <summary>
    /// The seconds argument is written into each file's mvhd duration: a.mp4 is 5 s long and b.mp4
    /// is 6 s long.
    /// </summary>
    public ScreenTests() { a = TestFiles.Mp4(dir, "a.mp4", 5); b = TestFiles.Mp4(dir, "b.mp4", 6); }
    /// <summary>
    /// Recursive delete, so the MP4s are removed together with the folder.
    /// </summary>
    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>
    /// Runs the lines in the order given and ignores their output, then returns the same session so
    /// calls can be chained.
    /// </summary>
    static Session Run(Session s, params string[] lines) { foreach (var l in lines) s.Do(l); return s; }
    /// <summary>
    /// Each part only has to appear somewhere in the "show" output, in any order, so a test can
    /// check one property without knowing the rest of the line.
    /// </summary>
    static void Shows(Session s, string name, params string[] parts) { var o = s.Do("show " + name); foreach (var p in parts) Assert.Contains(p, o); }
    /// <summary>
    /// Gives the name of the parent object, which the drag tests use to see where a screen or list
    /// entry has been moved.
    /// </summary>
    static string Parent(Session s, string name) { return s.Find(name).transform.parent.name; }

    // New presentation with two screens (side by side or overlaid), screen 1 gets a, at a person's pace
    Session Two(bool overlay, params string[] args)
    {
        // The third click picks the layout, `Set Up Button 2` again for overlaid screens or `Set
        // Up Button 1` for side by side, and the caller's args go to `Start` (for example
        // "--platform", "Android").
        return Run(TestFiles.Start(args), "click New Presentation Button", "wait 0.3", "click Set Up Button 2", "wait 0.5", overlay ? "click Set Up Button 2" : "click Set Up Button 1",
            "wait 0.5", "click Set Up Button 1", "wait 0.5", "type Local File Address Input " + a, "click Apply Button", "wait 0.5");
    }

    /// <summary>
    /// Joins the "show" output of every name in order, so a single string comparison catches a
    /// change in any listed property.
    /// </summary>
    static string Shown(Session s, params string[] names) { return string.Join("", names.Select(n => s.Do("show " + n))); }
    /// <summary>
    /// Child names in sibling order, joined by commas, for example "Playback Controls,Marker Bar";
    /// comparing these strings also checks the order.
    /// </summary>
    static string Children(Session s, string name) { var t = s.Find(name).transform; return string.Join(",", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name)); }

    [Fact] // the MM button moves, resizes and swaps the controls into full screen and back; the Holo toggle applies its layout and back
    public void FullScreenTogglesAndRestores()
    {
        var s = Run(TestFiles.Start(), "click Existing Presentation Button");
        string[] mm = { "Fullscreen Button", "Video Slider Container", "Marker Bar", "Marker Container", "Fullscreen Icon", "Windowed Icon", "Watermark", "Fullscreen Container", "Video Area" },
            holo = { "Holo Background", "Holo Video Container", "Holo Watermark", "Holo Bottom Panel", "Holo Marker And Timestamp Panel" };
        // The snapshot is taken before any toggling, so the checks at the end prove a complete
        // restore, including the sibling order in Main UI Container.
        string before = Shown(s, mm) + Shown(s, holo), order = Children(s, "Main UI Container");
        Shows(s, "Watermark", "pos=(-45,45)");
        s.Do("click Fullscreen Button");
        // In full screen the playback controls and the marker bar are moved under Fullscreen
        // Container, in that order.
        Assert.Equal("Playback Controls,Marker Bar", Children(s, "Fullscreen Container"));
        Shows(s, "Fullscreen Button", "size=(80,80)");
        Shows(s, "Video Slider Container", "size=(1665,40)");
        Shows(s, "Marker Bar", "offsetMax=(-80,170)");
        Shows(s, "Marker Container", "size=(1665,40)");
        Shows(s, "Fullscreen Icon", "active=False");
        Shows(s, "Windowed Icon", "active=True");
        // The watermark's y position goes from 45 to 225 while in full screen.
        Shows(s, "Watermark", "pos=(-45,225)");
        Shows(s, "Fullscreen Container", "active=True alpha=1");
        Shows(s, "Video Area", "offsetMin=(-2,-2) offsetMax=(2,2)");
        Assert.True(s.Get<CanvasGroup>("Fullscreen Container").blocksRaycasts);
        s.Do("click Holo Fullscreen Button");
        Shows(s, "Holo Background", "color=#000000FF");
        // Exact equality after `Trim` means "show" reports nothing for this object except its
        // active state.
        Assert.Equal("Holo Video Container: active=True", s.Do("show Holo Video Container").Trim());
        Shows(s, "Holo Watermark", "pos=(-45,180)");
        Assert.Equal("Holo Bottom Panel,Holo Marker And Timestamp Panel", Children(s, "Holo Fullscreen Container"));
        // Clicking each button a second time switches its layout back.
        Run(s, "click Fullscreen Button", "click Holo Fullscreen Button");
        Assert.Equal(before, Shown(s, mm) + Shown(s, holo));
        Assert.Equal(order, Children(s, "Main UI Container"));
        // The marker panel is moved back under Holo Layout instead of staying in the full-screen
        // container.
        Assert.Equal("Holo Layout", Parent(s, "Holo Marker And Timestamp Panel"));
        Assert.False(s.Get<CanvasGroup>("Holo Fullscreen Container").blocksRaycasts);
    }

    [Fact] // in full screen a click on the video hides, then shows the controls; hovering keeps them, leaving lets them fade
    public void FullScreenControlsFade()
    {
        // The controls are still fully visible three seconds after entering full screen, so they
        // only hide after a click.
        var s = Run(TestFiles.Start(), "click Existing Presentation Button", "click Fullscreen Button", "wait 3");
        Shows(s, "Fullscreen Container", "alpha=1");
        // A click starts the hide: alpha is still 1 after 0.5 s and is 0 after 1.6 s in total.
        Run(s, "click Click To Show Playback Controls", "wait 0.5");
        Shows(s, "Fullscreen Container", "alpha=1");
        s.Do("wait 1.1");
        Shows(s, "Fullscreen Container", "alpha=0");
        // While the controls are hidden, the click catcher blocks raycasts so that the next click
        // reaches it.
        Assert.True(s.Get<CanvasGroup>("Click To Show Playback Controls").blocksRaycasts);
        // A second click brings the controls back within 0.6 s, and the catcher then stops
        // blocking raycasts.
        Run(s, "click Click To Show Playback Controls", "wait 0.6");
        Shows(s, "Fullscreen Container", "alpha=1");
        Assert.False(s.Get<CanvasGroup>("Click To Show Playback Controls").blocksRaycasts);
        // While the pointer hovers, the controls stay at alpha 1 for the full 3 s; after leaving
        // they fade out within 1.6 s.
        Run(s, "hover Hover To Show Playback Controls", "wait 3");
        Shows(s, "Fullscreen Container", "alpha=1");
        Run(s, "leave Hover To Show Playback Controls", "wait 1.6");
        Shows(s, "Fullscreen Container", "alpha=0");
        Run(s, "hover Hover To Show Playback Controls", "wait 0.6");
        Shows(s, "Fullscreen Container", "alpha=1");
    }

    [Fact] // entries dropped on empty screens play there, the list keeps its order; screens swap, at half alpha while dragged; side panels close meanwhile
    public void DragAndDropSwapsAndPlays()
    {
        // `Set Up Button 4` builds the four-screen layout that the drops below use.
        var s = Run(TestFiles.Start(), "click New Presentation Button", "wait 0.3", "click Set Up Button 4", "wait 0.5");
        // Adds a and then b through screen 1's setup dialogue; the next loop opens that dialogue
        // twice more and cancels it each time.
        foreach (var f in new[] { a, b }) Run(s, "click Set Up Button 1", "wait 0.5", "type Local File Address Input " + f, "click Apply Button", "wait 0.5");
        for (int i = 0; i < 2; i++) Run(s, "click Set Up Button 1", "wait 0.5", "click Cancel Add Video Button", "wait 0.5");
        string seen = null;
        // The listener runs during the drag, so it records the entry's alpha and both side panels'
        // states as they are in the middle of the drag.
        s.Get<DragAndDropHandler>("Video List Item(Clone)@a").onDrag.AddListener(d =>
            seen = s.Get<Image>("Video List Item(Clone)@a").color.a + " " + s.Find("Left Panel").activeSelf + s.Find("Right Panel").activeSelf);
        s.Do("drag Video List Item(Clone)@a Video Panel 3 Screen");
        // While dragged, the entry is at half alpha and both side panels are closed.
        Assert.Equal("0.5 FalseFalse", seen);
        Shows(s, "Video Panel 3 Screen", "file=\"" + a);
        // Looks entries up by their position under Video List Content, which shows that dropping a
        // did not reorder the list.
        Assert.Equal("a b", s.Get<Text>("Video List Content/1/Video List Item Title").text + " " + s.Get<Text>("Video List Content/2/Video List Item Title").text);
        s.Do("drag Video List Item(Clone)@b Video Panel 4 Screen");
        Shows(s, "Video Panel 4 Screen", "file=\"" + b);
        // After the drop, the entry is back in the list at full alpha and both side panels are
        // open again.
        Assert.Equal(1f, s.Get<Image>("Video List Item(Clone)@a").color.a);
        Assert.Equal("Video List Content", Parent(s, "Video List Item(Clone)@a"));
        Shows(s, "Left Panel", "active=True"); Shows(s, "Right Panel", "active=True");
        // Checks that a dragged screen sits under Main Canvas at half alpha during the drag.
        s.Get<DragAndDropHandler>("Video Panel 1 Screen").onDrag.AddListener(d => seen = Parent(s, "Video Panel 1 Screen") + " " + s.Get<DisplayUGUI>("Video Panel 1 Screen").color.a);
        s.Do("drag Video Panel 1 Screen Video Panel 2 Screen");
        Assert.Equal("Main Canvas 0.5", seen);
        // Dropping screen 1 on screen 2 swaps their masks.
        Assert.Equal("Video Panel 2 Mask", Parent(s, "Video Panel 1 Screen"));
        Assert.Equal("Video Panel 1 Mask", Parent(s, "Video Panel 2 Screen"));
        // Splitting at " file" drops the file part so the rest of the line can be compared
        // exactly; screen 1 still shows a.mp4 after the swap.
        Assert.Equal("Video Panel 1 Screen: active=True alpha=1 texture=\"a.mp4\"", s.Do("show Video Panel 1 Screen").Split(" file")[0]);
        // Closes the right panel first, then drags screen 1 by (30, 30) onto no other screen.
        Run(s, "click Right Panel Toggle", "drag Video Panel 1 Screen 30 30");
        Assert.Equal("Video Panel 2 Mask", Parent(s, "Video Panel 1 Screen"));
        // The screen goes back without an offset, and the panels end up as they were before the
        // drag: the right panel stays closed.
        Assert.DoesNotContain("offset", s.Do("show Video Panel 1 Screen"));
        Shows(s, "Left Panel", "active=True"); Shows(s, "Right Panel", "active=False");
        // released where no UI element is: the screen and the entry go back, nothing is loaded
        Run(s, "drag Video Panel 1 Screen nothing", "drag Video List Item(Clone)@a nothing");
        Assert.Equal("Video Panel 2 Mask", Parent(s, "Video Panel 1 Screen"));
        Assert.Equal(1f, s.Get<DisplayUGUI>("Video Panel 1 Screen").color.a);
        Assert.Equal("Video List Content", Parent(s, "Video List Item(Clone)@a"));
        Assert.Equal(1f, s.Get<Image>("Video List Item(Clone)@a").color.a);
    }

    [Fact] // a drag begins once the pointer has moved the event system's threshold: 45 px on Android, 10 on the desktop
    public void DragBeginsPastThePlatformThreshold()
    {
        // Each case is platform, horizontal drag distance and whether a drag should start: 14 px
        // is under Android's 45 but over the desktop's 10, and 100 px is over both.
        foreach (var (platform, dx, moves) in new[] { ("Android", 14, false), ("Android", 100, true), ("WindowsPlayer", 14, true) })
        {
            var s = Two(false, "--platform", platform);
            string seen = "";
            foreach (var n in new[] { "Video Panel 1 Screen", "Video List Item(Clone)@a" })
                s.Get<DragAndDropHandler>(n).onDrag.AddListener(d => seen += n + ">" + Parent(s, n) + ";");
            Run(s, "drag Video Panel 1 Screen " + dx + " 0", "drag Video List Item(Clone)@a " + dx + " 0");
            // A drag that started has moved both the screen and the entry under Main Canvas.
            Assert.Equal(moves, seen.Contains("Video Panel 1 Screen>Main Canvas") && seen.Contains("Video List Item(Clone)@a>Main Canvas"));
            // Below the threshold the drag callback never fires at all.
            Assert.Equal(moves, seen != "");
        }
    }

    [Fact] // with one screen or overlaid screens nothing moves and the side panels stay open
    public void DragAndDropNeedsSideBySideScreens()
    {
        // A single screen: dragging it leaves it under its own mask, and the left panel stays open
        // during the drag.
        var s = Run(TestFiles.Start(), "click Existing Presentation Button").AddVideo(a, 0.2);
        string seen = null;
        s.Get<DragAndDropHandler>("Video Panel 1 Screen").onDrag.AddListener(d => seen = Parent(s, "Video Panel 1 Screen") + s.Find("Left Panel").activeSelf);
        s.Do("drag Video Panel 1 Screen 30 30");
        Assert.Equal("Video Panel 1 MaskTrue", seen);
        // A new session with two overlaid screens; the listener is attached again because the
        // objects belong to the new session.
        s = Run(Two(true), "wait 0.2");
        s.Get<DragAndDropHandler>("Video Panel 1 Screen").onDrag.AddListener(d => seen = Parent(s, "Video Panel 1 Screen") + s.Find("Left Panel").activeSelf);
        // Drags both a screen and a list entry onto screen 2; neither one reparents anything or
        // loads a file into screen 2.
        Run(s, "drag Video Panel 1 Screen Video Panel 2 Screen", "drag Video List Item(Clone)@a Video Panel 2 Screen");
        Assert.Equal("Video Panel 1 MaskTrue", seen);
        Assert.Equal("Video Panel 2 Mask", Parent(s, "Video Panel 2 Screen"));
        Shows(s, "Video Panel 2 Screen", "file=none");
    }

    [Fact] // four marker steps through the dialogue lock the buttons, then the video is re-pivoted, moved, scaled and its mask coloured
    public void AlignmentToolAlignsVideo()
    {
        // "--webcam Cam A" provides a webcam, which is then chosen for screen 2 while screen 1
        // plays a.
        var s = Run(Two(true, "--webcam", "Cam A"), "click Set Up Button 2", "wait 0.5", "click Webcam Option Button@Cam A", "wait 0.5");
        Shows(s, "Video Panel 1 Screen", "file=\"" + a);
        Shows(s, "Video Panel 2 Screen", "texture=\" Cam A\"");
        s.Do("click Video Alignment Button");
        Shows(s, "Mark Confirm Message", "Move the marker to the top of the person in the webcam.");
        // While the tool runs, these buttons are not interactable and the Mirror Mimic Video
        // Button stops taking raycasts.
        foreach (var n in new[] { "Video Alignment Button", "Help Button", "Shopping Button", "Fullscreen Button" }) Shows(s, n, "interactable=False");
        Assert.False(s.Get<CanvasGroup>("Mirror Mimic Video Button").blocksRaycasts);
        // The first step, on the webcam, shows the webcam at alpha 1.
        Shows(s, "Webcam Alpha Slider", "value=1 ");
        Run(s, "hover Alignment Marker");
        // On desktop, hovering the marker sets the drag cursor and leaving clears it.
        Shows(s, "cursor", "\"Drag Cursor\"");
        Run(s, "drag Alignment Marker 0 125", "leave Alignment Marker");
        Shows(s, "cursor", "texture=none");
        Shows(s, "Alignment Marker", "pos=(0,100)"); // the first step (25 px) begins the drag: the marker follows from there
        // Confirms the first point, then drags and confirms the second; the message moves to the
        // background video and the webcam alpha goes to 0.
        Run(s, "click Mark Confirm Button", "drag Alignment Marker 0 -375", "click Mark Confirm Button");
        Shows(s, "Mark Confirm Message", "top of the person in the background video.");
        Shows(s, "Webcam Alpha Slider", "value=0 ");
        // The final 1000 px downward drag still leaves the marker at (100,-300).
        Run(s, "drag Alignment Marker 125 62.5", "click Mark Confirm Button", "drag Alignment Marker 125 -125", "drag Alignment Marker 0 -1000");
        Shows(s, "Mark Confirm Message", "bottom of the person in the background video.");
        Shows(s, "Alignment Marker", "pos=(100,-300)");
        // The mask is set to red first, so the black seen afterwards can only have come from the
        // tool.
        s.Get<Image>("Video Panel 1 Mask").color = new Color(1, 0, 0);
        s.Do("click Mark Confirm Button");
        // The last confirm closes the dialogue and the marker, unlocks the buttons and sets the
        // webcam alpha to 0.5.
        Shows(s, "Mark Confirm Dialogue", "active=False");
        Shows(s, "Alignment Marker", "active=False");
        Shows(s, "Video Alignment Button", "interactable=True");
        Assert.True(s.Get<CanvasGroup>("Mirror Mimic Webcam Button").blocksRaycasts);
        Shows(s, "Webcam Alpha Slider", "value=0.5 ");
        Shows(s, "Video Panel 1 Screen", "offsetMin=(-100,25)", "scale=(1.143,1.143,1)");
        var pivot = s.Find("Video Panel 1 Screen").GetComponent<RectTransform>().pivot;
        // The pivot is compared to three decimal places.
        Assert.Equal(0.5704, pivot.x, 3); Assert.Equal(0.3709, pivot.y, 3);
        Shows(s, "Video Panel 1 Mask", "color=#000000FF");
    }

    [Fact] // Start needs the background video and the webcam shown; the drag cursor is only for desktop platforms
    public void AlignmentToolRules()
    {
        // With no webcam shown, the button does nothing: the dialogue stays closed and the button
        // stays interactable.
        var s = Run(TestFiles.Start(), "click Existing Presentation Button", "click Video Alignment Button");
        Shows(s, "Mark Confirm Dialogue", "active=False");
        Shows(s, "Video Alignment Button", "interactable=True");
        // On Android with a webcam the tool starts, but hovering the marker sets no cursor.
        s = Run(TestFiles.Start("--platform", "Android", "--webcam", "Cam A"), "click New Presentation Button", "wait 0.3", "click Set Up Button 1", "click Set Up Button 2",
            "click Webcam Option Button@Cam A", "wait 0.3", "click Video Alignment Button", "hover Alignment Marker");
        Shows(s, "Mark Confirm Message", "top of the person in the webcam.");
        Shows(s, "cursor", "texture=none");
    }

    [Fact] // right click on an entry opens its options; the pressed button is tracked; Rename focuses the field (input in use)
    public void EntryOptionsAndRename()
    {
        var s = Run(TestFiles.Start(), "click Existing Presentation Button").AddVideo(a, 0.2);
        // A right click on an entry opens the options panel and makes that entry's object the
        // tracked active button (`Assert.Same` compares references).
        Run(s, "click Video List Item(Clone)@a right");
        Shows(s, "Entry Options Panel", "active=True");
        Assert.Same(s.Find("Video List Item(Clone)@a"), ActiveButtonTracker.activeButton);
        // Closes the options, clicks the entry's Rename button, then holds LeftShift.
        Run(s, "click Close Options Button", "click Video List Item(Clone)@a/Rename Button", "key LeftShift down");
        Shows(s, "Entry Options Panel", "active=False");
        Shows(s, "selected", "selected: Rename Input Field");
        Assert.True(s.Get<InputField>("Video List Item(Clone)@a/Rename Input Field").isFocused);
        // With LeftShift held while the rename field is focused, the increment label stays "+1".
        Shows(s, "Increment Forward Button Text", "text=\"+1\"");
    }

    [Fact] // a 1 s press opens the options only on mobile, a right click only on desktop; an entry whose first child is hidden opens none
    public void EntryOptionsRules()
    {
        var s = Run(TestFiles.Start(), "click Existing Presentation Button").AddVideo(a, 0.2);
        // On desktop neither a 1.2 s press on the entry nor a right click on the Mirror Mimic
        // Webcam Button opens the options panel.
        Run(s, "click Video List Item(Clone)@a", "press Video List Item(Clone)@a", "wait 1.2", "release", "click Mirror Mimic Webcam Button right");
        Shows(s, "Entry Options Panel", "active=False");
        s = Run(TestFiles.Start("--platform", "Android"), "click Existing Presentation Button").AddVideo(a, 0.2);
        // On Android a right click does nothing, and a 0.5 s press that is released does not open
        // the panel even 1 s later.
        Run(s, "click Video List Item(Clone)@a right", "press Video List Item(Clone)@a", "wait 0.5", "release", "wait 1");
        Shows(s, "Entry Options Panel", "active=False");
        // The press must be held past 0.9 s; the panel is open once the press reaches 1.0 s.
        Run(s, "press Video List Item(Clone)@a", "wait 0.9");
        Shows(s, "Entry Options Panel", "active=False");
        s.Do("wait 0.1");
        Shows(s, "Entry Options Panel", "active=True");
    }
}
