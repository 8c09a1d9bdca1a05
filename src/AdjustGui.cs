using UnityEngine;

/// <summary>
/// The GUI is laid out for a 400 x 240 screen; these scale it to the real one.
/// </summary>
public class AdjustGui
{
	public static float xScale
	{
		get { return Screen.width / 400f; }
	}

	public static float yScale
	{
		get { return Screen.height / 240f; }
	}
}
