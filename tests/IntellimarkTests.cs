/*
 * Drives the app's marking features through text commands on a Session. Each test starts a fresh
 * session, and most of them load generated clips into the playlist, create marks through the
 * dialogue or directly on the Intellimark object, then play or seek and read back what the screen,
 * time counter and debug text show. Seek slider values are milliseconds, so 3040 is the 3.04 s the
 * debug text reports, and a 10 s clip reports duration=10000. Marks are looked up by file path,
 * which is why renames, duplicate entries and removals are checked through GetMarks.
 */
using System;
using System.IO;
using VideoHopExample;
using Xunit;

public class IntellimarkTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own folder for generated
    /// clips; Dispose deletes it with everything in it.
    /// </summary>
    readonly string dir = TestFiles.Folder();
    /// <summary>
    /// Each test assigns this from TestFiles.Start before any helper runs, and every helper below
    /// dereferences it.
    /// </summary>
    Session s;

    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>
    /// Writes a 10-second clip into the test folder, adds it to the session and returns its path,
    /// which is the key GetMarks looks marks up by.
    /// </summary>
    string Load(string name)
    {
        string path = TestFiles.Mp4(dir, name, 10);
        s.AddVideo(path, 0.2);
        return path;
    }

    /// <summary>
    /// This is looked up again on each access, so it always reads the controller of the current
    /// session.
    /// </summary>
    Intellimark Marks { get { return s.Get<IntellimarkController>("Intellimark Controller").intellimark; } }

    /// <summary>
    /// Returns the session's text description of the named object; the asserts search it for
    /// fragments such as text=, rate= or scale=.
    /// </summary>
    string Show(string name) { return s.Do("show " + name); }

    // a speed mark through its dialogue acts, is listed, edited, is removed
    [Fact]
    public void SpeedMarkFromTheStart()
    {
        s = TestFiles.Start();
        Assert.Contains("text=\"No intellimark yet\"", Show("Intellimark Debug Text"));
        Load("clip.mp4");
        // Moving the slider to 3040 ms places the mark at 3.04 s.
        s.Do("slide Seek Slider 3040");
        s.Do("click Speed Mark Button");
        Assert.Contains("text=\"Select speed\"", Show("Mark Confirm Message"));
        // The debug text afterwards reports option 5 of the speed dropdown as 2x.
        s.Do("choose Speed Selection Dropdown 5");
        s.Do("click Mark Confirm Button");
        Assert.Contains(@"Mark count: 1\nSpeed at 3.04s: 2x", Show("Intellimark Debug Text"));
        // Playback starts at 2.6 s. After 0.4 s it is still short of the 3.04 s mark, so the rate
        // is 1, and 0.2 s more carries it past the mark, so the rate is 2.
        s.Do("slide Seek Slider 2600");
        s.Do("click Play Pause Toggle");
        s.Do("wait 0.4");
        Assert.Contains("rate=1 ", Show("Video Panel 1 Screen"));
        s.Do("wait 0.2");
        Assert.Contains("rate=2 ", Show("Video Panel 1 Screen"));
        s.Do("click Play Pause Toggle");
        s.Do("click Marks Button");
        Assert.Contains(@"text=""2x speed\nAt: 00:03.04""", Show("Mark Listing(Clone)/Mark Listing Information"));
        Assert.Contains("sprite=\"Speed Mark Icon\"", Show("Mark Listing(Clone)/Mark Listing Icon"));
        // Editing reopens the same speed prompt, and confirming it leaves the count at one mark
        // instead of adding a second.
        s.Do("click Mark Listing(Clone)/Mark Listing Edit Button");
        Assert.Contains("text=\"Select speed\"", Show("Mark Confirm Message"));
        s.Do("click Mark Confirm Button");
        Assert.Contains(@"Mark count: 1\nSpeed at 3.04s: 2x", Show("Intellimark Debug Text"));
        s.Do("click Mark Listing(Clone)/Mark Listing Remove Button");
        // Removal is checked a moment later through the children of the listing content, not
        // through the debug text.
        s.Do("wait 0.1");
        Assert.DoesNotContain("Mark Listing(Clone)", s.Do("list Mark Listing Content"));
    }

    // a renamed entry's marks are listed under its new name and still act; a file named like it has none; Shift follows again
    [Fact]
    public void RenamedEntryKeepsItsMarks()
    {
        s = TestFiles.Start();
        string clip = Load("clip.mp4");
        s.Do("slide Seek Slider 1000");
        // The pause mark at 1 s is made before both renames, so it has to follow the entry through
        // two name changes.
        s.Do("click Pause Mark Button");
        foreach (var name in new[] { "opening", "talk" })
        {
            s.Do("click Video List Item(Clone)#0/Rename Button");
            s.Do("type Video List Item(Clone)#0/Rename Input Field " + name);
        }
        // Holding Shift switches the increment buttons to 0.1 steps, and releasing it restores
        // steps of 1.
        s.Do("key LeftShift down");
        Assert.Contains("text=\"+0.1\"", Show("Increment Forward Button Text"));
        s.Do("key LeftShift up");
        Assert.Contains("text=\"+1\"", Show("Increment Forward Button Text"));
        // The marks dialog is opened and closed twice, so the listing must show the latest name
        // again after it is reopened.
        for (int i = 0; i < 2; i++)
        {
            s.Do("click Marks Button");
            Assert.Contains("text=\"talk.mp4\"", Show("Mark Listing(Clone)/Mark Listing File Name"));
            s.Do("click Close Marks Dialog Button");
        }
        // Two seconds of play from 0 would pass 1 s; the screen stops at 1020 ms and is not
        // playing, which shows that the pause mark still acts after the renames.
        s.Do("slide Seek Slider 0");
        s.Do("click Play Pause Toggle");
        s.Do("wait 2");
        Assert.Contains("time=1020 duration=10000 playing=False", Show("Video Panel 1 Screen"));
        // A new file whose name matches the renamed entry gets an empty list, not the renamed
        // entry's marks.
        string talk = Load("talk.mp4");
        Assert.Empty(Marks.GetMarks(talk));
        // Removing the entry drops its marks entirely, so GetMarks returns null rather than an
        // empty list.
        s.Do("click Video List Item(Clone)#0/Remove Button");
        s.Do("wait 0.2");
        Assert.Null(Marks.GetMarks(clip));
    }

    // Each kind acts when playback crosses it (speed, zoom, jump, crop, pause); a seek back lets a mark act again
    [Fact]
    public void EachKindActsWhenPlaybackCrossesIt()
    {
        s = TestFiles.Start();
        string clip = Load("clip.mp4");
        // There is one mark of each kind, placed in play order: speed from 0.5 to 1.5 s, zoom from
        // 1 to 2 s, a jump from 2 s to 6 s, a crop at 6.5 s and a pause at 7 s.
        Marks.AddMark(clip, new VideoMark { action = MarkType.Speed, start = 0.5f, end = 1.5f });
        Marks.AddMark(clip, new VideoMark { action = MarkType.Zoom, start = 1f, end = 2f });
        Marks.AddMark(clip, new VideoMark { action = MarkType.Jump, start = 2f, end = 6f });
        Marks.AddMark(clip, new VideoMark { action = MarkType.Crop, start = 6.5f, bounds = new float[] { -200, -300, 200, 300 } });
        Marks.AddMark(clip, new VideoMark { action = MarkType.Pause, start = 7f });
        s.Do("click Play Pause Toggle");
        // At 0.4 s playback is still before the speed mark. After 0.3 s more it is inside it, so
        // the rate reads 1.5, and there is no scale yet because zoom starts at 1 s.
        s.Do("wait 0.4");
        Assert.Contains("rate=1 ", Show("Video Panel 1 Screen"));
        s.Do("wait 0.3");
        Assert.Contains("rate=1.5 ", Show("Video Panel 1 Screen"));
        Assert.DoesNotContain("scale=", Show("Video Panel 1 Screen"));
        // The next waits bring playback into the zoom range, where the scale is 2, and then across
        // the 2 s jump, after which the counter reads 00:06.
        s.Do("wait 0.6");
        Assert.Contains("scale=(2,2,1)", Show("Video Panel 1 Screen"));
        s.Do("wait 0.5");
        Assert.Contains("text=\"00:06.", Show("Video Time Counter"));
        // Past 6.5 s the crop sets the scale to 1.704, and the pause mark at 7 s stops playback at
        // 7020 ms with the toggle turned off.
        s.Do("wait 0.6");
        Assert.Contains("scale=(1.704,1.704,1)", Show("Video Panel 1 Screen"));
        Assert.Contains("time=7020 duration=10000 playing=False", Show("Video Panel 1 Screen"));
        Assert.Contains("value=False", Show("Play Pause Toggle"));
        // After a seek back to 1.8 s and play, playback crosses the 2 s jump again and lands at 6
        // s once more.
        s.Do("slide Seek Slider 1800");
        s.Do("click Play Pause Toggle");
        s.Do("wait 0.3");
        Assert.Contains("text=\"00:06.", Show("Video Time Counter"));
    }

    // A loop from its dialogue (count, then end) returns to its start that many times, then goes on; a seek back re-arms it
    [Fact]
    public void LoopReturnsItsCountThenGoesOn()
    {
        s = TestFiles.Start();
        Load("clip.mp4");
        s.Do("slide Seek Slider 1000");
        // The loop dialogue asks for the count first and then for the end point, which is set by
        // moving the slider before confirming.
        s.Do("click Loop Mark Button");
        Assert.Contains("text=\"How many times?\"", Show("Mark Confirm Message"));
        // The debug text shows count option 1 as 2x, for a loop running from 1 s to 2 s.
        s.Do("choose Loop Count Dropdown 1");
        s.Do("click Mark Confirm Button");
        Assert.Contains("text=\"Select end of jump.\"", Show("Mark Confirm Message"));
        s.Do("slide Seek Slider 2000");
        s.Do("click Mark Confirm Button");
        Assert.Contains(@"Loop 1s-2s 2x\nfiredCount: 0", Show("Intellimark Debug Text"));
        // Playing from 1.5 s, the counter is checked after waits of 0.7, 1 and 1 s. The first two
        // times playback has been sent back into 00:01, and the third time it has gone on into
        // 00:02, which leaves firedCount at 2.
        s.Do("slide Seek Slider 1500");
        s.Do("click Play Pause Toggle");
        foreach (var step in new[] { "0.7 00:01.", "1 00:01.", "1 00:02." })
        {
            s.Do("wait " + step.Split(' ')[0]);
            Assert.Contains("text=\"" + step.Split(' ')[1], Show("Video Time Counter"));
        }
        Assert.Contains("firedCount: 2", Show("Intellimark Debug Text"));
        // Seeking to 0.5 s, before the loop start, re-arms the loop. 1.7 s later playback has
        // passed 2 s once and been sent back into 00:01, so firedCount reads 1.
        s.Do("slide Seek Slider 500");
        s.Do("wait 1.7");
        Assert.Contains("text=\"00:01.", Show("Video Time Counter"));
        Assert.Contains("firedCount: 1", Show("Intellimark Debug Text"));
    }

    // Marks stay with their video when the playlist moves (also at its ends) and go with it when removed (a copy keeps them)
    [Fact]
    public void MarksFollowTheirVideoInThePlaylist()
    {
        s = TestFiles.Start();
        // Clip b is added twice, so the playlist holds four entries, two of which share one path
        // and therefore one mark list.
        string a = Load("a.mp4"), b = Load("b.mp4"), c = Load("c.mp4");
        Load("b.mp4");
        // Each path gets a pause mark whose start, 1, 2 or 3, identifies that path in the asserts
        // below.
        foreach (var p in new[] { a, b, c }) Marks.AddMark(p, new VideoMark { action = MarkType.Pause, start = p == a ? 1 : p == b ? 2 : 3 });
        var vpc = s.Get<VideoPanelController>("Video Panel Controller");
        // The moves try both ends of the playlist, index 0 upward and index 3 downward. Each
        // path's first start must come out unchanged.
        vpc.MovePlaylistItem("up", 0);
        vpc.MovePlaylistItem("down", 3);
        vpc.MovePlaylistItem("down", 0);
        vpc.MovePlaylistItem("up", 3);
        Func<string, float> first = p => Marks.GetMarks(p)[0].start;
        Assert.Equal(new[] { 1f, 2f, 3f }, new[] { first(a), first(b), first(c) });
        // Removing a drops its marks. Removing one of the two b entries keeps b's marks, because
        // the other copy is still in the playlist.
        s.Do("click Video List Item(Clone)@a/Remove Button");
        s.Do("click Video List Item(Clone)@b/Remove Button");
        s.Do("wait 0.2");
        Assert.Null(Marks.GetMarks(a));
        Assert.Equal(new[] { 2f, 3f }, new[] { first(b), first(c) });
        s.Do("click Video List Item(Clone)@b/Remove Button");
        s.Do("wait 0.2");
        Assert.Null(Marks.GetMarks(b));
        Assert.Equal(3f, first(c));
    }

    // An index outside a dropdown's values throws IndexOutOfRangeException
    [Fact]
    public void DropdownIndexError()
    {
        s = TestFiles.Start();
        var d = s.Get<IntellimarkConfirmDialogue>("Mark Confirm Dialogue");
        // Index 6 lies past the speed and loop-count options and -1 lies below the zoom options;
        // each call must throw rather than clamp the index.
        foreach (Action bad in new Action[] { () => d.GetSpeedValue(6), () => d.GetZoomValue(-1), () => d.GetLoopCountValue(6) })
            Assert.Throws<IndexOutOfRangeException>(bad);
    }
}
