/*
 * Keeps a separate music playlist playing in step with the video panels, treating all video
 * entries as one timeline and all songs as another. The length of each added file is measured by
 * loading it into a checker handler, and running totals feed the audio slider's range. Only one
 * song is loaded in the playlist handler at a time: Update mirrors the video's play or pause state
 * onto it, OnVideoEvent advances to the next song when one finishes, and SeekMusicToVideoTime maps
 * a video position to a song and an offset. A seek into a newly loaded song is held in
 * seekTimeTarget until its first frame is ready.
 */
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Class to manage playing audio that is separate from the video
/// </summary>
public class PlaylistController : MonoBehaviour
{
    #region Variables

    [SerializeField] private VideoPanelController videoPanelController;

    /// <summary>
    /// Plays the currently selected song, while fileDurationChecker only loads files briefly to
    /// measure their length.
    /// </summary>
    [SerializeField] private VideoPanelHandler playlistHandler;
    [SerializeField] private VideoPanelHandler fileDurationChecker;

    [System.Serializable]
    public class OnMusicSetEvent : UnityEvent<string, int, VideoPanel>
    {
    }

    /// <summary>
    /// Raised from SetMusic with the file path, its playlist id and the first video panel.
    /// </summary>
    public OnMusicSetEvent onMusicSet;

    // Slider showing the position within the music playlist
    [SerializeField] private Slider audioSlider;

    //NOTE variables for managing the playlist
    private List<PlayListItem> musicPlaylist = new List<PlayListItem>();
    private List<PlayListItem> videoPlaylist = new List<PlayListItem>();
    public List<PlayListItem> MusicPlayList
    {
        get { return musicPlaylist; }
    }

    /// <summary>
    /// Running totals of item durations; the music total also sets the audio slider's maximum.
    /// </summary>
    private float musicPlaylistDurationMs;
    private float videoPlaylistDurationMs;
    /// <summary>
    /// Ever-increasing ids handed to new items; removing an item does not reuse its id.
    /// </summary>
    private int musicPlaylistID;
    private int videoPlaylistID;
    /// <summary>
    /// Index of the song loaded in playlistHandler, or -1 after that song is removed.
    /// </summary>
    private int currentPlaylistPosition;

    /// <summary>
    /// Data structure to store information about each item added to the playlist(s)
    /// Either Audio, or Video
    /// </summary>
    [System.Serializable]
    public struct PlayListItem
    {
        /// <summary>
        /// PlayListItem is a struct, so changing a field of a list element means copying it out,
        /// editing the copy and storing it back, as the methods below do.
        /// </summary>
        public string fileName { get; private set; }
        public int id { get; private set; }
        public float duration { get; private set; }
        /// <summary>
        /// Meant to equal the item's index in its list. Moves and removals rewrite it, and the seek
        /// and slider calculations index the lists with it.
        /// </summary>
        public int playlistPosition { get; set; }
        public float volume;

        public PlayListItem(string fileName, int id, float duration, int playlistPosition, float volume = .5f)
        {
            this.fileName = fileName;
            this.id = id;
            this.duration = duration;
            this.playlistPosition = playlistPosition;
            this.volume = volume;
        }
    }

    /// <summary>
    /// False once the music has run past its last song. Update then stops syncing until a seek
    /// lands inside the playlist again.
    /// </summary>
    private bool isWithinPlaylistDuration = true;
    private bool isPlaying;
    /// <summary>
    /// Set while a newly loaded song waits for its first frame, so that the seek to seekTimeTarget
    /// can be applied then; Update skips syncing meanwhile.
    /// </summary>
    private bool isWaitingToSeek;
    private float seekTimeTarget;

    #endregion

    #region Mono Callbacks

    private void Awake()
    {
        playlistHandler.mediaPlayer.Events.AddListener(OnVideoEvent);
    }

