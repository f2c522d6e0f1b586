using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

// The marks dialog: a listing per mark of the current video
public class UiIntellimarkInfoButtonController : MonoBehaviour
{
    // The listing copied for each mark (kept inactive; copies go beside it)
    [SerializeField] private IntellimarkInfoButton listingTemplate;
    [SerializeField] private MarkIconContainer markIconContainer;
    [SerializeField] private IntellimarkController intellimarkController;
    [SerializeField] private VideoPanelController videoPanelController;

    private readonly List<IntellimarkInfoButton> listings = new List<IntellimarkInfoButton>();

    private void Awake()
    {
        listingTemplate.gameObject.SetActive(false);
        if (intellimarkController.onMarkAdded != null)
        {
            intellimarkController.onMarkAdded.AddListener(OnMarkEvent);
        }
    }

    public void OnMarkEvent(MarkType type)
    {
        Refresh();
    }

    // Lists the marks of the current video (the marks button opens the dialog with this)
    public void Refresh()
    {
        foreach (IntellimarkInfoButton listing in listings)
        {
            if (listing != null)
            {
                Destroy(listing.gameObject);
            }
        }
        listings.Clear();

        VideoPanelHandler vph = videoPanelController.GetActivePanelHandler();
        if (vph == null || string.IsNullOrEmpty(vph.filePath) || intellimarkController.intellimark == null)
        {
            return;
        }
        VideoMark[] marks = intellimarkController.intellimark.GetMarks(vph.filePath);
        if (marks == null)
        {
            return;
        }
        string fileName = Path.GetFileName(vph.filePath);
        foreach (VideoMark mark in marks)
        {
            IntellimarkInfoButton listing = Instantiate(listingTemplate);
            listing.transform.SetParent(listingTemplate.transform.parent);
            listing.transform.localScale = Vector3.one;
            listing.gameObject.SetActive(true);
            listings.Add(listing);

            MarkIcon icon = markIconContainer != null ? markIconContainer.FindIcon(mark.action) : null;
            VideoMark current = mark;
            UnityAction editAction = null;
            if (mark.action != MarkType.Pause)
            {
                editAction = () => intellimarkController.EditMark(current);
            }
            listing.Set(icon != null ? icon.icon : null, mark.start, mark.end, mark.times, fileName, mark.action,
                () =>
                {
                    intellimarkController.intellimark.DeleteMark(current);
                    listings.Remove(listing);
                }, editAction);
        }
    }

    // A playlist entry was renamed: every listing shows the new file name
    public void SetFilePath(string filePath)
    {
        string fileName = Path.GetFileName(filePath);
        foreach (IntellimarkInfoButton listing in listings)
        {
            if (listing != null)
            {
                listing.SetFileName(fileName);
            }
        }
    }
}
