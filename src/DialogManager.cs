using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    public static DialogManager Instance;

    // Popup with a message and a single OK button
    [SerializeField]
    private GameObject okPanel;
    [SerializeField]
    private Text okMessageText;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private Text okButtonText;

    // Popup with a message and a Yes and a No button
    [SerializeField]
    private GameObject yesNoPanel;
    [SerializeField]
    private Text yesNoMessageText;
    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button noButton;

    // Shows the message that no data could be logged (e.g. a webcam that failed to start)
    public Button noDateLoggedButton;

    private UnityAction onOk;
    private UnityAction onYes;
    private UnityAction onNo;

    private void Awake()
    {
        Instance = this;
        okButton.onClick.AddListener(OkClicked);
        yesButton.onClick.AddListener(YesClicked);
        noButton.onClick.AddListener(NoClicked);
    }

    //Opens the OK popup; onOk runs once when OK is clicked
    public void OpenOk(string message, UnityAction onOk, string okText)
    {
        okMessageText.text = message;
        okButtonText.text = okText;
        this.onOk = onOk;
        okPanel.SetActive(true);
    }

    //Opens the Yes/No popup; the chosen answer's action runs once
    public void OpenYesNo(string message, UnityAction onYes, UnityAction onNo)
    {
        yesNoMessageText.text = message;
        this.onYes = onYes;
        this.onNo = onNo;
        yesNoPanel.SetActive(true);
    }

    private void OkClicked()
    {
        UnityAction action = onOk;
        onOk = null;
        okPanel.SetActive(false);
        if (action != null) { action(); }
    }

    private void YesClicked()
    {
        UnityAction action = onYes;
        CloseYesNo();
        if (action != null) { action(); }
    }

    private void NoClicked()
    {
        UnityAction action = onNo;
        CloseYesNo();
        if (action != null) { action(); }
    }

    private void CloseYesNo()
    {
        onYes = null;
        onNo = null;
        yesNoPanel.SetActive(false);
    }
}