    private void Update()
    {
        if (isWithinPlaylistDuration && !isWaitingToSeek)
        {
            UpdateAudioSlider();
            // Re-reads the handler's state each frame and starts or pauses it to match the video
            // panels, so the music follows video play and pause without direct calls.
            isPlaying = playlistHandler.mediaPlayer.Control.IsPlaying();

            if (videoPanelController.IsPlaying && !isPlaying) playlistHandler.Play();
            if (!videoPanelController.IsPlaying && isPlaying) playlistHandler.Pause();
            isPlaying = playlistHandler.mediaPlayer.Control.IsPlaying();
        }
    }

    #endregion

    #region Public Interface

    /// <summary>
    /// Sets the music currently being played from the separate audio playlist.
    /// </summary>
    /// <param name="newMusic">Path of the music file to play</param>
    public void SetMusic(string newMusic)
    {
        SetMusic(newMusic, .5f);
    }

    /// <summary>
    /// Sets the music currently being played from the separate audio playlist.
    /// </summary>
    /// <param name="newMusic">Path of the music file to play</param>
    /// <param name="volumeToSet">Volume to set on the video panel's VideoPanelHandler</param>
    public void SetMusic(string newMusic, float volumeToSet)
    {
        var newItem = new PlayListItem(newMusic, musicPlaylistID, GetDurationOfFile(newMusic),
            musicPlaylist.Count, .5f);
        newItem.volume = volumeToSet;
        musicPlaylist.Add(newItem);

        if (onMusicSet != null) onMusicSet.Invoke(newMusic, musicPlaylistID, videoPanelController.videoPanels[0]);

        // Volume sliders on info buttons showing the same file are moved to the song's volume.
        for (int i = 0; i < VideoInfoButtonController.videoInfoButtons.Count; i++)
        {
            if (VideoInfoButtonController.videoInfoButtons[i].FilePath == newItem.fileName)
            {
                VideoInfoButtonController.videoInfoButtons[i].volumeSlider.value = newItem.volume;
            }
        }

        // Only the first song is loaded into the player here. Later songs are loaded only when
        // playback or a seek reaches them.
        if (musicPlaylist.Count == 1)
        {
            SetIndividualMusic(newMusic, newItem.volume);
        }

        AddMusicDuration(true, GetDurationOfFile(newMusic));
        musicPlaylistID++;
    }

    private void SetIndividualMusic(string newMusic, float volume)
    {
        playlistHandler.SetVideo(newMusic);
        playlistHandler.SetVolume(volume);
        foreach (PlayListItem item in musicPlaylist)
        {
            if (item.fileName == newMusic)
            {
                // currentPlaylistPosition follows the loaded file by name; if file names repeat,
                // the last match wins.
                currentPlaylistPosition = item.playlistPosition;
            }
        }
    }

