using UnityEngine;

/// <summary>
/// Finger rotation of the view; GameSniper clears it when the weapon changes.
/// </summary>
public class FingerEvent : MonoBehaviour
{
	public static float xRotateValue;

	public static float yRotateValue;
}
