public class StandaloneFileDialogs : ICloudClient {

    public void RequestList(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, bool allowMultiSelection, System.Action<string[]> onComplete) {
        if (onComplete == null) {
            throw new System.ArgumentNullException("onComplete cannot be null!");
        }

        // Open the native file dialog with a single extension filter
        var filters = new ExtensionFilter[] { new ExtensionFilter(filterName, fileExtensions) };
        string[] paths = FileDialogService.OpenFilePanel(windowTitle, defaultPath, filters, allowMultiSelection);
        onComplete(paths);
    }

    public void RequestItem(string windowTitle, string defaultPath, string filterName, string[] fileExtensions, System.Action<string> onComplete) {
        if (onComplete == null) {
            throw new System.ArgumentNullException("onComplete cannot be null!");
        }

        // Open the native save dialog with a single extension filter and no default file name
        var filters = new ExtensionFilter[] { new ExtensionFilter(filterName, fileExtensions) };
        string path = FileDialogService.SaveFilePanel(windowTitle, defaultPath, string.Empty, filters);
        onComplete(path);
    }
}
