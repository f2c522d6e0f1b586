using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// A dialogue with a message, a confirm and a cancel button (base of IntellimarkConfirmDialogue).
// Children of its panel, in order (VideoAlignmentTool reads them by index): 0 the message Text, 1 the speed dropdown,
// 2 the zoom dropdown, 3 the loop count dropdown, 4 the confirm Button, 5 the cancel Button.
public class UiConfirmDialogue : MonoBehaviour
{
    // The panel shown and hidden (this object when not set)
    [SerializeField] private GameObject dialoguePanel;
    // Found by child index (0, 4 and 5 of the panel) when not set
    [SerializeField] private Text messageText;
    [SerializeField] private Button confirmButton;
    [SerializeField] private Button cancelButton;
    // Tells whether a mark is being edited (found in the scene when not set)
    [SerializeField] private IntellimarkController markController;

    private UnityAction onCancel;
    private UnityAction onConfirm;
    private UnityAction onConfirmEdit;

    protected void Awake()
    {
        if (dialoguePanel == null)
        {
            dialoguePanel = gameObject;
        }
        Transform panel = dialoguePanel.transform;
        if (messageText == null && panel.childCount > 0)
        {
            messageText = panel.GetChild(0).GetComponent<Text>();
        }
        if (confirmButton == null && panel.childCount > 4)
        {
            confirmButton = panel.GetChild(4).GetComponent<Button>();
        }
        if (cancelButton == null && panel.childCount > 5)
        {
            cancelButton = panel.GetChild(5).GetComponent<Button>();
        }
        if (confirmButton != null)
        {
            confirmButton.onClick.AddListener(Confirm);
        }
        if (cancelButton != null)
        {
            cancelButton.onClick.AddListener(Cancel);
        }
        Hide();
    }

    // Shows the message; confirm runs onConfirmEdit while a mark is being edited (when given), else onConfirm
    public void ShowCustomDialogueGeneric(string message, UnityAction onCancel, UnityAction onConfirm, UnityAction onConfirmEdit)
    {
        this.onCancel = onCancel;
        this.onConfirm = onConfirm;
        this.onConfirmEdit = onConfirmEdit;
        if (messageText != null)
        {
            messageText.text = message;
        }
        // VideoAlignmentTool hides the confirm button, yet its steps are applied with it
        if (confirmButton != null)
        {
            confirmButton.gameObject.SetActive(true);
        }
        dialoguePanel.SetActive(true);
    }

    // Hides first, so that an action may show the dialogue's next step
    public void Confirm()
    {
        if (markController == null)
        {
            markController = FindObjectOfType<IntellimarkController>();
        }
        bool editing = onConfirmEdit != null && markController != null && markController.markBeingEdited != null;
        UnityAction action = editing ? onConfirmEdit : onConfirm;
        Hide();
        if (action != null)
        {
            action();
        }
    }

    public void Cancel()
    {
        UnityAction action = onCancel;
        Hide();
        if (markController != null)
        {
            markController.markBeingEdited = null;
        }
        if (action != null)
        {
            action();
        }
    }

    public void Hide()
    {
        onCancel = onConfirm = onConfirmEdit = null;
        dialoguePanel.SetActive(false);
    }
}
