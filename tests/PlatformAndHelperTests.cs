/*
 * Checks features outside playback: the help panel's links and demo video, the update check
 * against a local HTTP server, Android share intents, per-platform settings, small UI behaviours,
 * and the static helpers for flags, clock strings, files, paths and transforms. Out captures
 * console output by swapping Console.Out for a StringWriter and restores the old writer in a
 * finally block, even if the action throws. Many assertions read logged lines or OpenURL traces,
 * either from Out or from what Session.Do returns. Tests that touch PlayerPrefs point its file
 * into a temporary folder and restore the previous path afterwards, so keys such as readyToUpdate
 * do not carry over between tests.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using VideoHopExample;
using Xunit;

public class PlatformAndHelperTests
{
    static string Out(Action a)
    {
        var w = new StringWriter();
        var o = Console.Out;
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString();
    }

    static byte[] Utf(string s) { return Encoding.UTF8.GetBytes(s); }

    [Fact] // demo video from /MediaServer (any prefix and case) loads and plays; feedback and website buttons open their addresses
    public void HelpPanelPlaysDemoAndOpensAddresses()
    {
        string dir = TestFiles.Folder();
        try
        {
            using var server = new TestFiles.Server();
            // Files maps a request path to the bytes returned for it.
            server.Files["/media/VideoHOP_Demo.mp4"] = File.ReadAllBytes(TestFiles.Mp4(dir, "demo.mp4", 3));
            // The flag is given with a slash prefix and mixed case, and its value is the base URL
            // that the demo file name is appended to.
            var s = TestFiles.Start("/MediaServer", server.Address + "/media/");
            s.Do("click Existing Presentation Button");
            s.Do("click Help Button");
            s.Do("click Demo Video Button");
            s.Do("wait 0.2");
            Assert.Contains("file=\"" + server.Address + "/media/VideoHOP_Demo.mp4\"", s.Do("show Video Panel 1 Screen"));
            // The list entry shows the file name without its extension.
            Assert.Contains("text=\"VideoHOP_Demo\"", s.Do("show Video List Item(Clone)"));
            s.Do("wait 1.5");
            s.Do("click Play Pause Toggle");
            s.Do("wait 0.5");
            Assert.Contains("playing=True", s.Do("show Video Panel 1 Screen"));
            // Session.Do returns the output of its action, so each OpenURL trace is read straight
            // from the click's result.
            Assert.Contains("OpenURL: mailto:info@videostudio.example", s.Do("click Feedback Button"));
            Assert.Contains("OpenURL: https://www.videostudio.example/videohop.html", s.Do("click Website Button"));
            Assert.Contains("OpenURL: http://www.studio.example/videohop", s.Do("click Shopping Button"));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact] // newer version: update button, readyToUpdate, Yes opens the update page; next runs: "What's new" once
    public void UpdateCheckFindsUpdateThenShowsWhatsNewOnce()
    {
        string prefs = PlayerPrefs.FilePath, dir = TestFiles.Folder();
        // PlayerPrefs is redirected into the temporary folder, so the stored update flag starts
        // empty and is removed with the folder.
        PlayerPrefs.FilePath = Path.Combine(dir, "prefs.json");
        try
        {
            using var server = new TestFiles.Server();
            server.Files["/version"] = Utf("{\"message\":\"1.2.0\"}");
            var s = TestFiles.Start("-updateurl", server.Address + "/version");
            s.Do("wait 0.1");
            Assert.Contains("active=True", s.Do("show Update Dialog Button"));
            Assert.Contains("active=False", s.Do("show Update Panel"));
            // Finding a newer version stores readyToUpdate = 1 and shows only the button, not the
            // panel.
            Assert.Equal(1, PlayerPrefs.GetInt("readyToUpdate"));
            s.Do("click Update Dialog Button");
            s.Do("wait 1");
            Assert.Contains("text=\"A new version of VideoHop is available [v1.2.0]. Would you like to update?\"", s.Do("show Yes No Dialog Message"));
            Assert.Contains("OpenURL: https://www.updates.example/videohop/getupdate.php", s.Do("click Yes Button"));
            // The reported version changes to 1.0.0 and the app is started twice more. The first
            // start shows the "What's new" header and raises OnUpdated; the second shows nothing.
            // So the counter ends at 1 and readyToUpdate is cleared to 0.
            server.Files["/version"] = Utf("{\"message\":\"1.0.0\"}");
            int updated = 0;
            for (int run = 0; run < 2; run++)
            {
                s = TestFiles.Start("-updateurl", server.Address + "/version");
                // The listener is attached before the wait, in time to count the event that the
                // check raises.
                s.Scene.Get<VersionChecker>("Version Checker").OnUpdated.AddListener(() => updated++);
                s.Do("wait 0.1");
                Assert.Contains(run == 0 ? "text=\"What's new in v1.0.0\"" : "active=False", s.Do("show Update Panel Header"));
                Assert.Contains("active=False", s.Do("show Update Dialog Button"));
            }
            Assert.Equal(1, updated);
            Assert.Equal(0, PlayerPrefs.GetInt("readyToUpdate"));
        }
        finally { PlayerPrefs.FilePath = prefs; Directory.Delete(dir, true); }
    }

    [Fact] // bad JSON, a bad version and a 404 log an error and raise nothing; the four version comparisons
    public void UpdateCheckErrorsRaiseNothingAndComparisonsAreRight()
    {
        string prefs = PlayerPrefs.FilePath, dir = TestFiles.Folder();
        PlayerPrefs.FilePath = Path.Combine(dir, "prefs.json");
        try
        {
            using var server = new TestFiles.Server();
            server.Files["/json"] = Utf("not json");
            server.Files["/bad"] = Utf("{\"message\":\"1.x\"}");
            // The flag is set to 1 beforehand, so each failing case can show that it is left
            // unchanged.
            PlayerPrefs.SetInt("readyToUpdate", 1);
            // The three cases are a body that is not JSON, a message that is not a version, and a
            // path the server lacks, which gives a 404.
            foreach (var (path, error) in new[] { ("/json", "[Error] response: not json"), ("/bad", "[Error] Bad response!"), ("/none", "Error: 404") })
            {
                Session s = null;
                // Output from Start and from the following wait are joined, and the error line is
                // searched in either.
                string log = Out(() => s = TestFiles.Start("-updateurl", server.Address + path)) + s.Do("wait 0.1");
                Assert.Contains(error, log);
                Assert.Contains("active=False", s.Do("show Update Dialog Button"));
                Assert.Contains("active=False", s.Do("show Update Panel"));
                Assert.Equal(1, PlayerPrefs.GetInt("readyToUpdate"));
            }
            var last = TestFiles.Start();
            string cmp = Out(() => last.Scene.Get<VersionChecker>("Version Checker").TestVersionComparisons());
            // Carriage returns are stripped, so the expected lines joined with \n also match
            // Windows line endings.
            Assert.Contains("[Log] 0.1.0 is newer 0.0.1? True\n[Log] 1.0.0 is newer 0.1.0? True\n[Log] 1.0.0 is newer 0.0.1? True\n[Log] 0.0.1 is newer 0.1.0? False", cmp.Replace("\r", ""));
        }
        finally { PlayerPrefs.FilePath = prefs; Directory.Delete(dir, true); }
    }

    [Fact] // a URL and a file are shared through Android's send intent with type and extras
    public void ShareSendsUrlAndFileIntents()
    {
        // Starting with the Android platform makes ShareLauncher take its Android path, whose Java
        // calls appear as console trace lines.
        TestFiles.Start("--platform", "Android");
        // Constructing a ShareLauncher performs the share; no further call is needed.
        string url = Out(() => new ShareLauncher(ShareLauncher.ShareKind.URL, "https://media.example/show"));
        string file = Out(() => new ShareLauncher(ShareLauncher.ShareKind.File, "sdcard/clip.mp4"));
        foreach (var o in new[] { url, file })
        {
            Assert.Contains("Call setAction(\"android.content.Intent.ACTION_SEND\")", o);
            Assert.EndsWith("currentActivity).Call startActivity(AndroidJavaObject(android.content.Intent))", o.TrimEnd());
        }
        Assert.Contains("putExtra(\"android.content.Intent.EXTRA_SUBJECT\", \"Check out this VideoHOP collection!\")", url);
        Assert.Contains("putExtra(\"android.content.Intent.EXTRA_TEXT\", \"https://media.example/show\")", url);
        Assert.Contains("setType(\"text/plain\")", url);
        Assert.Contains("CallStatic parse(\"file:///sdcard/clip.mp4\")", file);
        Assert.Contains("putExtra(\"android.content.Intent.EXTRA_STREAM\", AndroidJavaObject(android.net.Uri.parse))", file);
        Assert.Contains("setType(\"video/mp4\")", file);
    }

    [Fact] // Android: awake with focus, big close icons, drag threshold 45, desktop listener off; desktop: none; launched full screen: 1024x768 windowed on the desktop only
    public void PlatformBehaviour()
    {
        Session s = null;
        foreach (bool android in new[] { true, false })
        {
            s = TestFiles.Start("--platform", android ? "Android" : "WindowsPlayer");
            // A known value of 30 shows that the desktop leaves it alone. On Android, focus sets
            // Unity's NeverSleep (−1) and losing focus sets SystemSetting (−2).
            Screen.sleepTimeout = 30;
            s.Do("focus on");
            Assert.Contains("sleepTimeout=" + (android ? -1 : 30), s.Do("show screen"));
            s.Do("focus off");
            Assert.Contains("sleepTimeout=" + (android ? -2 : 30), s.Do("show screen"));
            Assert.Equal(android, s.Do("show Right Panel Toggle Icon").Contains("size=(75,75)"));
            Assert.Contains("dragThreshold=" + (android ? 45 : 10), s.Do("show Event System"));
            // The marker is switched on so that it can be hovered. Only the desktop shows the drag
            // cursor, and leaving the marker resets the cursor on both platforms.
            s.Find("Alignment Marker").SetActive(true);
            s.Do("hover Alignment Marker");
            Assert.Contains(android ? "texture=none" : "texture=\"Drag Cursor\"", s.Do("show cursor"));
            s.Do("leave Alignment Marker");
            Assert.Contains("texture=none", s.Do("show cursor"));
        }
        // Without the full-screen flag, the last (desktop) session keeps 1920x1080 windowed.
        Assert.Contains("width=1920 height=1080 fullScreen=False", s.Do("show screen"));
        foreach (bool android in new[] { true, false })
            Assert.Contains(android ? "width=1920 height=1080 fullScreen=True" : "width=1024 height=768 fullScreen=False",
                TestFiles.Start("--platform", android ? "Android" : "WindowsPlayer", "-screen-fullscreen", "1").Do("show screen"));
    }

    [Fact] // toggle cross-fades its icons, alpha slider sets the screen alpha, loading icon turns 4° a frame, message at Start
    public void SmallBehavioursThroughTheScene()
    {
        Session s = null;
        string start = Out(() => s = TestFiles.Start());
        Assert.Contains("[Log] VideoHOP scene loaded", start);
        // The first toggle turns playback on and shows the pause icon; the second turns it off and
        // shows the play icon again.
        foreach (bool on in new[] { true, false })
        {
            s.Do("click Play Pause Toggle");
            Assert.Contains("alpha=" + (on ? 1 : 0), s.Do("show Pause Icon"));
            Assert.Contains("alpha=" + (on ? 0 : 1), s.Do("show Play Icon"));
        }
        s.Do("slide Webcam Alpha Slider 0.3");
        Assert.Contains("alpha=0.3", s.Do("show Video Panel 2 Screen"));
        s.Find("Loading Icon").SetActive(true);
        s.Do("wait 0.02");
        // One 0.02 s frame turns the icon 4°. The next 0.1 s is five more frames, so the total is
        // 4 + 5 × 4 = 24°.
        Assert.Contains("rotation=(0,0,4)", s.Do("show Loading Icon"));
        s.Do("wait 0.1");
        Assert.Contains("rotation=(0,0,24)", s.Do("show Loading Icon"));
    }

    [Fact] // DebugLogMessager logs at Awake or at Start as set, with its kind, and nothing for an empty message
    public void DebugLogMessagerTiming()
    {
        TestFiles.Start().Do("wait 0.1");
        foreach (var (mode, type, message, atAwake, atStart) in new[] {
            (DebugLogMessager.MessageTiming.Awake, LogType.Warning, "early", "[Warning] early", ""),
            (DebugLogMessager.MessageTiming.Start, LogType.Error, "late", "", "[Error] late"),
            (DebugLogMessager.MessageTiming.Awake, LogType.Log, "", "", "") })
        {
            // The object is created inactive so its fields can be set before Awake. Activating it
            // runs Awake, and the next PlayerLoop.Frame runs Start. Each phase's output is
            // compared separately.
            var go = new GameObject("Messager");
            go.SetActive(false);
            var m = go.AddComponent<DebugLogMessager>();
            Scene.Set(m, "mode", mode);
            Scene.Set(m, "messageType", type);
            Scene.Set(m, "message", message);
            Assert.Equal(atAwake, Out(() => go.SetActive(true)).Trim());
            Assert.Equal(atStart, Out(PlayerLoop.Frame).Trim());
            // Destroying the object leaves the next case with no leftover messager.
            UnityEngine.Object.DestroyImmediate(go);
        }
    }

    [Fact] // the text file editor loads a file into its input field and saves what was typed there; a missing file loads empty
    public void TextFileEditorLoadsAndSavesThroughItsField()
    {
        string dir = TestFiles.Folder();
        try
        {
            string path = Path.Combine(dir, "notes.txt"), saved = Path.Combine(dir, "saved.txt");
            File.WriteAllText(path, "first line");
            var s = TestFiles.Start();
            var editor = s.Scene.Get<TextFileEditor>("Text File Editor");
            editor.LoadTextFile(path);
            Assert.Contains("text=\"first line\"", s.Do("show Text File Field"));
            // What is typed in the field is what gets saved, not the text that was loaded from the
            // file.
            s.Do("type Text File Field \"edited text\"");
            editor.SaveTextFile(saved);
            Assert.Equal("edited text", File.ReadAllText(saved));
            // Loading a file that does not exist empties the field instead of keeping the previous
            // text.
            editor.LoadTextFile(Path.Combine(dir, "missing.txt"));
            Assert.Contains("text=\"\"", s.Do("show Text File Field"));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact] // command-line flags (either prefix, any case, missing, at the end, existing folder only) and clock strings
    public void CommandLineFlagsAndClockStrings()
    {
        string dir = TestFiles.Folder();
        try
        {
            TestFiles.Start();
            // The stored argument array is replaced by reflection, with flags written using both -
            // and / and in mixed case.
            typeof(CommandLineUtility).GetField("commandLineArguments", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new[] { "VideoHOP", "/LogDir", dir, "-Name", "show", "-gone", Path.Combine(dir, "no"), "-last" });
            Assert.Equal(dir, CommandLineUtility.GetFlagValue("logdir"));
            Assert.Equal("show", CommandLineUtility.GetFlagValue("NAME"));
            // A flag that is absent, and a flag with no value after it at the end, both give an
            // empty string.
            Assert.Equal("", CommandLineUtility.GetFlagValue("missing"));
            Assert.Equal("", CommandLineUtility.GetFlagValue("last"));
            Assert.Equal(Path.GetFullPath(dir), CommandLineUtility.GetFlagDirectory("LOGDIR"));
            // GetFlagDirectory returns a full path only for an existing folder. gone names an
            // absent folder and name's value is not a folder, so both give an empty string.
            Assert.Equal("", CommandLineUtility.GetFlagDirectory("gone"));
            Assert.Equal("", CommandLineUtility.GetFlagDirectory("name"));
            // 75.4 s gives 01:15, so the fraction is dropped. Passing true adds hours anyway, and
            // 3725 s = 1 h 2 min 5 s gets its hours field by itself.
            Assert.Equal("01:15", 75.4f.ToClockString());
            Assert.Equal("00:01:15", 75f.ToClockString(true));
            Assert.Equal("01:02:05", 3725f.ToClockString());
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact] // FileHelper/PathHelper write, read, nested folder, rename keeping the extension, combine, parent, delete
    public void FileAndPathHelpers()
    {
        string dir = TestFiles.Folder();
        try
        {
            string nested = PathHelper.CombinePaths(dir, "a", "b", "c"), file = Path.Combine(nested, "clip.txt");
            Assert.Equal(Path.Combine(dir, "a", "b", "c"), nested);
            // EnsureDirectory creates every missing level, a, b and c, at once.
            Assert.True(FileHelper.EnsureDirectory(nested));
            Assert.True(Directory.Exists(nested));
            FileHelper.WriteAllText("héllo", file);
            Assert.Equal("héllo", FileHelper.ReadAllText(file));
            // Reading a missing file gives an empty string instead of throwing.
            Assert.Equal("", FileHelper.ReadAllText(Path.Combine(dir, "none.txt")));
            // A name without an extension keeps the old one (clip.txt → renamed.txt), and a name
            // that already has it is not given a second one (again.txt).
            Assert.True(FileHelper.MoveFileWithExtension(file, "renamed"));
            Assert.True(FileHelper.MoveFileWithExtension(Path.Combine(nested, "renamed.txt"), "again.txt"));
            Assert.Equal(new[] { Path.Combine(nested, "again.txt") }, Directory.GetFiles(nested));
            // The source was already renamed away, so the move reports false.
            Assert.False(FileHelper.MoveFileWithExtension(file, "gone"));
            Assert.Equal(nested, PathHelper.GetFileDirectory(Path.Combine(nested, "again.txt")));
            Assert.Equal(Path.Combine(dir, "a", "b"), PathHelper.GetParentDirectory(nested));
            // Deleting the file leaves its folder in place, and deleting the top folder removes
            // everything below it.
            Assert.True(FileHelper.DeletePath(Path.Combine(nested, "again.txt")));
            Assert.True(FileHelper.PathExists(nested));
            Assert.True(FileHelper.DeletePath(Path.Combine(dir, "a")));
            Assert.False(FileHelper.PathExists(Path.Combine(dir, "a")));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact] // TransformHelper finds or creates a path, destroys children, tells inside a canvas, gets the scene's canvas or makes one
    public void TransformHelpers()
    {
        var s = TestFiles.Start();
        var canvas = s.Find("Main Canvas").transform;
        var c = TransformHelper.FindOrCreatePath(canvas, "Extra/Inner/Leaf");
        Assert.Equal("Leaf", c.name);
        Assert.Same(canvas, c.parent.parent.parent);
        // Backslashes work as separators too, and the existing chain is found again instead of
        // being duplicated. An empty path returns the root itself.
        Assert.Same(c, TransformHelper.FindOrCreatePath(canvas, "Extra\\Inner/Leaf"));
        Assert.Same(canvas, TransformHelper.FindOrCreatePath(canvas, ""));
        Assert.True(TransformHelper.IsInsideCanvas(c));
        Assert.False(TransformHelper.IsInsideCanvas(new GameObject("Loose", typeof(RectTransform)).transform));
        Assert.Same(canvas, TransformHelper.GetOrCreateCanvas());
        var extra = c.parent.parent;
        TransformHelper.DestroyChildren(extra);
        Assert.Equal(0, extra.childCount);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(c == null);
        // After the scene is reset there is no canvas, so one named Canvas is made in overlay mode
        // and reused on the next call.
        PlayerLoop.Reset();
        var made = TransformHelper.GetOrCreateCanvas();
        Assert.Equal("Canvas", made.name);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, made.GetComponent<Canvas>().renderMode);
        Assert.Same(made, TransformHelper.GetOrCreateCanvas());
    }
}
