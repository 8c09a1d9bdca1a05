/*
 * Drives the main menu each frame while GameData.gameState is GAMEMENU. On the first menu frame
 * after entering the state, or after an "updateMenuData" message, it fills counters, level labels,
 * mode panels, the selected gun icon and the lb panels from GameData, and then polls the GUI
 * textures for taps. Taps on settings, add-medical, add-coins, switch-weapons, mode or an unlocked
 * map set GameData.gameState to GAMESTORE, set Store.storeState, swap menuObj for storeObj and
 * broadcast "switchStore". A locked map or kefu broadcasts "PopMsg" instead, and Messenger
 * listeners added in Start let other scripts show or hide the lb panels.
 */
using UnityEngine;

public class MenuSniper : MonoBehaviour
{
	public GameObject[] menuObj;

	public GameObject[] mainGameObj;

	public GameObject[] storeObj;

	public GUITexture settingTexture;

	public GUITexture addMedicalTexture;

	public GUITexture addCoinsTexture;

	public GUITexture switchWeaponsTexture;

	public GUITexture modeTexture;

	public GUITexture soundOpenTexture;

	public GUITexture soundCloseTexture;

	public GUITexture[] mapsTexture;

	public UILabel medicalCount;

	public UILabel coinsCount;

	/// <summary>
	/// Set once the menu widgets have been filled from GameData. It is cleared whenever the state
	/// leaves GAMEMENU or updateMenuData runs, so the next menu frame fills them again.
	/// </summary>
	private bool bInit;

	/// <summary>
	/// Indexed by GameData.curSelectedGun; after a refresh only that element is active.
	/// </summary>
	public GUITexture[] gunsTexture;

	public GameObject modeLevel;

	public GameObject modeNoLevel;

	public GameObject lbGameObject;

	public GameObject biglbGameObject;

	public GUITexture feedback;

	public GUITexture kefu;

	public UILabel level1;

	public UILabel level2;

	public UILabel level3;

	private void Start()
	{
		// Other scripts ask for a refresh, or show and hide the lb panels, through these messages
		// instead of holding a reference to this component.
		Messenger.AddListener("updateMenuData", updateMenuData);
		Messenger<bool>.AddListener("showLbDesc", showLbDesc);
		Messenger<bool>.AddListener("showBigLbDesc", showBigLbDesc);
	}

	private void updateMenuData()
	{
		// Only clears the flag; the refresh itself happens in the next Update that runs in
		// GAMEMENU.
		bInit = false;
	}

