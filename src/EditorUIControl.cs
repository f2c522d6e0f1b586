using UnityEngine;

public class EditorUIControl : MonoBehaviour
{
    // Panel for choosing a video to add (local file or URL)
    [SerializeField]
    private GameObject selectVideoPanel;

    // Dialogue that confirms an intellimark
    [SerializeField]
    private GameObject markConfirmDialogue;

    // Crop area used by the zoom mark's confirm dialogue
    [SerializeField]
    private GameObject zoomCropArea;

    // Other menus and panels that are closed with the rest
    [SerializeField]
    private GameObject[] otherMenus = new GameObject[0];

    //Closes every menu and panel held here
    public void ResetAllMenuStates()
    {
        SetActive(selectVideoPanel, false);
        SetActive(markConfirmDialogue, false);
        SetActive(zoomCropArea, false);
        foreach (GameObject menu in otherMenus)
        {
            SetActive(menu, false);
        }
    }

    public void ShowSelectVideoPanel()
    {
        SetActive(selectVideoPanel, true);
    }

    //Shows the mark confirm dialogue, with the zoom crop area when it is part of it
    public void ShowMarkConfirmDialogue(bool withZoomCropArea)
    {
        SetActive(markConfirmDialogue, true);
        SetActive(zoomCropArea, withZoomCropArea);
    }

    private static void SetActive(GameObject menu, bool active)
    {
        if (menu != null)
        {
            menu.SetActive(active);
        }
    }
}
