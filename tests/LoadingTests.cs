/*
 * Walks the app's loading paths end to end through a Session. These cover the set-up wizard for
 * one to four screens, webcams, and local files picked through a file dialog answered on standard
 * input or through the in-app browser. They also cover URLs served by a local TestFiles.Server,
 * the update prompt and the modal dialogs. Each test starts its own session, often with
 * command-line style arguments, and checks objects by name through their text descriptions.
 * PlayerPrefs is pointed at a file in the per-test folder for the test's lifetime, so remembered
 * folders stay in that folder, and Dispose restores the previous path.
 */
using System;
using System.IO;
using System.Text;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using VideoHopExample;
using Xunit;

public class LoadingTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so oldPrefs captures the path that was
    /// in use before the constructor redirects it.
    /// </summary>
    readonly string dir = TestFiles.Folder(), oldPrefs = PlayerPrefs.FilePath;
    Session s;

    public LoadingTests() { PlayerPrefs.FilePath = Path.Combine(dir, "prefs.json"); }

    public void Dispose() { PlayerPrefs.FilePath = oldPrefs; Directory.Delete(dir, true); }

    void Do(params string[] lines) { foreach (var l in lines) s.Do(l); }

    /// <summary>
    /// Fetches the object's description once and requires every given fragment to appear in it.
    /// </summary>
    void Has(string name, params string[] parts)
    {
        string shown = s.Do("show " + name);
        foreach (var p in parts) Assert.Contains(p, shown);
    }

    /// <summary>
    /// The file dialog reads its answer from standard input, so the reply is queued on Console.In
    /// before the click. A path picks that file, a number picks that entry of the listing, and an
    /// empty line cancels; the click's output, including the listing, is returned.
    /// </summary>
    string Pick(string button, string answer)
    {
        Console.SetIn(new StringReader(answer + "\n"));
        return s.Do("click " + button);
    }

    /// <summary>
    /// Reads the type label of screen i, where screens are numbered from 1.
    /// </summary>
    string Tag(int i) { return s.Get<Text>("Video Type Tag " + i).text; }

    [Fact] // One -> Playlist Video opens the load panel; wizard closes after its frames, tagged, buttons back
    public void WizardOneScreenPlaylistVideo()
    {
        s = TestFiles.Start();
        Do("click New Presentation Button");
        Has("Set Up Header Text", "\"Select the Number of Screens\"");
        Do("click Set Up Button 1");
        Has("Set Up Header Text", "\"Select What to Display on Screen 1\"");
        Has("Set Up Button 3", "\"URL Link to Video\"");
        // While a screen's content is being chosen, only three options are shown; the fourth
        // button reappears once the wizard closes.
        Assert.False(s.Find("Set Up Button 4").activeSelf);
        Do("click Set Up Button 1");
        // Picking Playlist Video opens the load panel while the wizard is still up, and the wizard
        // has closed by the end of the 0.2 s wait.
        Has("Select Video Panel", "active=True");
        Has("Set Up Wizard", "active=True");
        Do("wait 0.2");
        Has("Set Up Wizard", "active=False");
        Assert.Equal("Playlist Video", Tag(1));
        Assert.True(s.Find("Set Up Button 4").activeSelf);
        // With one screen, panel 2 stays hidden and the crop border sits under the video area.
        Assert.False(s.Find("Video Panel 2").activeSelf);
        Assert.Equal("Video Area", s.Find("Crop Area Border").transform.parent.name);
    }

    [Fact] // overlaid screens fill the container, URL panel holds the wizard; crop area sized; no camera -> popup, asked again
    public void WizardTwoOverlaidAndFourScreens()
    {
        s = TestFiles.Start();
        Do("click New Presentation Button", "click Set Up Button 2");
        Has("Set Up Header Text", "\"Two Screens Side by Side or Overlayed?\"");
        Do("click Set Up Button 2");
        Has("Set Up Header Text", "Opaque, Background Screen");
        // Overlaid screens turn off the container's vertical layout and stretch panel 2 over the
        // whole container, with anchors from 0 to 1 and zero offsets, printed with two decimals by
        // Vector2's ToString.
        Assert.False(s.Get<VerticalLayoutGroup>("Video Panel Container").enabled);
        var rt = s.Get<RectTransform>("Video Panel 2");
        Assert.True(rt.gameObject.activeSelf);
        Assert.Equal("(0.00, 0.00)(1.00, 1.00)(0.00, 0.00)(0.00, 0.00)", "" + rt.anchorMin + rt.anchorMax + rt.offsetMin + rt.offsetMax);
        // Button 3 gives the background screen a URL and button 1 gives the foreground screen a
        // playlist video. The wizard stays open until Add is pressed on the URL panel, and the
        // tags then read URL for screen 1 and Playlist Video for screen 2.
        Do("click Set Up Button 3");
        Has("Set Up Header Text", "Transparent, Foreground Screen");
        Do("click Set Up Button 1", "wait 0.2");
        Has("Set Up Wizard", "active=True");
        Do("click Wizard URL Add Button", "wait 0.2");
        Has("Set Up Wizard", "active=False");
        Assert.Equal("URL|Playlist Video", Tag(1) + "|" + Tag(2));
        // With overlaid screens, the crop border moves under panel 1's mask and is inset by 450 at
        // the sides and 60 at the top and bottom.
        Assert.Equal("Video Panel 1 Mask", s.Find("Crop Area Border").transform.parent.name);
        Has("Crop Area Border", "offsetMin=(450,60) offsetMax=(-450,-60)");

        // The wizard runs again for four screens. Choosing a webcam when none is available shows
        // the popup and leaves the selection panel hidden, and after OK the screen 1 question is
        // asked again.
        Do("wait 0.5", "click New Presentation Menu Button", "click Set Up Button 4");
        Do("click Set Up Button 2");
        Has("OK Dialog Message", "There are no more webcam streams");
        Has("Webcam Selection Panel", "active=False");
        Do("click OK Dialog Button");
        Has("Set Up Header Text", "\"Select What to Display on Screen 1\"");
        // at a person's pace each source goes to its own screen
        using var server = new TestFiles.Server();
        // Only d.mp4 is served, and it is reached by URL; the other three sources are local paths
        // typed into the address field.
        server.Files["/d.mp4"] = File.ReadAllBytes(TestFiles.Mp4(dir, "d.mp4", 4));
        string[] files = { TestFiles.Mp4(dir, "a.mp4", 5), TestFiles.Mp4(dir, "b.mp4", 6), TestFiles.Wav(dir, "c.wav", 2), server.Address + "/d.mp4" };
        // Screens 1 to 3 take a.mp4, b.mp4 and the wav through the local file panel and screen 4
        // takes the URL, with waits between steps. Each screen is then checked to show its own
        // source.
        for (int i = 0; i < 3; i++) Do("click Set Up Button 1", "wait 0.5", "type Local File Address Input " + files[i], "click Apply Button", "wait 0.5");
        Do("click Set Up Button 3", "wait 0.5", "type Wizard URL Input Field " + files[3], "click Wizard URL Add Button", "wait 1");
        Has("Set Up Wizard", "active=False");
        Assert.Equal("Playlist Video|URL", Tag(3) + "|" + Tag(4));
        for (int i = 0; i < 4; i++) Has("Video Panel " + (i + 1) + " Screen", "file=\"" + files[i] + "\"");
        // With four screens, the side inset of the crop border narrows from 450 to 175 while the
        // top and bottom stay at 60.
        Has("Crop Area Border", "offsetMin=(175,60) offsetMax=(-175,-60)");
    }

    [Fact] // an option per camera; a confirmed one is shown, listed, its option gone; WebCam button reopens the rest
    public void WebcamsListedConfirmedAndShown()
    {
        // Two camera names are passed as --webcam arguments.
        s = TestFiles.Start("--webcam", "Cam A", "--webcam", "Cam B");
        Do("click New Presentation Button", "wait 0.6");
        // After the wait the selection panel holds four children, and the first child under the
        // parent of Cam B's option button previews Cam B's WebCamTexture.
        Assert.Equal(4, s.Find("Webcam Selection Panel").transform.childCount);
        var preview = s.Find("Webcam Option Button@Cam B").transform.parent.GetChild(0).GetComponent<DisplayUGUI>();
        Assert.Equal("Cam B", ((WebCamTexture)preview._defaultTexture).deviceName);
        Do("click Set Up Button 1", "click Set Up Button 2");
        Has("Webcam Selection Panel", "active=True");
        // Confirming Cam B removes its option at once. After 0.3 s screen 1 shows its texture, the
        // playlist lists it as a webcam stream and the tag reads Webcam.
        Do("click Webcam Option Button@Cam B");
        Assert.Null(s.Find("Webcam Option Button@Cam B"));
        Do("wait 0.3");
        Has("Video Panel 1 Screen", "texture=\" Cam B\"");
        Has("Video List Item(Clone)/Video List Item Title", "\"Webcam Stream: Cam B\"");
        Assert.Equal("Webcam", Tag(1));
        // The WebCam button reopens the selection with Cam A, the camera not yet used, still
        // offered.
        Do("click WebCam Button");
        Has("Webcam Selection Panel", "active=True");
        Assert.NotNull(s.Find("Webcam Option Button@Cam A"));
        // the wizard again: its first webcam goes to screen 1
        Do("click New Presentation Menu Button", "wait 0.6", "click Set Up Button 1", "click Set Up Button 2", "click Webcam Option Button@Cam A", "wait 0.3");
        Has("Set Up Wizard", "active=False");
        Has("Video Panel 1 Screen", "texture=\" Cam A\"");
    }

    [Fact] // none left -> popup; error while tried -> error panel; Mirror Mimic remove stops it, frees the screen, re-lists it
    public void WebcamFailureAndRemoval()
    {
        s = TestFiles.Start("--webcam", "Cam A");
        // Before the wizard has run, the WebCam button gives the no-more-streams popup even though
        // Cam A was passed.
        Do("click WebCam Button");
        Has("OK Dialog Message", "There are no more webcam streams");
        Do("click OK Dialog Button", "click New Presentation Button");
        // An error logged right after the wizard opens shows the error panel. The flag reads false
        // when it is checked, and no camera option is created.
        Debug.LogError("Could not start webcam: Cam A");
        Do("wait 0.3");
        Has("Error Panel", "active=True");
        Assert.False(ModalPanelLog.errorIsDetected);
        Assert.Null(s.Find("Webcam Option(Clone)"));
        Do("click Error Panel OK Button", "click New Presentation Menu Button", "wait 0.3", "click Set Up Button 1", "click Set Up Button 2", "click Webcam Option Button@Cam A", "wait 0.3");
        // The texture is captured before removal so that its isPlaying can still be checked after
        // the screen has dropped it.
        var cam = (WebCamTexture)s.Get<DisplayUGUI>("Video Panel 1 Screen")._defaultTexture;
        Do("click Mirror Mimic Webcam Remove Button");
        Assert.False(cam.isPlaying);
        Has("Video Panel 1 Screen", "texture=\"Default Screen\"");
        Assert.NotNull(s.Find("Webcam Option Button@Cam A"));
        // A clip added afterwards lands on screen 1, which shows that the removal freed that
        // screen.
        s.AddVideo(TestFiles.Mp4(dir, "clip.mp4", 2), 0.3);
        Has("Video Panel 1 Screen", "clip.mp4\"", "duration=2000");
    }

    [Fact] // file dialog -> address field -> Apply: entry, video on screen 1, seek bar and counter get its length
    public void LocalFileLoadsOnFirstScreen()
    {
        string clip = TestFiles.Mp4(dir, "clip.mp4", 5);
        s = TestFiles.Start();
        Do("click Existing Presentation Button", "click Add Video Button");
        // The answer is the clip's full path, which the dialog copies into the address field.
        Pick("Load Video Button", clip);
        Has("Local File Address Input", "\"" + clip + "\"");
        Do("click Apply Button", "wait 0.3");
        // A 5 s clip gives a duration of 5000 on the screen and a maximum of 5000 on the seek
        // slider. The counter shows 00:05.00, and the list title drops the extension.
        Has("Video Panel 1 Screen", "file=\"" + clip + "\"", "duration=5000");
        Has("Seek Slider", "max=5000");
        Has("Video Time Counter", "\"00:00.00 / 00:05.00\"");
        Has("Video List Item(Clone)/Video List Item Title", "\"clip\"");
    }

    [Fact] // folder remembered and its matching files listed; cancel adds nothing; audio image and zoom button follow the file
    public void FileDialogRemembersFolderCancelsAndAudio()
    {
        string tone = TestFiles.Wav(dir, "tone.wav", 3);
        TestFiles.Mp4(dir, "clip.mp4", 5);
        File.WriteAllText(Path.Combine(dir, "notes.txt"), "x");
        s = TestFiles.Start();
        Do("click Add Video Button");
        Pick("Load Video Button", tone);
        // A wav file shows the audio image and hides the zoom mark button.
        Do("click Apply Button", "wait 0.6");
        Has("Audio File Image", "active=True");
        Has("Zoom Mark Button", "active=False");

        // A second session reads the same prefs file, so its dialog lists the folder the wav came
        // from.
        s = TestFiles.Start();
        Do("click Add Video Button");
        // An empty answer cancels. The listing names the folder and numbers the clip and the wav
        // but leaves out the txt file; the address stays empty, the browser component is disabled
        // and no entry is added.
        string shown = Pick("Load Video Button", "");
        foreach (var x in new[] { "Folder: " + dir, "1. clip.mp4", "2. tone.wav", "File dialog cancelled" }) Assert.Contains(x, shown);
        Assert.DoesNotContain("notes.txt", shown);
        Do("wait 0.1");
        Has("Local File Address Input", "text=\"\"");
        Has("Video File Browser", "enabled=False");
        Assert.Null(s.Find("Video List Item(Clone)"));
        // Answer 1 picks clip.mp4, the first listed entry, and loading it brings the zoom button
        // back and hides the audio image.
        Pick("Load Video Button", "1");
        Do("click Apply Button", "wait 0.3");
        Has("Video List Item(Clone)/Video List Item Title", "\"clip\"");
        Has("Audio File Image", "active=False");
        Has("Zoom Mark Button", "active=True");
    }

    [Fact] // Android: the in-app browser with storage bookmarks; its OK hands the path on
    public void AndroidBrowserHandsPathOn()
    {
        string clip = TestFiles.Mp4(dir, "clip.mp4", 4);
        // Setting this preference key makes the in-app browser open in the test folder, where
        // Files/clip.mp4 can be clicked.
        PlayerPrefs.SetString("lastDirectoryVideo File Browser", dir);
        s = TestFiles.Start("--platform", "Android");
        Do("click Add Video Button", "click Load Video Button");
        Has("File Browser", "active=True");
        Assert.NotNull(s.Find("BookMarks/Internal"));
        // Clicking the file puts its name in the name field, so OK submits the full selected path
        // and hides the browser; a moment later the path appears in the address field.
        Do("click Files/clip.mp4", "click OK");
        Has("File Browser", "active=False");
        Do("wait 0.1");
        Has("Local File Address Input", "\"" + clip + "\"");
        Do("click Apply Button", "wait 0.3");
        Has("Video Panel 1 Screen", "duration=4000");
    }

    [Fact] // a served URL is tried on the test panel, then added and loaded, its duration kept
    public void UrlVideoTriedAndAdded()
    {
        using var server = new TestFiles.Server();
        server.Files["/v/clip.mp4"] = File.ReadAllBytes(TestFiles.Mp4(dir, "clip.mp4", 5));
        string url = server.Address + "/v/clip.mp4";
        s = TestFiles.Start();
        int ended = 0;
        s.Get<InputField>("URL Input Field").onEndEdit.AddListener(t => ended++);
        Do("click Add Video Button", "click Web Video Button", "type URL Input Field " + url, "click Apply Button", "wait 0.1");
        Assert.Equal(1, ended); // the typed edit ends once, not again when Apply is pressed
        // The URL is opened on the test panel first. 0.5 s later that panel is empty, screen 1
        // plays the URL, and its 5 s length is recorded as addedDurationSec.
        Has("Test Video Panel Screen", "file=\"" + url + "\"");
        Do("wait 0.5");
        Has("Test Video Panel Screen", "file=none");
        Has("Video Panel 1 Screen", "file=\"" + url + "\"");
        Assert.Equal(5f, s.Get<URLPlaylistEntryHandler>("URL Playlist Entry Handler").addedDurationSec);
    }

    [Fact] // 404 / closed port -> "not valid", OK clears field and flag; failed replacement asks again, reopens the panel
    public void InvalidAndFailedReplacementUrls()
    {
        using var server = new TestFiles.Server();
        s = TestFiles.Start();
        Do("click Add Video Button", "click Web Video Button");
        // A path the server lacks and a URL on port 9 of the loopback address must both produce
        // the same not-valid popup.
        foreach (var url in new[] { server.Address + "/missing.mp4", "http://127.0.0.1:9/x.mp4" })
        {
            Do("type URL Input Field " + url, "click Apply Button", "wait 0.6");
            Has("OK Dialog Message", "\"This URL is not valid, please try another.\"");
            // The error flag is set while the popup is showing, and its OK clears the flag and
            // empties the field.
            Assert.True(ModalPanelLog.errorIsDetected);
            Do("click OK Dialog Button");
            Has("URL Input Field", "text=\"\"");
            Assert.False(ModalPanelLog.errorIsDetected);
        }
        // Neither failure added a playlist entry.
        Assert.Null(s.Find("Video List Item(Clone)"));
        Do("click Cancel Add Video Button", "click Local File Tab Button");
        string bad = server.Address + "/gone/clip.mp4";
        // A replacement URL added directly fails. The message quotes only its first 25 characters
        // followed by an ellipsis, and OK reopens the video panel with the URL container showing.
        s.Get<URLPlaylistEntryHandler>("URL Playlist Entry Handler").AddVideoFromURL(bad);
        Do("wait 0.6");
        Has("OK Dialog Message", "\"The video from the URL: " + bad.Substring(0, 25) + "...  does not have a valid link.");
        Do("click OK Dialog Button");
        Has("Select Video Panel", "active=True");
        Has("URL Address Container", "active=True");
        Assert.False(ModalPanelLog.errorIsDetected);
    }

    [Fact] // the update's Yes/No popup: No only closes it, Yes opens the page once and closes it
    public void UpdateYesNoDialog()
    {
        using var server = new TestFiles.Server();
        // The version endpoint returns a message of 9.9.9, which the prompt quotes as v9.9.9.
        server.Files["/version"] = Encoding.UTF8.GetBytes("{\"message\":\"9.9.9\"}");
        s = TestFiles.Start("-updateurl", server.Address + "/version");
        Do("wait 0.1", "click Update Dialog Button", "wait 1.1");
        Has("Yes No Dialog Message", "\"A new version of VideoHop is available [v9.9.9]. Would you like to update?\"");
        // The output of No must not mention OpenURL. The output of Yes splits into two pieces on
        // "OpenURL: ", which means the page is opened exactly once.
        Assert.DoesNotContain("OpenURL", s.Do("click No Button"));
        Has("Yes No Dialog", "active=False");
        Do("click Update Dialog Button", "wait 1.1");
        Assert.Equal(2, s.Do("click Yes Button").Split("OpenURL: ").Length);
        Has("Yes No Dialog", "active=False");
    }

    [Fact] // OK/Yes/No run their action once, then close; errors flagged only while a webcam or URL is tried
    public void DialogActionsOnceAndErrorFlag()
    {
        s = TestFiles.Start();
        int ok = 0, yes = 0, no = 0;
        DialogManager.Instance.OpenOk("Saved", () => ok++, "Fine");
        Has("OK Dialog Message", "\"Saved\"");
        Has("OK Dialog Button", "\"Fine\"");
        // The button is clicked and its onClick is then invoked once more directly; the count
        // stays at 1, so the action runs only once per opening.
        Do("click OK Dialog Button");
        s.Get<Button>("OK Dialog Button").onClick.Invoke();
        Assert.Equal(1, ok);
        Has("OK Dialog", "active=False");
        DialogManager.Instance.OpenYesNo("Sure?", () => yes++, () => no++);
        Do("click Yes Button");
        // After Yes, neither a second Yes nor a No reaches the callbacks.
        s.Get<Button>("Yes Button").onClick.Invoke();
        s.Get<Button>("No Button").onClick.Invoke();
        Assert.Equal("1 0", yes + " " + no);
        DialogManager.Instance.OpenYesNo("Sure?", () => yes++, () => no++);
        Do("click No Button");
        Assert.Equal("1 1", yes + " " + no);
        Has("Yes No Dialog", "active=False");

        // An error logged before any adding flag is set, and a warning logged during URL adding,
        // both leave the flag false; only the error logged while adding sets it.
        Debug.LogError("before");
        URLPlaylistEntryHandler.addingURLVideo = true;
        Debug.LogWarning("warn");
        Assert.False(ModalPanelLog.errorIsDetected);
        Debug.LogError("while");
        Assert.True(ModalPanelLog.errorIsDetected);
        URLPlaylistEntryHandler.addingURLVideo = ModalPanelLog.errorIsDetected = false;
        // The webcam adding flag counts as well, and an exception logged through LogException sets
        // the flag just as an error does.
        SetUpWizardHandler.addingNewWebcam = true;
        Debug.LogException(new Exception("cam"));
        Assert.True(ModalPanelLog.errorIsDetected);
    }
}
