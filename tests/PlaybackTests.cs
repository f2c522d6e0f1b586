/*
 * Drives the main video panel through scripted UI actions and checks the Video Panel 1 Screen
 * description, the time counter, the seek slider and the playlist entries. Each test instance
 * makes a temporary folder holding an 8 s clip, a 3 s intro and a 5 s WAV tone, and Dispose
 * deletes it. Load starts a session only when none exists, so repeated calls add to one playlist,
 * and setting s to null forces a fresh session on the next Load. The helper properties look up
 * their scene objects again on every use.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VideoHopExample;
using Xunit;

public class PlaybackTests : IDisposable
{
    readonly string dir = TestFiles.Folder();
    readonly string clip, intro, tone;
    Session s;

    public PlaybackTests()
    {
        clip = TestFiles.Mp4(dir, "clip.mp4", 8); intro = TestFiles.Mp4(dir, "intro.mp4", 3); tone = TestFiles.Wav(dir, "tone.wav", 5);
    }

    public void Dispose() { Directory.Delete(dir, true); }

    void Load(params string[] files)
    {
        s = s ?? TestFiles.Start();
        foreach (var f in files) s.AddVideo(f, 0.3);
    }

    string Show(string name) { return s.Describe(s.Find(name)); }
    string Screen { get { return Show("Video Panel 1 Screen"); } }
    string Counter { get { return s.Get<Text>("Video Time Counter").text; } }
    VideoPanelController Vpc { get { return s.Get<VideoPanelController>("Video Panel Controller"); } }

    [Fact] // play/pause, counter and slider, ±1 s and ±0.1 s with Shift and labels, hold-to-scrub, scroll, 2x/-1.5x, stop, past the end
    public void PlaybackControlsDriveTheScreen()
    {
        Load(clip);
        s.Do("click Play Pause Toggle"); s.Do("wait 2");
        // The counter shows current time and duration as mm:ss.hh.
        Assert.Equal("00:02.00 / 00:08.00", Counter);
        Assert.Contains("value=2000 max=8000", Show("Seek Slider"));
        s.Do("click Play Pause Toggle");
        Assert.Contains("time=2040 duration=8000 playing=False", Screen);
        // From 3000 ms the forward button adds one second, giving 4000.
        s.Do("slide Seek Slider 3000"); s.Do("click Increment Forward Button");
        Assert.Contains("time=4000 ", Screen);
        // While Shift is held, the step becomes 0.1 s and both labels change, so backward gives
        // 4000 − 100 = 3900.
        s.Do("key LeftShift down");
        Assert.Equal(new[] { "+0.1", "-0.1" }, new[] { "Forward", "Backward" }.Select(b => s.Get<Text>("Increment " + b + " Button Text").text));
        s.Do("click Increment Backward Button");
        Assert.Contains("time=3900 ", Screen);
        s.Do("key LeftShift up");
        Assert.Equal("+1", s.Get<Text>("Increment Forward Button Text").text);
        // Holding the button repeats the step: 1.5 s of holding takes 3900 down to 1900.
        s.Do("press Increment Backward Button"); s.Do("wait 1.5");
        Assert.Contains("time=1900 ", Screen);
        s.Do("release Increment Backward Button"); s.Do("wait 1");
        Assert.Equal("00:00.90 / 00:08.00", Counter);
        // Each scroll step on the slider moves one second, so three steps take 900 to 3900.
        s.Do("scroll Seek Slider 3");
        Assert.Contains("time=3900 ", Screen);
        s.Do("click Play Pause Toggle"); s.Do("click Fast Forward Button"); s.Do("wait 1");
        Assert.Contains("time=5980 duration=8000 playing=True rate=2", Screen);
        // A second Fast Forward click clears the 2x rate, and Rewind then plays backwards at −1.5.
        s.Do("click Fast Forward Button"); s.Do("click Rewind Button"); s.Do("wait 2");
        Assert.Contains("time=3030 duration=8000 playing=True rate=-1.5", Screen);
        // Clicking Rewind again puts the rate back to 1.
        s.Do("click Rewind Button");
        Assert.Contains("rate=1 ", Screen);
        s.Do("click Stop Button");
        Assert.Contains("time=0 duration=8000 playing=False", Screen);
        // After Stop, the counter shows zero for the duration as well as the time.
        Assert.Equal("00:00.00 / 00:00.00", Counter);
        s.Do("slide Seek Slider 7000"); s.Do("click Play Pause Toggle"); s.Do("scroll Increment Forward Button 5"); s.Do("wait 0.5");
        // Playback stops at the 8000 ms end and stays paused there.
        Assert.Contains("time=8000 duration=8000 playing=False", Screen);
        Assert.Equal("00:08.00 / 00:08.00", Counter);
    }

    [Fact] // a remote video buffers 1.5 s: the loading icon shows after a second, spins, and hides once buffering is over
    public void LoadingIconShowsWhileARemoteVideoBuffers()
    {
        using var server = new TestFiles.Server();
        server.Files["/clip.mp4"] = File.ReadAllBytes(clip);
        s = TestFiles.Start();
        s.Do("click Web Video Button"); s.Do("type URL Input Field " + server.Address + "/clip.mp4"); s.Do("click Apply Button");
        // The icon is still hidden 1.5 s after Apply and shows by 1.7 s.
        s.Do("wait 1.5");
        Assert.Contains("active=False", Show("Loading Icon"));
        s.Do("wait 0.2");
        Assert.Contains("active=True", Show("Loading Icon"));
        var spin = s.Find("Loading Icon").transform.eulerAngles.z;
        s.Do("wait 0.5");
        // 0.5 s is 25 frames of 4°, which adds 100°; the comparison uses a precision of one
        // decimal place.
        Assert.Equal(spin + 100, s.Find("Loading Icon").transform.eulerAngles.z, 1);
        s.Do("wait 0.5");
        Assert.Contains("active=False", Show("Loading Icon"));
        Assert.Contains("texture=\"clip.mp4\" file=\"" + server.Address + "/clip.mp4\"", Screen);
    }

    [Fact] // FormatTime: mm:ss.hh, padding, hundredths cut down, hours only from an hour on
    public void FormatTimeWritesMinutesSecondsAndHundredths()
    {
        Load();
        Assert.Equal(new[] { "00:00.00", "00:00.09", "00:05.00", "01:05.43", "10:00.99", "1:02:03.45" },
            new float[] { 0, 99, 5000, 65430, 600999, 3723450 }.Select(Vpc.FormatTime));
    }

    [Fact] // SeekRelative: below 0 goes to 0, at or past the end does nothing, Shift makes it a tenth
    public void SeekRelativeStaysInsideTheVideo()
    {
        Load(clip);
        // 500 − 1000 would be negative, so the seek stops at 0.
        s.Do("slide Seek Slider 500"); s.Do("click Increment Backward Button");
        Assert.Contains("time=0 ", Screen);
        // 7500 + 1000 is past the 8000 ms end, so the time stays at 7500.
        s.Do("slide Seek Slider 7500"); s.Do("click Increment Forward Button");
        Assert.Contains("time=7500 ", Screen);
        s.Do("key RightShift down"); s.Do("click Increment Forward Button");
        Assert.Contains("time=7600 ", Screen);
        // With Shift still held, a call of 400 moves only a tenth of it: 7600 + 40 = 7640.
        Vpc.SeekRelative(400);
        Assert.Contains("time=7640 ", Screen);
    }

    [Fact] // entries with unique ids and their own thumbnails; click plays one; next/previous wrap; entry volume; rename renames the entry; remove; remove all
    public void PlaylistEntriesPlayAndRemove()
    {
        Load(clip, intro, tone);
        Assert.Equal(new[] { "clip", "intro", "tone" }, new[] { 0, 1, 2 }.Select(i => s.Find("Video List Item(Clone)#" + i + "/Video List Item Title").GetComponent<Text>().text));
        // The audio entry gets a waveform thumbnail straight away, while the intro video's frame
        // thumbnail is only there after the wait.
        Assert.Contains("texture=\"Waveform\"", Show("Video List Item(Clone)@tone/Video List Item Thumbnail"));
        s.Do("wait 0.5");
        Assert.Contains("texture=\"Frame intro.mp4\"", Show("Video List Item(Clone)@intro/Video List Item Thumbnail"));
        Assert.Contains("duration=8000", Show("Video List Item(Clone)@clip"));
        Assert.Equal(new[] { 0, 1, 2 }, VideoInfoButtonController.videoInfoButtons.Select(b => b.playlistUniqueId));
        // The last entry loaded, tone, is the one playing, and the audio image shows because it is
        // a sound file.
        Assert.Contains("file=\"" + tone, Screen);
        Assert.Contains("active=True", Show("Audio File Image"));
        s.Do("click Video List Item(Clone)@intro"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + intro, Screen);
        // From intro, Next goes to tone and then wraps to clip; Previous wraps back from clip to
        // tone.
        s.Do("click Next Video Button"); s.Do("wait 0.2"); s.Do("click Next Video Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + clip, Screen);
        s.Do("click Previous Video Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + tone, Screen);
        // An entry's volume reaches the screen only while that entry plays: tone now and clip
        // after it is clicked.
        s.Do("slide Video List Item(Clone)@clip/Volume Slider 0.2"); s.Do("slide Video List Item(Clone)@tone/Volume Slider 0.3");
        Assert.Contains("volume=0.3", Screen);
        s.Do("click Video List Item(Clone)@clip"); s.Do("wait 0.2");
        Assert.Contains("volume=0.2", Screen);
        // A second copy of clip becomes entry 3. Renaming entry 0 leaves that copy's title as
        // clip.
        Load(clip);
        s.Do("click Video List Item(Clone)#0/Rename Button"); s.Do("type Video List Item(Clone)#0/Rename Input Field opening");
        Assert.Equal(new[] { "opening", "clip" }, new[] { 0, 3 }.Select(i => s.Get<Text>("Video List Item(Clone)#" + i + "/Video List Item Title").text));
        // Entry 3 is current and last, so removing it falls back to the previous entry, tone.
        s.Do("click Video List Item(Clone)#3/Remove Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + tone, Screen);
        Assert.Equal(3, Vpc.GetPlaylistCount());
        s.Do("click Remove All Videos Button"); s.Do("wait 0.1");
        Assert.Null(s.Find("Video List Item(Clone)"));
        Assert.Equal(0, Vpc.GetPlaylistCount());
        Assert.Contains("active=False", Show("Audio File Image"));
    }

    [Fact] // MovePlaylistItem: moving the current entry or its neighbour keeps playlistPosition on it; ends do nothing
    public void MovePlaylistItemKeepsTheCurrentPosition()
    {
        Load(clip, intro, tone);
        s.Do("click Video List Item(Clone)@intro"); s.Do("wait 0.2");
        // Each tuple holds a direction, a list position and the expected playlistPosition, with
        // intro current. The order changes as intro,clip,tone (0), clip,intro,tone (1),
        // clip,tone,intro (2), two no-ops at the ends, then tone,clip,intro (2).
        var moves = new[] { ("up", 1, 0), ("down", 0, 1), ("up", 2, 2), ("down", 2, 2), ("up", 0, 2), ("down", 0, 2) };
        foreach (var (dir, pos, expected) in moves) { Vpc.MovePlaylistItem(dir, pos); Assert.Equal(expected, Vpc.playlistPosition); }
        Assert.Contains("file=\"" + intro, Screen);
        // In the final order, Next from intro wraps to tone and then goes to clip.
        s.Do("click Next Video Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + tone, Screen);
        s.Do("click Next Video Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + clip, Screen);
    }

    [Fact] // RemoveVideo: the current one gives the next, or the previous when last; an earlier one keeps the current (also on two screens); the last one empties
    public void RemoveVideoPlaysNextOrPrevious()
    {
        s = TestFiles.Start();
        // Sets up a two-screen presentation, then loads clip and intro through screen 1's local
        // file input.
        foreach (var line in new[] { "click New Presentation Button", "wait 0.3", "click Set Up Button 2", "wait 0.5", "click Set Up Button 1", "wait 0.5" }) s.Do(line);
        foreach (var f in new[] { clip, intro }) foreach (var line in new[] { "click Set Up Button 1", "wait 0.5", "type Local File Address Input " + f, "click Apply Button", "wait 0.5" }) s.Do(line);
        Load(tone);
        // Removing clip, which comes before the current tone, shifts tone down to position 1, so
        // Previous lands on intro.
        s.Do("click Video List Item(Clone)@clip/Remove Button"); s.Do("click Previous Video Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + intro, Screen);
        // Clearing the session makes the next Load start a fresh one.
        s = null;
        Load(clip, intro, tone);
        Assert.Equal(2, Vpc.playlistPosition);
        // The removed tone is current and last, so playback falls back to intro.
        s.Do("click Video List Item(Clone)@tone/Remove Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + intro, Screen);
        Load(tone);
        s.Do("click Video List Item(Clone)@intro"); s.Do("wait 0.2");
        // Removing the current intro hands over to the next entry, tone.
        s.Do("click Video List Item(Clone)@intro/Remove Button"); s.Do("wait 0.2");
        Assert.Contains("file=\"" + tone, Screen);
        // Removing the earlier clip moves tone to position 0 without changing what plays.
        s.Do("click Video List Item(Clone)@clip/Remove Button"); s.Do("wait 0.2");
        Assert.Equal(0, Vpc.playlistPosition);
        Assert.Contains("file=\"" + tone, Screen);
        // Removing the only entry left switches the screen off and clears its file.
        s.Do("click Video List Item(Clone)@tone/Remove Button"); s.Do("wait 0.2");
        Assert.Contains("Video Panel 1 Screen: active=False", Screen);
        Assert.Contains("file=none", Screen);
        Assert.Contains("active=False", Show("Audio File Image"));
    }
}
