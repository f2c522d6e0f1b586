using UnityEngine;

/// <summary>
/// This script allows you do process a Debug.LogError/Log/LogWarning via the inspector.
/// </summary>
public partial class DebugLogMessager : MonoBehaviour
{
    /// <summary>
    /// Only Error, Log and Warning print anything. Assert and Exception fall through the switch
    /// silently.
    /// </summary>
    [SerializeField] private LogType messageType = LogType.Warning;

    [SerializeField] private string message = "The message to print.";

    [SerializeField] private MessageTiming mode = MessageTiming.Awake;

    public enum MessageTiming { Awake, Start }


    /// <summary>
    /// Prints the message on Awake.
    /// </summary>
    private void Awake() {
        // Only one of Awake or Start prints, never both.
        if(mode == MessageTiming.Awake) {
            DebugPrint(messageType, message);
        }
    }


    /// <summary>
    /// Prints the message on Start.
    /// </summary>
    private void Start() {
        if(mode == MessageTiming.Start) {
            DebugPrint(messageType, message);
        }
    }


    /// <summary>
    /// Prints a given Debug message to the console.
    /// </summary>
    /// <param name="log">The Debug type.</param>
    /// <param name="message">The message to print.</param>
    private void DebugPrint(LogType log, string message) {
        // A null or empty message prints nothing.
        if (string.IsNullOrEmpty(message)) {
            return;
        }

        switch (log) {
            case LogType.Error:
                Debug.LogError(message);
                break;
            case LogType.Log:
                Debug.Log(message);
                break;
            case LogType.Warning:
                Debug.LogWarning(message);
                break;
        }
    }
}
