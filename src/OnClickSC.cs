using System.Xml.Serialization;
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// Slider callback target that takes no action.
/// </summary>
public class OnClickSC : MonoBehaviour
{
	public void OnSliderChange()
	{
	}
}
