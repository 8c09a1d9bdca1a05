using UnityEngine;

/// <summary>
/// NGUI button: a click is passed to the dialogs by the button's name. bBtnPressed tells
/// GameData's tap checks to ignore the same touch.
/// </summary>
public class BtnClick : MonoBehaviour
{
	public static bool bBtnPressed;

	private void OnClick()
	{
		bBtnPressed = true;
		Messenger<string>.Broadcast("ResponseMsgBtn", gameObject.name);
	}
}
