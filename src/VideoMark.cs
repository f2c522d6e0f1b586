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
                return "Speed at " + S(start) + "s: " + S(end) + "x";
            case MarkType.Zoom:
                return "Zoom at " + S(start) + "s: " + S(end) + "x";
            case MarkType.Crop:
                return "Crop at " + S(start) + "s: " + (bounds == null ? "-" : string.Join(", ", Array.ConvertAll(bounds, S)));
            case MarkType.Jump:
                return "Jump at " + S(start) + "s to " + S(end) + "s";
            case MarkType.Loop:
                return "Loop " + S(start) + "s-" + S(end) + "s " + times + "x";
            default:
                return action + " at " + S(start) + "s";
        }
    }

    private static string S(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
