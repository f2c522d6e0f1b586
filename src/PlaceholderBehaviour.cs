/*
 * A component that has no behaviour and sets nothing.
 */
using UnityEngine;

public class PlaceholderBehaviour : MonoBehaviour
{
	public PlaceholderBehaviour()
	{
	}
}
