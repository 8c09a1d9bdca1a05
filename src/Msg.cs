/*
 * Shows pop-up panels in answer to "PopMsg" broadcasts and handles their buttons through
 * "ResponseMsgBtn" broadcasts that carry a button name. PopMsg records the kind in curMsgShow,
 * activates the matching panel, deactivates most others and sets the static bShowMsg. For result
 * kinds it also saves gun bullets and sets Player.bGameOver. ResponseMsgBtn reads curMsgShow to
 * decide what a close or OK press means. For result pop-ups it sets Play.bBack, so Play returns to
 * the menu, and it sends purchase buttons to U3dCallAndroid.openPay with a PAYITEM name.
 */
using UnityEngine;

public class Msg : MonoBehaviour
{
	/// <summary>
	/// Kind of the last pop-up shown. ResponseMsgBtn reads it, so what a button does depends on
	/// which PopMsg came before.
	/// </summary>
	public MSGSHOW curMsgShow;

	public GameObject fail;

	public GameObject libao;

	public GameObject map2;

	public GameObject map3;

	public GameObject success;

	public GameObject successc;

	public GameObject jihuo;

	public GameObject buyCoins;

	public GameObject biggitf;

	public GameObject buygawp;

	public GameObject kefu;

	/// <summary>
	/// Static. Every PopMsg sets it true, and Close or OK sets it false.
	/// </summary>
	public static bool bShowMsg;

	private void Start()
	{
		Messenger<MSGSHOW>.AddListener("PopMsg", PopMsg);
		Messenger<string>.AddListener("ResponseMsgBtn", ResponseMsgBtn);
	}

	public void ResponseMsgBtn(string btnname)
	{
		// Compares against button names sent by the UI; a name that matches nothing does nothing.
		if ("CloseBtn".Equals(btnname))
		{
			// Closing the JihuoMsg pop-up ends the run and asks Play to return to the menu.
			if (curMsgShow == MSGSHOW.JihuoMsg)
			{
				Player.bGameOver = true;
				Play.bBack = true;
			}
			fail.SetActive(false);
			libao.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			buyCoins.SetActive(false);
			biggitf.SetActive(false);
			buygawp.SetActive(false);
			kefu.SetActive(false);
			bShowMsg = false;
			// Play.Update acts on Play.bBack while Player.bGameOver is true, leaving play on its
			// next frame.
			if (curMsgShow == MSGSHOW.Success)
			{
				Play.bBack = true;
			}
			else if (curMsgShow == MSGSHOW.LevelModeGameOverFail)
			{
				Play.bBack = true;
			}
			else if (curMsgShow == MSGSHOW.CustomModeGameOverSucess)
			{
				Play.bBack = true;
			}
			else if (curMsgShow == MSGSHOW.CustomModeGameOverFail)
			{
				Play.bBack = true;
			}
		}
		else if ("Open".Equals(btnname))
		{
			if (curMsgShow == MSGSHOW.Map2Msg)
			{
				// Concatenating with string.Empty turns the enum into its member name, for example
				// "scene1", which is the text openPay receives.
				U3dCallAndroid.openPay(string.Empty + PAYITEM.scene1);
			}
			else if (curMsgShow == MSGSHOW.Map3Msg)
			{
				U3dCallAndroid.openPay(string.Empty + PAYITEM.scene2);
			}
			else if (curMsgShow == MSGSHOW.JihuoMsg)
			{
				U3dCallAndroid.openPay(string.Empty + PAYITEM.activate);
			}
		}
		else if ("OkBtn".Equals(btnname))
		{
			bShowMsg = false;
			fail.SetActive(false);
			libao.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			buyCoins.SetActive(false);
			biggitf.SetActive(false);
			buygawp.SetActive(false);
			kefu.SetActive(false);
			if (curMsgShow == MSGSHOW.Success)
			{
				Play.bBack = true;
			}
			else if (curMsgShow == MSGSHOW.LevelModeGameOverFail)
			{
				Play.bBack = true;
			}
			else if (curMsgShow == MSGSHOW.CustomModeGameOverSucess)
			{
				Play.bBack = true;
			}
			else if (curMsgShow == MSGSHOW.CustomModeGameOverFail)
			{
				Play.bBack = true;
			}
		}
		else if ("LbBtn".Equals(btnname))
		{
			// These buttons open another pop-up in place, which changes curMsgShow to LBMsg or
			// BigGift.
			PopMsg(MSGSHOW.LBMsg);
		}
		else if ("BigLbBtn".Equals(btnname))
		{
			PopMsg(MSGSHOW.BigGift);
		}
		else if ("Buy".Equals(btnname))
		{
			U3dCallAndroid.openPay(string.Empty + PAYITEM.coins1wgift);
		}
		else if ("BuyCoins".Equals(btnname))
		{
			U3dCallAndroid.openPay(string.Empty + PAYITEM.coins4w);
		}
		else if ("BuyBigGift".Equals(btnname))
		{
			U3dCallAndroid.openPay(string.Empty + PAYITEM.biggift);
		}
		else if ("BuyGAwp".Equals(btnname))
		{
			U3dCallAndroid.openPay(string.Empty + PAYITEM.glodawp);
		}
	}

