using System.Collections.Generic;

// The marks of each video: an entry per playlist item, in playlist order
public class Intellimark
{
    private class Entry
    {
        public string filePath;
        public string shownPath;
        public List<VideoMark> marks = new List<VideoMark>();
    }

    private List<Entry> entries = new List<Entry>();

    // Adds the entry of a new playlist item; the same video twice in the playlist shares its marks
    public void AddVideo(string filePath)
    {
        Entry entry = new Entry { filePath = filePath };
        int i = FindIndex(filePath);
        if (i >= 0)
        {
            entry.marks = entries[i].marks;
        }
        entries.Add(entry);
    }

    // The marks of a video in time order, null when the video has no entry
    public VideoMark[] GetMarks(string filePath)
    {
        int i = FindIndex(filePath);
        return i < 0 ? null : entries[i].marks.ToArray();
    }

    // Adds a mark to a video (in time order), making the video's entry when it has none
    public void AddMark(string filePath, VideoMark mark)
    {
        if (FindIndex(filePath) < 0)
        {
            AddVideo(filePath);
        }
        List<VideoMark> marks = entries[FindIndex(filePath)].marks;
        int at = marks.Count;
        while (at > 0 && marks[at - 1].start > mark.start)
        {
            at--;
        }
        marks.Insert(at, mark);
    }

    // Deletes one mark, whichever video has it
    public void DeleteMark(VideoMark mark)
    {
        foreach (Entry entry in entries)
        {
            entry.marks.Remove(mark);
        }
    }

    // The video left the playlist: drop its entry (a copy still in the playlist keeps the shared marks)
    public void RemoveMark(string filePath)
    {
        int i = FindIndex(filePath);
        if (i >= 0)
        {
            entries.RemoveAt(i);
        }
    }

    // Moves an entry as VideoPanelController.MovePlaylistItem moves the playlist: "up"/"down" swaps with the neighbour
    public void ShuffleMark(string direction, int position)
    {
        int other = direction == "up" ? position - 1 : direction == "down" ? position + 1 : -1;
        if (position < 0 || position >= entries.Count || other < 0 || other >= entries.Count)
        {
            return;
        }
        Entry entry = entries[position];
        entries[position] = entries[other];
        entries[other] = entry;
    }

    // A video was renamed: its marks stay keyed by the played path and are shown under the new one
    public void ChangePath(string oldPath, string newPath)
    {
        foreach (Entry entry in entries)
        {
            if (entry.filePath == oldPath)
            {
                entry.shownPath = newPath;
            }
        }
    }

    // The path a video's marks are shown under: the renamed one, else the played one
    public string GetShownPath(string filePath)
    {
        int i = FindIndex(filePath);
        return i < 0 || entries[i].shownPath == null ? filePath : entries[i].shownPath;
    }

    private int FindIndex(string filePath)
    {
        return entries.FindIndex(e => e.filePath == filePath);
    }
}
