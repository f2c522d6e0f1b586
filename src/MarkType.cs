// The kinds of intellimark: what a mark does when playback reaches it
public enum MarkType { Speed, Zoom, Crop, Jump, Loop, Pause }