    private void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.FirstFrameReady:
            {
                // A seek requested while this song was loading is applied now that its first frame
                // is ready, and then the slider is refreshed.
                if (isWaitingToSeek)
                {
                    playlistHandler.mediaPlayer.Control.Seek(seekTimeTarget);
                    UpdateAudioSlider();
                    isWaitingToSeek = false;
                }

                break;
            }
            case MediaPlayerEvent.EventType.FinishedPlaying:
            {
                // When a song that is not the last one finishes, the next song in order is loaded.
                // After the last song, the music is paused and marked as past the playlist's end.
                if (currentPlaylistPosition != musicPlaylist.Count - 1)
                {
                    currentPlaylistPosition++;
                    // If the position has run past the end, the player is seeked to one unit
                    // before the last song's end and paused.
                    if (currentPlaylistPosition >= musicPlaylist.Count)
                    {
                        playlistHandler.mediaPlayer.Control.Seek(musicPlaylist[musicPlaylist.Count - 1].duration - 1);
                        isWithinPlaylistDuration = false;
                        PauseMusic();
                        return;
                    }
                    else
                    {
                        SetIndividualMusic(musicPlaylist[currentPlaylistPosition].fileName,
                            musicPlaylist[currentPlaylistPosition].volume);
                    }
                }
                else
                {
                    isWithinPlaylistDuration = false;
                    PauseMusic();
                }

                break;
            }
        }

        if (errorCode != ErrorCode.None)
        {
            Debug.LogFormat("Song: '{0}' Could not be played. Error Code: {1}", mp.m_VideoPath, errorCode);
        }
    }

    /// <summary>
    /// Plays the music in the music playlist.
    /// </summary>
    public void PlayMusic()
    {
        playlistHandler.Play();
        isPlaying = true;
    }

    /// <summary>
    /// Pauses the music in the music playlist
    /// </summary>
    public void PauseMusic()
    {
        playlistHandler.Pause();
        isPlaying = false;
    }

    /// <summary>
    /// Adds the new video file to the video playlist
    /// </summary>
    /// <param name="newVideo">path of the video file to add</param>
    public void AddVideoPlaylistEntry(string newVideo, int videoPanelID)
    {
        // playlistPosition receives videoPanelID here. SeekMusicToVideoTime sums the durations of
        // entries at indices below it, so it is expected to match the entry's list index.
        videoPlaylist.Add(new PlayListItem(
            newVideo, 
            videoPlaylistID, 
            GetDurationOfFile(newVideo), 
            videoPanelID, 
            0.5f));
        AddVideoDuration(true, GetDurationOfFile(newVideo));
        videoPlaylistID++;
    }

    /// <summary>
    /// Swaps the entry at oldPosition with its neighbour for "up" or "down" and swaps their
    /// playlistPosition values; other strings and moves past either end change nothing. For
    /// example, moving up from 2 puts the item from index 2 at index 1 with position 1 and the old
    /// index-1 item at index 2 with position 2. If either one was the loaded song,
    /// currentPlaylistPosition follows it.
    /// </summary>
    public void MoveMusicEntry(string direction, int oldPosition)
    {
        //NOTE Shuffling up
        if (direction == "up" && oldPosition > 0)
        {
            PlayListItem temp = musicPlaylist[oldPosition];
            temp.playlistPosition--;
            musicPlaylist[oldPosition] = musicPlaylist[oldPosition - 1];
            musicPlaylist[oldPosition - 1] = temp;
            
            temp = musicPlaylist[oldPosition];
            temp.playlistPosition++;
            musicPlaylist[oldPosition] = temp;

            if (oldPosition == currentPlaylistPosition)
            {
                currentPlaylistPosition--;
            }
            else if (oldPosition - 1 == currentPlaylistPosition)
            {
                currentPlaylistPosition++;
            }
        }

        //NOTE Shuffling down
        if (direction == "down" && oldPosition < musicPlaylist.Count - 1)
        {
            PlayListItem temp = musicPlaylist[oldPosition];
            temp.playlistPosition++;
            musicPlaylist[oldPosition] = musicPlaylist[oldPosition + 1];
            musicPlaylist[oldPosition + 1] = temp;

            temp = musicPlaylist[oldPosition];
            temp.playlistPosition--;
            musicPlaylist[oldPosition] = temp;

            if (oldPosition == currentPlaylistPosition)
            {
                currentPlaylistPosition++;
            }
            else if (oldPosition + 1 == currentPlaylistPosition)
            {
                currentPlaylistPosition--;
            }
        }
    }

    /// <summary>
    /// Same swap as MoveMusicEntry, for video entries; there is no loaded item to track here.
    /// </summary>
    public void MoveVideoEntry(string direction, int oldPosition)
    {
        //NOTE Shuffling up
        if (direction == "up" && oldPosition > 0)
        {
            PlayListItem temp = videoPlaylist[oldPosition];
            temp.playlistPosition--;
            videoPlaylist[oldPosition] = videoPlaylist[oldPosition - 1];
            videoPlaylist[oldPosition - 1] = temp;
            
            temp = videoPlaylist[oldPosition];
            temp.playlistPosition++;
            videoPlaylist[oldPosition] = temp;
        }

        //NOTE Shuffling down
        if (direction == "down" && oldPosition < videoPlaylist.Count - 1)
        {
            PlayListItem temp = videoPlaylist[oldPosition];
            temp.playlistPosition++;
            videoPlaylist[oldPosition] = videoPlaylist[oldPosition + 1];
            videoPlaylist[oldPosition + 1] = temp;

            temp = videoPlaylist[oldPosition];
            temp.playlistPosition--;
            videoPlaylist[oldPosition] = temp;
        }
    }

    /// <summary>
    /// Removes an audio entry from the Playlist at the specified index
    /// </summary>
    /// <param name="id">id of playlist file to remove</param>
    public void RemoveMusicPlaylistEntry(int id)
    {
        // The loop breaks right after Remove, so enumeration never continues over the changed
        // list, and only the first entry with this id is removed.
        foreach (PlayListItem file in musicPlaylist)
        {
            if (file.id == id)
            {
                // Removing the loaded song stops and unloads it and sets the position to -1, so
                // the resync below loads whichever song matches the video time. Removing an
                // earlier song shifts the current index down by one.
                if (playlistHandler.filePath == file.fileName)
                {
                    playlistHandler.StopVideo();
                    playlistHandler.UnloadVideo();
                    currentPlaylistPosition = -1;
                }
                else if (file.playlistPosition < currentPlaylistPosition)
                {
                    currentPlaylistPosition--;
                }

                musicPlaylist.Remove(file);
                AddMusicDuration(false, file.duration);
                break;
            }
        }

        //NOTE update audio playlist positions
        for (int i = 0; i < musicPlaylist.Count; i++)
        {
            // Renumbers every remaining entry to its index, closing the gap left by the removal.
            PlayListItem temp = musicPlaylist[i];
            temp.playlistPosition = i;
            musicPlaylist[i] = temp;
        }

        // Realigns the music with the active video panel's current time after the list has
        // changed.
        SeekMusicToVideoTime(
            videoPanelController.GetActivePanelHandler().filePath,
            videoPanelController.GetActivePanelHandler().GetCurrentTimeMS());
    }

    /// <summary>
    /// Removes a video file from the playlist
    /// </summary>
    /// <param name="filePath">path of the video file to remove</param>
    public void RemoveVideoPlaylistEntry(string filePath)
    {
        foreach (PlayListItem file in videoPlaylist)
        {
            if (file.fileName == filePath)
            {
                AddVideoDuration(false, file.duration);
                videoPlaylist.Remove(file);
                break;
            }
        }

        //NOTE update video playlist positions
        for (int i = 0; i < videoPlaylist.Count; i++)
        {
            PlayListItem temp = videoPlaylist[i];
            temp.playlistPosition = i;
            videoPlaylist[i] = temp;
        }
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Obtains the duration of a media file by loading it into the duration checker.
    /// </summary>
    /// <param name="videoFilePath">Path of the media file to check</param>
    private float GetDurationOfFile(string videoFilePath)
    {
        // Polls the checker up to 2000 times until it reports a non-zero length; if none comes,
        // the duration is 0. The checker is stopped and unloaded afterwards.
        var i = 0;
        int loopLimit = 2000;
        var time = 0f;
        fileDurationChecker.SetVideo(videoFilePath);

        while (time == 0)
        {
            if (i >= loopLimit) 
                break;

            time = fileDurationChecker.GetVideoLength();
            i++;
        }

        fileDurationChecker.StopVideo();
        fileDurationChecker.UnloadVideo();

        return time;

    }

    /// <summary>
    /// Adds or subtracts a duration from the music total and sets the audio slider's maximum to the
    /// new total.
    /// </summary>
    private void AddMusicDuration(bool addDuration, float duration)
    {
        if (addDuration) musicPlaylistDurationMs += duration;
        else musicPlaylistDurationMs -= duration;

        audioSlider.maxValue = musicPlaylistDurationMs;
    }

    private void AddVideoDuration(bool addDuration, float duration)
    {
        if (addDuration) videoPlaylistDurationMs += duration;
        else videoPlaylistDurationMs -= duration;
    }

    /// <summary>
    /// Calculates the time of when the currently Played video is in the playlist and seeks the Playlist's VideoPlayer.
    /// to that position
    /// </summary>
    /// <param name="filePath">filepath of the video being played</param>
    /// <param name="hostAudioTime">current audio time of the video being played</param>
    public void SeekMusicToVideoTime(string filePath, float hostAudioTime)
    {
        //NOTE Make sure that the music playlist has entries before doing the rest of calculations
        if (musicPlaylist.Count > 0)
        {
            // Finds the video's position by file name, sums the durations of all video entries
            // before it and adds hostAudioTime to get the place on the combined video timeline.
            // For example, videos of 10000 and 20000 with the second one at 5000 give 15000.
            int currentVidPos = 0;
            float vidPosInPlaylistMs = 0;
            float currentAudioLength = 0;
            int currentSongInPlaylist = 0;

            foreach (PlayListItem item in videoPlaylist)
            {
                if (item.fileName == filePath)
                {
                    currentVidPos = item.playlistPosition;
                }
            }

            for (int i = 0; i < currentVidPos; i++)
            {
                vidPosInPlaylistMs += videoPlaylist[i].duration;
            }

            vidPosInPlaylistMs += hostAudioTime;

            bool foundPosition = false;
            // Walks the cumulative song lengths until one passes that place. With songs of 12000
            // and 8000, 12000 does not pass 15000 but 20000 does, so song 1 is chosen and
            // seekTimeTarget = 15000 - (20000 - 8000) = 3000.
            for (int i = 0; i < musicPlaylist.Count; i++)
            {
                currentAudioLength += musicPlaylist[i].duration;
                if (currentAudioLength > vidPosInPlaylistMs)
                {
                    currentSongInPlaylist = i;

                    //NOTE figure out the time position the player has to go to
                    seekTimeTarget = vidPosInPlaylistMs - (currentAudioLength - musicPlaylist[i].duration);
                    foundPosition = true;
                    break;
                }
            }

            // A video place beyond all songs parks the music at the end of the last song, paused
            // and outside the playlist duration.
            if (!foundPosition)
            {
                if (currentPlaylistPosition != musicPlaylist.Count - 1)
                {
                    // Loading the last song updates currentPlaylistPosition, so the target below
                    // reads that song's duration for the deferred seek.
                    SetIndividualMusic(musicPlaylist[musicPlaylist.Count - 1].fileName,
                        musicPlaylist[musicPlaylist.Count - 1].volume);
                    isWaitingToSeek = true;
                    seekTimeTarget = musicPlaylist[currentPlaylistPosition].duration;
                }
                else
                {
                    playlistHandler.mediaPlayer.Control.Seek(musicPlaylist[currentPlaylistPosition].duration);
                    UpdateAudioSlider();
                }

                PauseMusic();
                isWithinPlaylistDuration = false;
            }
            else
            {
                isWithinPlaylistDuration = true;
                // A different song is loaded and its seek deferred to FirstFrameReady, while an
                // already loaded song is seeked at once.
                if (currentPlaylistPosition != currentSongInPlaylist)
                {
                    SetIndividualMusic(musicPlaylist[currentSongInPlaylist].fileName,
                        musicPlaylist[currentSongInPlaylist].volume);
                    isWaitingToSeek = true;
                }
                else
                {
                    playlistHandler.mediaPlayer.Control.Seek(seekTimeTarget);
                }
            }
        }
    }

    #region Slider and Volume

    /// <summary>
    /// Updates the Audio slider in the playlist
    /// </summary>
    public void UpdateAudioSlider()
    {
        float sliderValue = 0;

        // The slider value is the lengths of all songs before the loaded one plus its own current
        // time; with position -1, only the current time counts.
        for (int i = 0; i < currentPlaylistPosition; i++)
        {
            sliderValue += musicPlaylist[i].duration;
        }

        sliderValue += playlistHandler.GetCurrentTimeMS();

        // Updates the playlist slider without invoking its value changed event
        SliderHelper.Set(audioSlider, sliderValue, false);
    }

    /// <summary>
    /// Applies the volume live only if this file is the loaded song, and stores it in every
    /// playlist entry with the same path so later loads use it.
    /// </summary>
    public void AdjustMusicVolume(string filePath, float volume)
    {
        if (playlistHandler.filePath == filePath)
        {
            playlistHandler.SetVolume(volume);
        }

        for (int i = 0; i < musicPlaylist.Count; i++)
        {
            if (musicPlaylist[i].fileName == filePath)
            {
                var temp = musicPlaylist[i];
                temp.volume = volume;
                musicPlaylist[i] = temp;
            }
        }
    }

    #endregion

    #endregion
    
}
