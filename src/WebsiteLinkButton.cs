/*
 * Opens the project website in the default browser when invoked.
 */
using UnityEngine;

public class WebsiteLinkButton : MonoBehaviour {

	public void OpenProjectWebsite(){
		Application.OpenURL ("http://www.studio.example/videohop");
	}
}
