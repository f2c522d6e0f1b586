using UnityEngine;

public static class PlatformChecks
{
    // Which kind of platform a check is about
    public enum PlatformScope
    {
        Runtime,
        Current,
        Android,
        WebGL
    }

    // Runtime/Current: any mobile player, Android: an Android player, WebGL: a WebGL player
    public static bool IsMobilePlatform(PlatformScope scope)
    {
        switch (scope)
        {
            case PlatformScope.Android:
                return Application.platform == RuntimePlatform.Android;
            case PlatformScope.WebGL:
                return Application.platform == RuntimePlatform.WebGLPlayer;
            default:
                return Application.isMobilePlatform;
        }
    }
}
