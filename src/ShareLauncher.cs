using System.IO;
using System;
using UnityEngine;

public partial class ShareLauncher
{
    public enum ShareKind { URL, File }

    public ShareLauncher(ShareLauncher.ShareKind a, string b)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        string stringToDisplay = "text/plain";

        switch (a)
        {
            case ShareLauncher.ShareKind.URL:
                break;

            case ShareLauncher.ShareKind.File:
                string pathPrefix = string.Empty;
                if (b[0] != '/')
                {
                    pathPrefix = "/";
                }

                stringToDisplay = MimeTypes.GetMimeType(Path.GetExtension(b));
                b = "file://" + pathPrefix + b;
                break;

            default:
                throw new NotImplementedException(a.ToString());
        }

        switch (a)
        {
            case ShareLauncher.ShareKind.URL:
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Check out this VideoHOP collection!");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), b);
                break;

            case ShareLauncher.ShareKind.File:
                AndroidJavaObject fileUri = uriClass.CallStatic<AndroidJavaObject>("parse", b);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileUri);
                break;

            default:
                throw new NotImplementedException(a.ToString());
        }

        intentObject.Call<AndroidJavaObject>("setType", stringToDisplay);

        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", intentObject);
    }
}
