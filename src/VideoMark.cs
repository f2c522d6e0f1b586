using System;
using System.Globalization;

// One intellimark on a video
[Serializable]
public class VideoMark
{
    // What the mark does
    public MarkType action;
    // Where the mark happens, in seconds
    public float start;
    // Jump and Loop: the end in seconds; Speed and Zoom: the factor
    public float end;
    // Loop: how many times to loop
    public int times;
    // Crop: the crop area's offsetMax.y, offsetMax.x, offsetMin.y, offsetMin.x (as VideoPanelController.ApplyCropRect reads them)
    public float[] bounds = new float[4];
    // Loop: how many times it has looped since playback last came to it
    public int firedCount;

    public override string ToString()
    {
        switch (action)
        {
            case MarkType.Speed:
                return "Speed at " + FormatNumber(start) + "s: " + FormatNumber(end) + "x";
            case MarkType.Zoom:
                return "Zoom at " + FormatNumber(start) + "s: " + FormatNumber(end) + "x";
            case MarkType.Crop:
                return "Crop at " + FormatNumber(start) + "s: " + (bounds == null ? "-" : string.Join(", ", Array.ConvertAll(bounds, FormatNumber)));
            case MarkType.Jump:
                return "Jump at " + FormatNumber(start) + "s to " + FormatNumber(end) + "s";
            case MarkType.Loop:
                return "Loop " + FormatNumber(start) + "s-" + FormatNumber(end) + "s " + times + "x";
            default:
                return action + " at " + FormatNumber(start) + "s";
        }
    }

    private static string FormatNumber(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