	private void Update()
	{
	}

	public void PopMsg(MSGSHOW msgIndex)
	{
		// If a pop-up is already up during play after game over, a new one first asks Play to
		// return to the menu.
		if (bShowMsg && GameData.gameState == GameState.GAMEPLAY && Player.bGameOver)
		{
			Play.bBack = true;
		}
		curMsgShow = msgIndex;
		// Success and fail kinds save gun bullets and mark the game over; the map and Jihuo kinds
		// only change which panels are active.
		switch (msgIndex)
		{
		case MSGSHOW.Success:
			fail.SetActive(false);
			libao.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(true);
			successc.SetActive(false);
			GameData.saveGunBullets();
			Player.bGameOver = true;
			break;
		case MSGSHOW.CustomModeSucess:
			fail.SetActive(false);
			libao.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(true);
			GameData.saveGunBullets();
			Player.bGameOver = true;
			break;
		// These two kinds share one case and show the same fail panel.
		case MSGSHOW.FailMsgLevel:
		case MSGSHOW.CustomModeFail:
			fail.SetActive(true);
			libao.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			GameData.saveGunBullets();
			Player.bGameOver = true;
			break;
		case MSGSHOW.Map2Msg:
			fail.SetActive(false);
			libao.SetActive(false);
			map2.SetActive(true);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			break;
		case MSGSHOW.Map3Msg:
			fail.SetActive(false);
			libao.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(true);
			success.SetActive(false);
			successc.SetActive(false);
			break;
		case MSGSHOW.JihuoMsg:
			fail.SetActive(false);
			libao.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			jihuo.SetActive(true);
			break;
		case MSGSHOW.LBMsg:
			libao.SetActive(true);
			fail.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			break;
		case MSGSHOW.CoinsGift:
			buyCoins.SetActive(true);
			libao.SetActive(false);
			fail.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			break;
		case MSGSHOW.BigGift:
			biggitf.SetActive(true);
			buyCoins.SetActive(false);
			libao.SetActive(false);
			fail.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			break;
		case MSGSHOW.GAmax:
			buygawp.SetActive(true);
			biggitf.SetActive(false);
			buyCoins.SetActive(false);
			libao.SetActive(false);
			fail.SetActive(false);
			map2.SetActive(false);
			map3.SetActive(false);
			success.SetActive(false);
			successc.SetActive(false);
			break;
		// KeFu only activates its own panel and leaves the others as they were.
		case MSGSHOW.KeFu:
			kefu.SetActive(true);
			break;
		}
		// Set after the switch, so it also becomes true for a kind that no case matches.
		bShowMsg = true;
	}
}
