/*
 * Drives the app's music playlist through a scripted Session and checks the Music Player
 * description, the music slider and the music list after clicks, seeks and waits. Each test adds
 * two videos, clip and intro, then some WAV songs. Each test instance gets its own temporary
 * folder, which Dispose deletes. Start must run first, because every helper uses the session field
 * it sets. Song takes its expected durations from a fixed table indexed by song number, so it only
 * fits tests that load songs of 4, 6 and 2 seconds in that order.
 */
using System;
using System.IO;
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UnityEngine.UI;
using VideoHopExample;
using Xunit;

public class MusicTests : IDisposable
{
    readonly string dir = TestFiles.Folder();
    Session s;

    public void Dispose() { Directory.Delete(dir, true); }

    // Videos clip (8 s) and intro (3 s), then songs of these lengths through the music load button's file dialog; clip on screen
    void Start(params double[] songs)
    {
        s = TestFiles.Start();
        // The order matters: music time is the video time plus the lengths of the videos before
        // it, so intro's times are offset by clip's 8000 ms.
        foreach (var (n, l) in new[] { ("clip", 8), ("intro", 3) }) s.AddVideo(TestFiles.Mp4(dir, n + ".mp4", l), 0.3);
        for (int i = 0; i < songs.Length; i++)
        {
            // The file dialog is answered through standard input, so each click is preceded by a
            // reader holding one path line. The files are named song1, song2 and so on, in
            // argument order.
            Console.SetIn(new StringReader(TestFiles.Wav(dir, "song" + (i + 1) + ".wav", songs[i]) + "\n"));
            s.Do("click Load Music Button");
        }
        // Ends with clip selected, so the music timeline starts at clip time zero.
        Video("clip");
    }

    void Video(string name) { s.Do("click Video List Item(Clone)@" + name); s.Do("wait 0.3"); }
    void Seek(int ms) { s.Do("slide Seek Slider " + ms); s.Do("wait 0.1"); }
    string Music { get { return s.Describe(s.Find("Music Player")); } }
    /// <summary>
    /// Index 0 of the duration table is unused, so n matches the song number. For example, Song(2,
    /// 2000, false) expects song2.wav" time=2000 duration=6000 playing=False.
    /// </summary>
    string Song(int n, int ms, bool playing) { return "song" + n + ".wav\" time=" + ms + " duration=" + new[] { 0, 4000, 6000, 2000 }[n] + " playing=" + playing; }
    float Slider { get { return s.Get<Slider>("Music Slider").value; } }

    [Fact] // songs listed, slider as long as all; music plays/pauses with the video, follows seeks, goes on to the next song; volume; removes
    public void MusicFollowsTheVideo()
    {
        Start(4, 6, 2);
        Assert.Equal(new[] { "song1", "song2", "song3" }, new[] { 0, 1, 2 }.Select(i => s.Get<Text>("Music List Item(Clone)#" + i + "/Music List Item Title").text));
        Assert.Contains("value=0.5 ", s.Describe(s.Find("Music List Item(Clone)@song2/Volume Slider")));
        Assert.Contains("duration=6000", s.Describe(s.Find("Music List Item(Clone)@song2")));
        // The slider maximum is the sum of all song lengths: 4000 + 6000 + 2000 = 12000 ms.
        Assert.Contains("value=0 max=12000", s.Describe(s.Find("Music Slider")));
        Assert.Contains(Song(1, 0, false), Music);
        s.Do("click Play Pause Toggle"); s.Do("wait 1");
        Assert.Contains(Song(1, 1020, true), Music);
        s.Do("click Play Pause Toggle");
        Assert.Contains("playing=False", Music);
        // Clip time 6000 lands 2000 ms into song2, because song1 covers the first 4000 ms.
        Seek(6000);
        Assert.Contains(Song(2, 2000, false), Music);
        Assert.Equal(6000, Slider);
        // Playing from 3000 ms for 1.1 s crosses song1's 4000 ms end, so the player has to move on
        // to song2 by itself.
        Seek(3000); s.Do("click Play Pause Toggle"); s.Do("wait 1.1");
        Assert.Contains("song2.wav\" time=", Music);
        Assert.Contains("playing=True", Music);
        s.Do("slide Music List Item(Clone)@song2/Volume Slider 0.8");
        Assert.Contains("volume=0.8", Music);
        s.Do("click Music List Item(Clone)@song1/Remove Button"); s.Do("wait 0.2");
        Assert.Contains("song2.wav\"", Music);
        // With song1 removed, the maximum drops to 6000 + 2000 = 8000 ms.
        Assert.Equal(8000, s.Get<Slider>("Music Slider").maxValue);
        Assert.InRange(Slider, 4000, 4500);
        Assert.DoesNotContain("Exception", s.Do("wait 2"));
        Assert.Contains("song3.wav\" time=", Music);
        Assert.Contains("playing=True", Music);
        // The player is paused before seeking. Without song1, clip time 1000 now falls 1000 ms
        // into song2.
        s.Do("click Play Pause Toggle"); Seek(1000);
        Assert.Contains(Song(2, 1000, false), Music);
        // Removing the current song hands over to the next one at the same time, 1000 ms.
        s.Do("click Music List Item(Clone)@song2/Remove Button"); s.Do("wait 0.1");
        Assert.Contains(Song(3, 1000, false), Music);
    }

