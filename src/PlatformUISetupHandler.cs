using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that handles setting up UI values for different platforms
/// </summary>
public class PlatformUISetupHandler : MonoBehaviour
{
    [SerializeField] private Image[] panelCloseButtonIcons;

    // Start is called before the first frame update
    void Start()
    {
        // Force the resolution when not on a mobile platform
        if (Screen.fullScreen && !PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Android))
        {
            // Applies only when fullscreen on a non-mobile platform. Passing false also leaves
            // fullscreen, giving a 1024×768 window.
            Screen.SetResolution(1024, 768, false);
        }
    }

    void Awake()
    {
        // Make the icons bigger in the panel close button, if on a mobile platform
        if (PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Android))
        {
            foreach (var icon in panelCloseButtonIcons)
            {
                // Awake runs before Start, so on mobile the icons are resized before the first
                // frame.
                icon.GetComponent<RectTransform>().sizeDelta = new Vector2(75, 75);
            }
        }
    }
}
