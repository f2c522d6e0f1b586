/*
 * Compares the running app's version with a version string fetched from a web endpoint, and raises
 * one of two UnityEvents. Start runs the check only on non-mobile platforms. CheckForUpdateRoutine
 * downloads the response, parses it from JSON into UploadResponse and compares both versions with
 * the nested SemanticVersion class. The PlayerPrefs key readyToUpdate links runs: it is set to 1
 * when a newer version is found. On a later run that finds no newer version, it is reset to 0 and
 * OnUpdated fires. DisplayAvailableUpdate queries the same endpoint again to show the offered
 * version in a yes/no dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

public class VersionChecker : MonoBehaviour
{
    /// <summary>
    /// Holds a version of exactly three dot-separated integers, such as 1.2.3; the constructor
    /// throws on any other form, so callers must pass that shape.
    /// </summary>
    private class SemanticVersion
    {
        private int _major;
        private int _minor;
        private int _patch;
        private string version;

        public SemanticVersion(string version)
        {
            this.version = version;
            var tokens = version.Split('.');
            if (tokens.Length != 3)
            {
                throw new Exception("invalid number of tokens: " + tokens.Length);
            }

            try
            {
                Major = int.Parse(tokens[0]);
                Minor = int.Parse(tokens[1]);
                Patch = int.Parse(tokens[2]);
            }
            catch (Exception ex)
            {
                // A parse failure, e.g. "1.x.3", is logged and then rethrown unchanged.
                Debug.LogException(ex);
                throw;
            }
        }

        public int Major { get => _major; private set => _major = value; }
        public int Minor { get => _minor; private set => _minor = value; }
        public int Patch { get => _patch; private set => _patch = value; }

        /// <summary>
        /// Compares major, then minor, then patch, and a later field counts only when all earlier
        /// ones are equal. 1.0.0 beats 0.9.9 on major, 1.2.0 beats 1.1.9 on minor, and equal
        /// versions return false.
        /// </summary>
        public bool IsNewerThan(SemanticVersion other)
        {
            if (Major > other.Major)
            {
                return true;
            }
            if (Major == other.Major && Minor > other.Minor)
            {
                return true;
            }
            if (Major == other.Major && Minor == other.Minor && Patch > other.Patch)
            {
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return version;
        }
    }

    [SerializeField]
    private Text updatePanelHeaderText;
    [SerializeField] private string URL = "https://updates.example/videohop/api/version.php";

    public UnityEvent OnUpdateFound = new UnityEvent();
    public UnityEvent OnUpdated = new UnityEvent();

    void Start()
    {
        if (!PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Current))
        {
            StartUpdateCheck();
        }
    }

    /// <summary>
    /// Traced through IsNewerThan, the first three lines print True and the last prints False.
    /// </summary>
    public void TestVersionComparisons()
    {
        var v001 = new SemanticVersion("0.0.1");
        var v010 = new SemanticVersion("0.1.0");
        var v100 = new SemanticVersion("1.0.0");

        Debug.LogFormat("{0} is newer {1}? {2}", v010, v001, v010.IsNewerThan(v001));
        Debug.LogFormat("{0} is newer {1}? {2}", v100, v010, v100.IsNewerThan(v010));
        Debug.LogFormat("{0} is newer {1}? {2}", v100, v001, v100.IsNewerThan(v001));
        Debug.LogFormat("{0} is newer {1}? {2}", v001, v010, v001.IsNewerThan(v010));
    }

    public void StartUpdateCheck()
    {
        StartCoroutine(CheckForUpdateRoutine());
    }

    IEnumerator CheckForUpdateRoutine()
    {
        var request = new WWW(URL);

        // Wait for the request to complete.
        yield return request;

        // Check for errors.
        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.LogErrorFormat("Failed to get response from server at '{0}'. Error: {1}", URL, request.error);
        }
        else
        {
            var response = default(UploadResponse);
            try
            {
                response = JsonUtility.FromJson<UploadResponse>(request.text);
            }
            catch (Exception ex)
            {
                Debug.LogError("response: " + request.text);
                Debug.LogException(ex);
                throw;
            }

            // Check response validity.
            if (response == null || !response.IsValid())
            {
                Debug.LogError("Bad response!");
            }
            else
            {
                // Application.version must also have three numeric parts, or this constructor
                // throws and the routine stops.
                var currentVersion = new SemanticVersion(Application.version);
                var newVersion = new SemanticVersion(response.message);

                // Example: with current 1.2.3 and response 1.3.0 the flag is stored and
                // OnUpdateFound fires; if the response equals 1.2.3, the else-if branch runs
                // instead.
                if (newVersion.IsNewerThan(currentVersion))
                {
                    Debug.Log("New version found: v" + response.message);
                    PlayerPrefs.SetInt("readyToUpdate", 1);
                    OnUpdateFound.Invoke();
                }
                else if (PlayerPrefs.GetInt("readyToUpdate") == 1) // Show panel if next version has been downloaded and installed.
                {
                    // Cleared before OnUpdated fires, so a later run with the same version skips
                    // this branch and the what's-new header is set once per update.
                    PlayerPrefs.SetInt("readyToUpdate", 0);
                    updatePanelHeaderText.text = "What's new in v" + Application.version;
                    OnUpdated.Invoke();
                }
            }
        }
    }

    public void DisplayAvailableUpdate()
    {
        // Sends its own request rather than reusing CheckForUpdateRoutine's result, so the dialog
        // shows whatever version the endpoint returns now.
        WWW www = new WWW(URL);
        StartCoroutine(updatePanelCheck(www));
    }

    IEnumerator updatePanelCheck(WWW versionRequest)
    {
        yield return versionRequest;
        UploadResponse response = JsonUtility.FromJson<UploadResponse>(versionRequest.text);
        // Answering yes opens the update page, and the no callback does nothing.
        DialogManager.Instance.OpenYesNo("A new version of VideoHop is available [v" + response.message + "]. Would you like to update?", () => OpenUpdatePage(), () => { });
    }

    public void OpenUpdatePage()
    {
        Application.OpenURL("https://www.updates.example/videohop/getupdate.php");
    }
}
