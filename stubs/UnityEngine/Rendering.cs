// Stand-in for Unity's Canvas, CanvasGroup, CanvasRenderer, RectOffset, Camera, GUI and text enums
// (stubs/: no Unity here; nothing is drawn: a CanvasRenderer only holds the colour a graphic shows).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0 }
    public enum TextAnchor { UpperLeft }
    public enum FontStyle { Normal }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        /// <summary>
        /// Empty here; Unity uses it to bring every canvas's layout and geometry up to date at
        /// once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true, m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public Color GetColor() => m_Color;
        public void SetColor(Color color) => m_Color = color;
        public float GetAlpha() => m_Color.a;
    }

    public class RectOffset { }

    public sealed class Camera : Behaviour { }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing here, unlike Unity's immediate-mode label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
