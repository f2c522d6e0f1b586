/*
 * Keeps two UI images in step with the sibling Toggle: when checked, the on image fades in and the
 * off image fades out, and when unchecked the reverse.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Toggle))]
public class UiToggleSpriteSwitcher : MonoBehaviour
{
	[SerializeField] Image onImage;
	[SerializeField] Image offImage;
	Toggle toggle;
	
	[SerializeField] float duration = 0.1f;

	void OnValidate() {
		if (duration < 0) {
			duration = 0;
		}
	}

	void Awake() {
		toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(OnToggleValueChanged);
		// Turns off the Toggle's own graphic transition so that only these two fades change what
		// is shown.
		toggle.toggleTransition = Toggle.ToggleTransition.None;
	}

	public void OnToggleValueChanged(bool b) {
		Debug.Log("OnToggleValueChanged to: " + b);
		onImage.CrossFadeAlpha(b ? 1.0f : 0.0f, duration, true);
		offImage.CrossFadeAlpha(b ? 0.0f : 1.0f, duration, true);
	}
}
