using UnityEngine;
using UnityEngine.UI;

public class AddressInputContainer : MonoBehaviour
{
    // Field holding the address of the video to add
    public InputField input;
}