	private void Update()
	{
		// Clearing bInit on leaving the menu makes the widgets refill before any input is read
		// when the menu comes back.
		if (GameData.gameState != GameState.GAMEMENU)
		{
			bInit = false;
			return;
		}
		if (!bInit)
		{
			medicalCount.text = string.Empty + GameData.medicalCount;
			coinsCount.text = string.Empty + GameData.coinCount;
			level1.text = GameData.levelStr + GameData.level_DefaultMode_MAP1;
			level2.text = GameData.levelStr + GameData.level_DefaultMode_MAP2;
			level3.text = GameData.levelStr + GameData.level_DefaultMode_MAP3;
			if (GameData.curMode == GameMode.LevelMode)
			{
				modeLevel.SetActiveRecursively(true);
				modeNoLevel.SetActiveRecursively(false);
			}
			else
			{
				modeLevel.SetActiveRecursively(false);
				modeNoLevel.SetActiveRecursively(true);
			}
			foreach (GUITexture gunTexture in gunsTexture)
			{
				gunTexture.gameObject.SetActiveRecursively(false);
			}
			// Throws IndexOutOfRangeException if curSelectedGun is not a valid index into
			// gunsTexture.
			gunsTexture[GameData.curSelectedGun].gameObject.SetActiveRecursively(true);
			// The lb panel shows only while bBuyedLb is false, and the big lb panel only while
			// bBigLb is false.
			if (!GameData.bBuyedLb)
			{
				lbGameObject.SetActiveRecursively(true);
			}
			else
			{
				lbGameObject.SetActiveRecursively(false);
			}
			if (!GameData.bBigLb)
			{
				biglbGameObject.SetActiveRecursively(true);
			}
			else
			{
				biglbGameObject.SetActiveRecursively(false);
			}
			bInit = true;
		}
		// The sound icons are synced every frame, outside the bInit block, so a toggle made below
		// shows on the next frame.
		if (GameData.isSound)
		{
			soundOpenTexture.gameObject.SetActiveRecursively(true);
			soundCloseTexture.gameObject.SetActiveRecursively(false);
		}
		else
		{
			soundOpenTexture.gameObject.SetActiveRecursively(false);
			soundCloseTexture.gameObject.SetActiveRecursively(true);
		}
		// The else-if chain handles at most one tap per frame, tested in this order.
		if (GameData.hitGuiTexture(settingTexture))
		{
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreSetting;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(addMedicalTexture))
		{
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreMedical;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(addCoinsTexture))
		{
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreCoins;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(switchWeaponsTexture))
		{
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreWeapons;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(modeTexture))
		{
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreSetting;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(soundOpenTexture))
		{
			// Both sound icons flip the same flag. Only the icon matching the current state is
			// active, so the tap always lands on the visible one.
			GameData.isSound = !GameData.isSound;
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(soundCloseTexture))
		{
			GameData.isSound = !GameData.isSound;
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(mapsTexture[0]))
		{
			// Map 1 needs no unlock check, while maps 2 and 3 check mapBActivate[1] and
			// mapBActivate[2].
			GameData.curMap = 1;
			GoToWeapons();
			// Returning here skips the Escape check for this frame.
			return;
		}
		else if (GameData.hitGuiTexture(mapsTexture[1]))
		{
			// A locked map only shows its pop-up. For example, tapping map 3 while mapBActivate[2]
			// is false broadcasts Map3Msg and leaves curMap unchanged.
			if (!GameData.mapBActivate[1])
			{
				Messenger<MSGSHOW>.Broadcast("PopMsg", MSGSHOW.Map2Msg);
				Messenger.Broadcast("buttonClick");
			}
			else
			{
				GameData.curMap = 2;
				GoToWeapons();
			}
			return;
		}
		else if (GameData.hitGuiTexture(mapsTexture[2]))
		{
			if (!GameData.mapBActivate[2])
			{
				Messenger<MSGSHOW>.Broadcast("PopMsg", MSGSHOW.Map3Msg);
				Messenger.Broadcast("buttonClick");
			}
			else
			{
				GameData.curMap = 3;
				GoToWeapons();
			}
			return;
		}
		else if (GameData.hitGuiTexture(feedback))
		{
			U3dCallAndroid.FeedBack();
			Messenger.Broadcast("buttonClick");
		}
		else if (GameData.hitGuiTexture(kefu))
		{
			Messenger<MSGSHOW>.Broadcast("PopMsg", MSGSHOW.KeFu);
			Messenger.Broadcast("buttonClick");
		}
		// Escape is tested after the tap chain, except on frames where a map tap returned early.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			U3dCallAndroid.OpenExitDialog();
		}
	}

	/// <summary>
	/// Repeats the switch-weapons tap steps, opening the store on its weapons page after the caller
	/// has set curMap.
	/// </summary>
	private void GoToWeapons()
	{
		GameData.gameState = GameState.GAMESTORE;
		Store.storeState = StoreState.StoreWeapons;
		switchPage(menuObj, storeObj);
		Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
		Messenger.Broadcast("buttonClick");
	}

	/// <summary>
	/// Deactivates every object of the current page before activating the next page, so an object
	/// listed in both arrays ends up active.
	/// </summary>
	private void switchPage(GameObject[] curPage, GameObject[] nextPage)
	{
		foreach (GameObject pageObject in curPage)
		{
			pageObject.SetActiveRecursively(false);
		}
		foreach (GameObject pageObject in nextPage)
		{
			pageObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Handles showLbDesc. Its result holds until the next refresh, which resets the visibility
	/// from bBuyedLb.
	/// </summary>
	public void showLbDesc(bool bshow)
	{
		lbGameObject.SetActiveRecursively(bshow);
	}

	public void showBigLbDesc(bool bshow)
	{
		biglbGameObject.SetActiveRecursively(bshow);
	}
}
