/*
 * Holds an empty OnSliderChange handler, so calling it has no effect.
 */
using UnityEngine;

public class OnClickSC : MonoBehaviour
{
	public void OnSliderChange()
	{
	}
}
