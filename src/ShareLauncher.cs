/*
 * Builds an Android send intent for a link or a local file and starts it from Unity's current
 * activity. A link is sent as plain text. A file is turned into a file URI, and its MIME type
 * comes from its extension.
 */
using System.IO;
using System;
using UnityEngine;

public partial class ShareLauncher
{
    public enum ShareKind { URL, File }

    /// <summary>
    /// A kind outside URL and File throws NotImplementedException before anything is started.
    /// </summary>
    public ShareLauncher(ShareLauncher.ShareKind kind, string sharedContent)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        string mimeType = "text/plain";

        switch (kind)
        {
            case ShareLauncher.ShareKind.URL:
                break;

            case ShareLauncher.ShareKind.File:
                string pathPrefix = string.Empty;
                if (sharedContent[0] != '/')
                {
                    pathPrefix = "/";
                }

                // This runs before the prefix is added, so the extension is taken from the raw
                // path.
                mimeType = MimeTypes.GetMimeType(Path.GetExtension(sharedContent));
                sharedContent = "file://" + pathPrefix + sharedContent;
                break;

            default:
                throw new NotImplementedException(kind.ToString());
        }

        switch (kind)
        {
            case ShareLauncher.ShareKind.URL:
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Check out this VideoHOP collection!");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), sharedContent);
                break;

            case ShareLauncher.ShareKind.File:
                // The string is parsed into an android.net.Uri so it can be attached as a stream
                // rather than as text.
                AndroidJavaObject fileUri = uriClass.CallStatic<AndroidJavaObject>("parse", sharedContent);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileUri);
                break;

            default:
                throw new NotImplementedException(kind.ToString());
        }

        // The type is set only after both switches, so File shares carry their own MIME type.
        intentObject.Call<AndroidJavaObject>("setType", mimeType);

        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", intentObject);
    }
}
