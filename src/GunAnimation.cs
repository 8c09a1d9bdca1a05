using UnityEngine;

/// <summary>
/// Gun model animations. Each clip ends with setShoot(true) sent upwards to the Player, as the
/// clip's end event does.
/// </summary>
public class GunAnimation : MonoBehaviour
{
	public float drawLength = 0.5f;

	public float reloadLength = 1.5f;

	public float shootLength = 0.3f;

	private void draw()
	{
		Invoke("clipEnd", drawLength);
	}

	private void reload()
	{
		Invoke("clipEnd", reloadLength);
	}

	private void shoot1()
	{
		Invoke("clipEnd", shootLength);
	}

	private void clipEnd()
	{
		SendMessageUpwards("setShoot", true);
	}
}
