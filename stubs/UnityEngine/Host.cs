// Stand-in for Unity's UnityEngine.Input, KeyCode, Screen, SleepTimeout and Cursor (stubs/: no Unity here):
// keys, mouse position and screen come from the host (the example or a test).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key state comes only from SetKey calls made by the host, unlike Unity, which reads the
    /// keyboard.
    /// </summary>
    public enum KeyCode { RightShift = 303, LeftShift = 304 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        public static void SetKey(KeyCode key, bool down) { if (down) s_Down.Add(key); else s_Down.Remove(key); }
        public static bool GetKey(KeyCode key) => s_Down.Contains(key);
        public static Vector3 mousePosition { get; set; }
        internal static void ResetHost() { s_Down.Clear(); mousePosition = Vector3.zero; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        internal static void ResetHost() { SetResolution(1920, 1080, false); sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public enum CursorMode { Auto = 0 }

    public static class Cursor
    {
        public static Texture2D current { get; internal set; }
        /// <summary>
        /// Only the texture is stored; hotspot and cursorMode are ignored here.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }
}
