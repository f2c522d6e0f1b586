using System;
using System.IO;
using UnityEngine;

public static class CommandLineUtility
{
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
            if (commandLineArguments == null)
            {
                commandLineArguments = Environment.GetCommandLineArgs();
            }

            return commandLineArguments;
        }
    }

    public static string GetFlagValue(string a)
    {
        //0 = /, 1 = -
        string[] array = new string[FLAG_PREFIXES.Length];
        int i = 0;
        while (i < array.Length)
        {
            array[i] = FLAG_PREFIXES[i] + a.ToLower();
            i++;
        }

        //0 = Program Path, 1 = first argument, etc.
        for (int j = 0; j < CommandLineArguments.Length; j++)
        {
            if (ContainsIgnoreCase(array, CommandLineArguments[j], true) && j + 1 < CommandLineArguments.Length)
            {
                return CommandLineArguments[j + 1];
            }
        }

        return string.Empty;
    }

    public static string GetFlagDirectory(string a)
    {
        string text = GetFlagValue(a);
        if (!string.IsNullOrEmpty(text) && Directory.Exists(text))
        {
            return Path.GetFullPath(text);
        }
        return string.Empty;
    }

    public static bool ContainsIgnoreCase(this string[] a, string b, bool c = true)
    {
        StringComparison stringComparison = StringComparison.Ordinal;
        if (c)
        {
            stringComparison = StringComparison.OrdinalIgnoreCase;
        }
        for (int i = 0; i < a.Length; i++)
        {
            if (string.Equals(a[i], b, stringComparison))
            {
                return true;
            }
        }
        return false;
    }

    private static string[] commandLineArguments = null;
}
