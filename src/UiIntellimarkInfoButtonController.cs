using System.Collections.Generic;
using System.IO;
using UnityEngine;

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
        // A stored (added or edited) mark shows at once
        intellimarkController.onMarkAdded.AddListener(type => Refresh());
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
        VideoMark[] marks = string.IsNullOrEmpty(vph.filePath) ? null : intellimarkController.intellimark.GetMarks(vph.filePath);
        if (marks == null)
        {
            return;
        }
        string fileName = Path.GetFileName(intellimarkController.intellimark.GetShownPath(vph.filePath));
        foreach (VideoMark mark in marks)
        {
            IntellimarkInfoButton listing = Instantiate(listingTemplate);
            listing.transform.SetParent(listingTemplate.transform.parent);
            listing.transform.localScale = Vector3.one;
            listing.gameObject.SetActive(true);
            listings.Add(listing);

            MarkIcon icon = markIconContainer.FindIcon(mark.action);
            listing.Set(icon != null ? icon.icon : null, mark.start, mark.end, mark.times, fileName, mark.action,
                () =>
                {
                    intellimarkController.intellimark.DeleteMark(mark);
                    listings.Remove(listing);
                }, () => intellimarkController.EditMark(mark));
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
