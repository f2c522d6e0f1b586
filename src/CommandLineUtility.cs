/*
 * Reads the process's command-line arguments once and caches them. Flag lookups try each prefix
 * and return the argument right after the first match, or an empty string. The directory lookup
 * additionally requires that this value names an existing folder.
 */
using System;
using System.IO;
using UnityEngine;

public static class CommandLineUtility
{
    /// <summary>
    /// A new array is built on every read, so callers cannot change the shared prefixes.
    /// </summary>
    private static string[] FLAG_PREFIXES
    {
        get
        {
            return new string[] { "/", "-" };
        }
    }

    public static string[] CommandLineArguments
    {
        get
        {
            // Fills the cache on first use; later reads return the same array.
            if (commandLineArguments == null)
            {
                commandLineArguments = Environment.GetCommandLineArgs();
            }

            return commandLineArguments;
        }
    }

    public static string GetFlagValue(string flag)
    {
        //0 = /, 1 = -
        string[] prefixedFlags = new string[FLAG_PREFIXES.Length];
        int i = 0;
        while (i < prefixedFlags.Length)
        {
            prefixedFlags[i] = FLAG_PREFIXES[i] + flag.ToLower();
            i++;
        }

        //0 = Program Path, 1 = first argument, etc.
        for (int j = 0; j < CommandLineArguments.Length; j++)
        {
            // With "app.exe -Data C:\x", GetFlagValue("data") matches "-Data" case-insensitively
            // at index 1 and returns "C:\x". A flag that is the last argument is skipped.
            if (ContainsIgnoreCase(prefixedFlags, CommandLineArguments[j], true) && j + 1 < CommandLineArguments.Length)
            {
                return CommandLineArguments[j + 1];
            }
        }

        return string.Empty;
    }

    public static string GetFlagDirectory(string flag)
    {
        string value = GetFlagValue(flag);
        // An empty value or a missing folder both give an empty string.
        if (!string.IsNullOrEmpty(value) && Directory.Exists(value))
        {
            return Path.GetFullPath(value);
        }
        return string.Empty;
    }

    public static bool ContainsIgnoreCase(this string[] values, string value, bool ignoreCase = true)
    {
        StringComparison stringComparison = StringComparison.Ordinal;
        if (ignoreCase)
        {
            stringComparison = StringComparison.OrdinalIgnoreCase;
        }
        for (int i = 0; i < values.Length; i++)
        {
            if (string.Equals(values[i], value, stringComparison))
            {
                return true;
            }
        }
        return false;
    }

    private static string[] commandLineArguments = null;
}
