// Stand-in for AVPro Video's MediaPlayer (stubs/: no plug-in here). Opens a local file or an http(s) address at once,
// reads the duration from the container (WAV header, MP4/M4A/MOV mvhd) and plays on the player loop's time; no decoder.
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None, LoadFailed }

    [Serializable]
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType { ReadyToPlay, FirstFrameReady, FinishedPlaying, Closing, Error }
    }

    public interface IMediaControl
    {
        void Seek(float timeMs);
        float GetCurrentTimeMs();
        bool IsPlaying();
        bool IsBuffering();
        void Pause();
        void SetPlaybackRate(float rate);
        float GetPlaybackRate();
        void SetVolume(float volume);
        float GetVolume();
    }

    public interface IMediaInfo
    {
        float GetDuration();
    }

    public interface IMediaProducer
    {
        Texture GetTexture(int index = 0);
    }

    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo, IMediaProducer
    {
        /// <summary>
        /// AVPro's FileLocation also has locations relative to the project, StreamingAssets, data
        /// and persistent-data folders; this stub knows only absolute paths and addresses.
        /// </summary>
        public enum FileLocation { AbsolutePathOrURL }

        /// <summary>
        /// Remote media buffers for this fixed span of frame time in the stub, whatever the network
        /// does; in AVPro, buffering lasts as long as the stream needs.
        /// </summary>
        public const float RemoteBufferSeconds = 1.5f;

        public FileLocation m_VideoLocation = FileLocation.AbsolutePathOrURL;
        public string m_VideoPath;
        public bool m_AutoOpen = true;
        public bool m_AutoStart = true;
        public float m_Volume = 1f;
        public float m_PlaybackRate = 1f;
        [SerializeField] MediaPlayerEvent m_events = new MediaPlayerEvent();

        enum Phase { Closed, Failed, Buffering, Loaded, Ready, Open }
        [NonSerialized] Phase phase;
        [NonSerialized] int stepFrame;
        [NonSerialized] float bufferLeft, durationMs, timeMs;
        [NonSerialized] bool playing, finished;
        [NonSerialized] MediaInfo media;
        [NonSerialized] Texture2D texture;
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        public MediaPlayerEvent Events { get { return m_events ?? (m_events = new MediaPlayerEvent()); } }
        public IMediaControl Control { get { return this; } }
        public IMediaInfo Info { get { return this; } }
        public IMediaProducer TextureProducer { get { return this; } }
        bool Loaded { get { return phase == Phase.Ready || phase == Phase.Open; } }
        bool Opening { get { return phase == Phase.Buffering || phase == Phase.Loaded; } }

        void Start()
        {
            if (m_AutoOpen && phase == Phase.Closed && !string.IsNullOrEmpty(m_VideoPath))
                OpenVideoFromFile(m_VideoLocation, m_VideoPath, m_AutoStart);
        }

        void OnDestroy() { Clear(); }

        // Returns false only for an empty path; a file that can't be read or parsed gives an Error event on the next frame.
        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            if (phase != Phase.Closed) CloseVideo();
            m_VideoLocation = location;
            m_VideoPath = path;
            m_AutoStart = autoPlay;
            if (string.IsNullOrEmpty(path)) return false;
            stepFrame = PlayerLoop.FrameCount;
            bool remote = IsRemote(path);
            try
            {
                using (Stream s = remote ? Fetch(path) : File.OpenRead(path))
                    media = MediaInfo.Read(s);
                durationMs = (float)media.DurationMs;
                phase = remote ? Phase.Buffering : Phase.Loaded;
                bufferLeft = RemoteBufferSeconds;
            }
            catch (Exception)
            {
                media = null;
                durationMs = 0f;
                phase = Phase.Failed;
            }
            return true;
        }

        public void CloseVideo()
        {
            if (phase == Phase.Closed) return;
            Clear();
            Events.Invoke(this, MediaPlayerEvent.EventType.Closing, ErrorCode.None);
        }

        void Clear()
        {
            phase = Phase.Closed;
            media = null;
            texture = null;
            durationMs = timeMs = 0f;
            playing = finished = false;
        }

        public void Play()
        {
            if (Loaded)
            {
                if (finished && m_PlaybackRate > 0f) timeMs = 0f;
                finished = false;
                playing = true;
            }
            else if (Opening) m_AutoStart = true;
        }

        public void Pause()
        {
            playing = false;
            if (Opening) m_AutoStart = false;
        }

        // As AVPro on desktop: Stop halts playback and keeps the position.
        public void Stop() { Pause(); }

        // No decoder: seeks to the time (as the plug-in does) and gives a blank texture of the video's size.
        public Texture2D ExtractFrame(Texture2D target, float timeSeconds = -1f, bool accurateSeek = true, int timeoutMs = 1000)
        {
            if (Loaded && timeSeconds >= 0f) Seek(timeSeconds * 1000f);
            if (target != null) return target;
            var t = new Texture2D(Width > 0 ? Width : 16, Height > 0 ? Height : 16);
            t.name = "Frame " + FileName;
            return t;
        }

        void Update()
        {
            switch (phase)
            {
                case Phase.Failed:
                    if (stepFrame == int.MinValue || PlayerLoop.FrameCount == stepFrame) return;
                    stepFrame = int.MinValue;
                    Events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                    return;
                case Phase.Buffering:
                    bufferLeft -= Time.deltaTime;
                    if (bufferLeft > 0.0001f) return;
                    phase = Phase.Loaded;
                    stepFrame = int.MinValue;
                    goto case Phase.Loaded;
                case Phase.Loaded:
                    if (PlayerLoop.FrameCount == stepFrame) return;
                    stepFrame = PlayerLoop.FrameCount;
                    phase = Phase.Ready;
                    if (m_AutoStart) playing = true;
                    Events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
                    return;
                case Phase.Ready:
                    if (PlayerLoop.FrameCount == stepFrame) return;
                    phase = Phase.Open;
                    if (media.HasVideo)
                    {
                        texture = new Texture2D(Width > 0 ? Width : 16, Height > 0 ? Height : 16);
                        texture.name = FileName;
                    }
                    Events.Invoke(this, MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
                    return;
                case Phase.Open:
                    Advance();
                    return;
            }
        }

        void Advance()
        {
            if (!playing) return;
            timeMs += Time.deltaTime * 1000f * m_PlaybackRate;
            if (timeMs < 0f) timeMs = 0f;
            if (timeMs < durationMs) return;
            timeMs = durationMs;
            playing = false;
            finished = true;
            Events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
        }

        string FileName { get { return string.IsNullOrEmpty(m_VideoPath) ? "" : Path.GetFileName(m_VideoPath.TrimEnd('/')); } }
        int Width { get { return media != null ? media.Width : 0; } }
        int Height { get { return media != null ? media.Height : 0; } }

        static bool IsRemote(string path)
        {
            return path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }

        static Stream Fetch(string url)
        {
            using (var response = http.GetAsync(url).GetAwaiter().GetResult())
            {
                response.EnsureSuccessStatusCode();
                return new MemoryStream(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
            }
        }

        public void Seek(float ms)
        {
            timeMs = Math.Clamp(ms, 0f, durationMs);
            finished = false;
        }
        public float GetCurrentTimeMs() { return timeMs; }
        public bool IsPlaying() { return Loaded && playing; }
        public bool IsBuffering() { return phase == Phase.Buffering; }
        public void SetPlaybackRate(float rate) { m_PlaybackRate = rate; }
        public float GetPlaybackRate() { return m_PlaybackRate; }
        public void SetVolume(float volume) { m_Volume = Math.Clamp(volume, 0f, 1f); }
        public float GetVolume() { return m_Volume; }

        public float GetDuration() { return durationMs; }

        public Texture GetTexture(int index = 0) { return phase == Phase.Open ? texture : null; }
    }
}
