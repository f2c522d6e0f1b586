/*
 * Relabels two step buttons each frame, showing "+0.1"/"-0.1" while either Shift key is held and
 * no input field is in use, otherwise "+1"/"-1".
 */
using UnityEngine;
using UnityEngine.UI;

public class IncrementButtonTextHandler : MonoBehaviour
{
    [SerializeField]
    private Text incrementForwardText;

    [SerializeField]
    private Text incrementBackwardText;

    public bool inputFieldIsInUse;

    private void Update ()
    {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            // With Shift held during input-field use, the labels are left as they were.
            if (!inputFieldIsInUse)
            {
              incrementForwardText.text = "+0.1";
              incrementBackwardText.text = "-0.1";
            }
        }
        else
        {
          incrementForwardText.text = "+1";
          incrementBackwardText.text = "-1";
        }	
	}
}
