/*
 * Spins the image around Z by 4 degrees each frame, so speed follows frame rate: 60 fps gives 240
 * degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingIconAnimator : MonoBehaviour {

    [SerializeField]
    private Image loadingIcon;

    // Update is called once per frame
    void Update() {
        loadingIcon.transform.eulerAngles = new Vector3(
                                                loadingIcon.transform.eulerAngles.x,
                                                loadingIcon.transform.eulerAngles.y,
                                                loadingIcon.transform.eulerAngles.z + 4
                                            );
    }
}