    [Fact] // SeekMusicToVideoTime: video time plus the videos before it, into the right song; past all music: last song's end, paused
    public void SeekMusicToVideoTimeAcrossThePlaylists()
    {
        Start(4, 6);
        // Clip time 5000 minus song1's 4000 ms gives 1000 ms into song2.
        Seek(5000);
        Assert.Contains(Song(2, 1000, false), Music);
        // Intro comes after clip's 8000 ms, so intro time 1000 is music time 9000, which is 9000 −
        // 4000 = 5000 ms into song2.
        Video("intro"); Seek(1000);
        Assert.Contains(Song(2, 5000, false), Music);
        Assert.Equal(9000, Slider);
        // 8000 + 2900 = 10900 is past the 10000 ms of music, so song2 is left at its end, 6000.
        Seek(2900);
        Assert.Contains(Song(2, 6000, false), Music);
        // Even with the video playing, the music stays paused while the video time is beyond all
        // songs.
        s.Do("click Play Pause Toggle"); s.Do("wait 0.2");
        Assert.Contains("playing=False", Music);
        // 8000 + 500 = 8500 is back inside the music, 4500 ms into song2, and the music plays
        // again because the video is playing.
        Seek(500);
        Assert.Contains("song2.wav\" time=4620 duration=6000 playing=True", Music);
        s.Do("click Play Pause Toggle");
        Video("clip"); Seek(1000);
        Assert.Contains(Song(1, 1000, false), Music);
        // 8000 + 2500 = 10500 is past the music again, so the result is song2's end.
        Video("intro"); Seek(2500);
        Assert.Contains(Song(2, 6000, false), Music);
    }

    [Fact] // MoveMusicEntry: moving the current song or a neighbour keeps the current one; the next song follows the new order
    public void MoveMusicEntryKeepsTheCurrentSong()
    {
        Start(4, 6, 2);
        var pc = s.Get<PlaylistController>("Playlist Controller");
        // Each tuple holds a direction, a list position and the expected slider value. With song1
        // current, the order changes as song2,song1,song3 (6000), song2,song3,song1 (8000),
        // song3,song2,song1 (8000), two no-ops at the ends, then song3,song1,song2 (2000).
        var moves = new[] { ("down", 0, 6000), ("up", 2, 8000), ("down", 0, 8000), ("down", 2, 8000), ("up", 0, 8000), ("up", 2, 2000) };
        foreach (var (dir, pos, slider) in moves) { pc.MoveMusicEntry(dir, pos); s.Do("wait 0.02"); Assert.Equal(slider, Slider); }
        Assert.Equal(new[] { "song3", "song1", "song2" }, pc.MusicPlayList.Select(m => Path.GetFileNameWithoutExtension(m.fileName)));
        // Seeking the music player straight to 3900 ms leaves 100 ms of song1. After 0.3 s of
        // play, the next song must be song2, its successor in the new order.
        s.Get<MediaPlayer>("Music Player").Control.Seek(3900);
        s.Do("click Play Pause Toggle"); s.Do("wait 0.3");
        Assert.Contains("song2.wav\" time=", Music);
        Assert.Contains("playing=True", Music);
    }
}
