/*
 * Changes only the alpha of the assigned video display's color.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

public class GraphicAlphaSetter : MonoBehaviour
{
    public DisplayUGUI videoDisplay;

	public GraphicAlphaSetter()
	{
	}


	public void SetAlpha(float a)
	{
		// Color is a struct, so it is copied, edited and assigned back.
		Color color = videoDisplay.color;
		color.a=a;
        videoDisplay.color = color;
    }
}
