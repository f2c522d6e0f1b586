using RenderHeads.Media.AVProVideo;
using UnityEngine;

public class VideoPanelHandler : MonoBehaviour
{
    public MediaPlayer mediaPlayer;

    // Path or address of the video loaded on the player, null when the panel is empty
    public string filePath;

    // The display that shows the player's video (none for players that are only heard or only checked)
    [SerializeField]
    private DisplayUGUI display;

    //Opens the video on the player and shows it on the display
    public void SetVideo(string path)
    {
        mediaPlayer.Events.RemoveListener(OnVideoEvent);
        mediaPlayer.Events.AddListener(OnVideoEvent);
        filePath = path;
        mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, path, false);
        if (display != null)
        {
            display._mediaPlayer = mediaPlayer;
        }
    }

    public void Play()
    {
        mediaPlayer.Play();
    }

    public void Pause()
    {
        mediaPlayer.Pause();
    }

    //Stops playback where it is (as the player's Stop; StopAll's seek slider goes back to the start)
    public void StopVideo()
    {
        mediaPlayer.Stop();
    }

    //Closes the video on the player
    public void UnloadVideo()
    {
        mediaPlayer.CloseVideo();
        filePath = null;
    }

    //Leaves the panel empty, showing the display's default texture, so the next video can load here
    public void ApplyDefaultTex()
    {
        filePath = null;
        if (display != null)
        {
            display._mediaPlayer = null;
        }
    }

    public void SetVolume(float volume)
    {
        mediaPlayer.Control.SetVolume(volume);
    }

    //Duration of the video in ms
    public float GetVideoLength()
    {
        return mediaPlayer.Info.GetDuration();
    }

    //Current time of the video in ms
    public float GetCurrentTimeMS()
    {
        return mediaPlayer.Control.GetCurrentTimeMs();
    }

    public void UnregisterVideoEvents()
    {
        mediaPlayer.Events.RemoveListener(OnVideoEvent);
    }

    //Logs the player's errors so that they are noticed (ModalPanelLog)
    private void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode ec)
    {
        if (et == MediaPlayerEvent.EventType.Error)
        {
            Debug.LogErrorFormat("Video: '{0}' could not be loaded. Error Code: {1}", mp.m_VideoPath, ec);
        }
    }
}
