using System;

// The update server's answer: the newest version
[Serializable]
public class UploadResponse
{
    public string message;

    //The message must be a version "major.minor.patch" of integers
    public bool IsValid()
    {
        if (string.IsNullOrEmpty(message))
        {
            return false;
        }

        string[] tokens = message.Split('.');
        if (tokens.Length != 3)
        {
            return false;
        }

        int number;
        foreach (string token in tokens)
        {
            if (!int.TryParse(token, out number))
            {
                return false;
            }
        }
        return true;
    }
}
