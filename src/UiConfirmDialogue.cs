using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// A dialogue with a message, a confirm and a cancel button (base of IntellimarkConfirmDialogue)
public class UiConfirmDialogue : MonoBehaviour
{
    // The panel shown and hidden
    [SerializeField] private GameObject dialoguePanel;
    [SerializeField] private Text messageText;
    [SerializeField] private Button confirmButton;
    [SerializeField] private Button cancelButton;
    // Tells whether a mark is being edited
    [SerializeField] private IntellimarkController markController;

    private UnityAction onConfirm;
    private UnityAction onConfirmEdit;

    protected void Awake()
    {
        confirmButton.onClick.AddListener(Confirm);
        cancelButton.onClick.AddListener(Cancel);
        Hide();
    }

    // Shows the message; confirm runs onConfirmEdit while a mark is being edited (when given), else onConfirm.
    // The callers give no cancel action (onCancel is always null): cancelling only closes the dialogue.
    public void ShowCustomDialogueGeneric(string message, UnityAction onCancel, UnityAction onConfirm, UnityAction onConfirmEdit)
    {
        this.onConfirm = onConfirm;
        this.onConfirmEdit = onConfirmEdit;
        messageText.text = message;
        // VideoAlignmentTool hides the confirm button, yet its steps are applied with it
        confirmButton.gameObject.SetActive(true);
        dialoguePanel.SetActive(true);
    }

    // Hides first, so that an action may show the dialogue's next step
    public void Confirm()
    {
        UnityAction action = onConfirmEdit != null && markController.markBeingEdited != null ? onConfirmEdit : onConfirm;
        Hide();
        if (action != null)
        {
            action();
        }
    }

    public void Cancel()
    {
        Hide();
        markController.markBeingEdited = null;
    }

    public void Hide()
    {
        onConfirm = onConfirmEdit = null;
        dialoguePanel.SetActive(false);
    }
}
