/*
 * Fills in one playlist entry's thumbnail from its media player's events. When the media is ready,
 * the player is played and then paused, and audio files get the waveform texture. Once a first
 * frame exists, a coroutine grabs a mid-point frame as the thumbnail and stops the player.
 */
using RenderHeads.Media.AVProVideo;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VideoListItem : MonoBehaviour
{
    public MediaPlayer MediaPlayer;
    public RawImage ThumbnailImage;
    public Button PlayButton;
    public Text TitleText;
    public Slider ProgressSlider;
    public GameObject SelectedFrame;
    public GameObject AudioIcon;
    public GameObject VideoIcon;
    public Color NormalColor;
    public Color SelectedColor;
    public GameObject WaveformPanel;
    [HideInInspector]
    public Texture2D AudioThumbnail;

    public void OnMediaPlayerEvent(MediaPlayer mediaPlayer, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
    {
        switch (eventType)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:

                mediaPlayer.Play();
                mediaPlayer.Pause();

                bool isAudio = false;

                for(int i = 0; i < VideoInfoButtonController.audioFileExtensions.Length; i++)
                {
                    if (System.IO.Path.GetExtension(mediaPlayer.m_VideoPath).Contains(VideoInfoButtonController.audioFileExtensions[i]))
                    {
                        isAudio = true;
                    }
                }
                
                // Audio has no frames to show, so the waveform texture set by the controller is
                // used as the thumbnail.
                if(isAudio)
                {
                    ThumbnailImage.texture = AudioThumbnail;
                }

                break;
            case MediaPlayerEvent.EventType.FirstFrameReady:
                StartCoroutine(LoadImageForPlaylist());
                break;
        }
    }

    IEnumerator LoadImageForPlaylist()
    {
        yield return new WaitForSeconds(0.75f);

        // Duration is in milliseconds, so dividing by 1000 and then by 2 gives the midpoint in
        // seconds: 90000 ms gives 45 s. This uses the component's own player, not the one passed
        // to the event.
        ThumbnailImage.texture = MediaPlayer.ExtractFrame(null, (MediaPlayer.Info.GetDuration() / 1000 / 2), false, 1000);
        MediaPlayer.Control.Pause();
        MediaPlayer.Stop();
    }
}
