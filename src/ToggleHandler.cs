using UnityEngine;
using UnityEngine.UI;

public class ToggleHandler : MonoBehaviour
{
    // True while the side panel is collapsed
    public bool isOn;

    // The side panel this button opens and collapses
    [SerializeField]
    private GameObject panel;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Toggle);
    }

    //Flips the collapsed state and shows or hides the panel to match
    private void Toggle()
    {
        isOn = !isOn;
        panel.SetActive(!isOn);
    }
}
