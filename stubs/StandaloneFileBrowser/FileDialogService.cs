// Stand-in for StandaloneFileBrowser's native open/save file dialogs (stubs/: no plug-in here). It asks on the console:
// prints its title, the folder and that folder's files matching the filters (numbered), then reads one line from
// Console.In: a listed number, or a path (relative to the folder); an empty line or end of input cancels.
using System;
using System.Collections.Generic;
using System.IO;

public struct ExtensionFilter
{
    public string Name;
    public string[] Extensions;

    public ExtensionFilter(string filterName, params string[] filterExtensions)
    {
        Name = filterName;
        Extensions = filterExtensions;
    }
}

public static class FileDialogService
{
    /// <summary>
    /// The multiselect argument is ignored, so at most one path comes back. StandaloneFileBrowser
    /// can return several paths when multiselect is true.
    /// </summary>
    public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
    {
        string path = Ask("Open", title, directory, null, extensions);
        return path == null ? new string[0] : new[] { path };
    }

    public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions)
    {
        return Ask("Save", title, directory, defaultName, extensions) ?? string.Empty;
    }

    static string Ask(string kind, string title, string directory, string defaultName, ExtensionFilter[] filters)
    {
        string folder = Path.GetFullPath(string.IsNullOrEmpty(directory) ? Directory.GetCurrentDirectory() : directory);
        var files = new List<string>();
        if (Directory.Exists(folder))
        {
            foreach (string f in Directory.GetFiles(folder))
                if (Matches(f, filters)) files.Add(Path.GetFileName(f));
        }
        files.Sort(StringComparer.Ordinal);

        Console.WriteLine("[" + kind + " file dialog] " + title);
        Console.WriteLine("Folder: " + folder + (Directory.Exists(folder) ? "" : " (not found)"));
        if (filters != null)
            foreach (var f in filters)
                Console.WriteLine("Filter: " + f.Name + " (" + (f.Extensions == null ? "*" : string.Join(", ", f.Extensions)) + ")");
        for (int i = 0; i < files.Count; i++) Console.WriteLine((i + 1) + ". " + files[i]);
        Console.WriteLine((string.IsNullOrEmpty(defaultName) ? "" : "Default name: " + defaultName + ". ") +
                          "Type a number or a path (empty line cancels):");

        string line = Console.In.ReadLine();
        if (line != null) line = line.Trim();
        // The default name is only printed here, and an empty line cancels. A native save dialog
        // would instead offer that name prefilled, so pressing confirm saves under it.
        if (string.IsNullOrEmpty(line))
        {
            Console.WriteLine("File dialog cancelled");
            return null;
        }
        int n;
        string chosen = int.TryParse(line, out n) && n >= 1 && n <= files.Count ? files[n - 1] : line;
        string path = Path.GetFullPath(Path.Combine(folder, chosen));
        Console.WriteLine("File dialog chose: " + path);
        return path;
    }

    static bool Matches(string file, ExtensionFilter[] filters)
    {
        if (filters == null || filters.Length == 0) return true;
        foreach (var filter in filters)
        {
            if (filter.Extensions == null || filter.Extensions.Length == 0) return true;
            foreach (string e in filter.Extensions)
            {
                string ext = (e ?? "").Trim().TrimStart('*').TrimStart('.');
                if (ext == "" || ext == "*" || file.EndsWith("." + ext, StringComparison.OrdinalIgnoreCase)) return true;
            }
        }
        return false;
    }
}
