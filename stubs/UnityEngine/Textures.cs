// Stand-in for Unity's textures (stubs/: no Unity here): Texture, Texture2D (blank pixels), Sprite, and
// WebCamTexture/WebCamDevice whose devices are set by the host.
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Bilinear = 1 }
    public enum TextureWrapMode { Clamp = 1 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public int width => m_Width;
        public int height => m_Height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        /// <summary>
        /// Pixels are never stored, so each call gives a fresh array of default colours, while
        /// Unity returns the texture's actual pixels.
        /// </summary>
        public Color[] GetPixels() => new Color[m_Width * m_Height];
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture ? texture.name : "" };
    }

    public struct WebCamDevice
    {
        public WebCamDevice(string name) { this.name = name; }
        public string name { get; }
    }

    public sealed class WebCamTexture : Texture
    {
        static WebCamDevice[] s_Devices = new WebCamDevice[0];
        /// <summary>
        /// Settable so the host can choose the cameras; in Unity the list is read-only and comes
        /// from the system.
        /// </summary>
        public static WebCamDevice[] devices { get => s_Devices.ToArray(); set => s_Devices = value ?? new WebCamDevice[0]; }

        public WebCamTexture() { }
        public WebCamTexture(string deviceName) { this.deviceName = deviceName; }

        public string deviceName { get; set; } = "";
        public bool isPlaying { get; private set; }

        public void Play()
        {
            string device = string.IsNullOrEmpty(deviceName) && s_Devices.Length > 0 ? s_Devices[0].name : deviceName;
            if (!s_Devices.Any(d => d.name == device))
            {
                Debug.LogError("Could not start webcam: " + device);
                return;
            }
            isPlaying = true;
        }
        public void Stop() => isPlaying = false;
        internal override void OnObjectDestroyed() => isPlaying = false;
    }
}
