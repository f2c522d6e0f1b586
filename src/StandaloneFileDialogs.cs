/// <summary>
/// Synchronous: onComplete runs before each method returns.
/// </summary>
public class StandaloneFileDialogs : IFileBrowser {

    public void OpenFilePanel(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, bool allowMultiSelection, System.Action<string[]> onComplete) {
        if (onComplete == null) {
            throw new System.ArgumentNullException("onComplete cannot be null!");
        }

        // Open the native file dialog with a single extension filter
        var filters = new ExtensionFilter[] { new ExtensionFilter(filterName, fileExtensions) };
        string[] paths = FileDialogService.OpenFilePanel(windowTitle, defaultPath, filters, allowMultiSelection);
        onComplete(paths);
    }

    public void SaveFilePanel(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, System.Action<string> onComplete) {
        if (onComplete == null) {
            throw new System.ArgumentNullException("onComplete cannot be null!");
        }

        // Open the native save dialog with a single extension filter and no default file name
        var filters = new ExtensionFilter[] { new ExtensionFilter(filterName, fileExtensions) };
        // string.Empty means no default file name is offered.
        string path = FileDialogService.SaveFilePanel(windowTitle, defaultPath, string.Empty, filters);
        onComplete(path);
    }
}
