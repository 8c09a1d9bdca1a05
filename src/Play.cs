/*
 * Runs the in-game HUD while GameData.gameState is GAMEPLAY. On the first play frame (bInit false)
 * it resets hiding, schedules the help panel to hide after 8 seconds, shows that panel for at most
 * two runs, marks the selected gun icon and fills the labels through updatePlayData. On later
 * frames it syncs the scope slider and hide icons with the Player flags, handles one tap on back,
 * hide, weapon switch, clip or medkit, and flashes empty counters. Once Player.bGameOver is set,
 * input stops, and the static bBack, set here or by Msg, triggers DoBack, which removes enemies
 * and returns to the menu.
 */
using UnityEngine;

public class Play : MonoBehaviour
{
	public GameObject[] playObjs;

	public GameObject[] menuObjs;

	public GameObject[] storeObjs;

	public GUITexture backTexture;

	public GUITexture hideTexture;

	public GUITexture noHideTexture;

	public GUITexture medicalTexture;

	public GUITexture[] gunsTexture;

	public GUITexture switchTexture;

	public GUITexture clipTexture;

	public UILabel gunClip;

	public UILabel medicalCount;

	public UILabel coinsCount;

	public UILabel level;

	public UISlider bloodValue;

	public UILabel bloodV;

	public UISlider cameraFovS;

	/// <summary>
	/// Slider value at the last applied FOV change; DoCameraFovS compares the slider against it.
	/// </summary>
	private float preCameraFovSV;

	private bool bInit;

	public GUITexture levelTexture;

	public GameObject gameDesc;

	public UILabel needKills;

	/// <summary>
	/// Static request to leave play. Update acts on it only while Player.bGameOver is true, and
	/// DoBack clears it.
	/// </summary>
	public static bool bBack;

	/// <summary>
	/// Time of the last accepted hide toggle, used for the 0.5 s debounce.
	/// </summary>
	private float hideNoTime;

	/// <summary>
	/// Last flash times for SSColor and SSColor2. They are separate so the medkit and clip icons
	/// blink on their own timing.
	/// </summary>
	private float timeS;

	private float timeS2;

	private void Start()
	{
		Messenger.AddListener("updatePlayData", updatePlayData);
		preCameraFovSV = cameraFovS.sliderValue;
		// Maps the slider's 0..1 value linearly onto fovmin..fovmax. For example, with fovmin 20
		// and fovmax 60, a value of 0.25 gives 20 + 0.25 * 40 = 30.
		GameData.fov = cameraFovS.sliderValue * (GameData.fovmax - GameData.fovmin) + GameData.fovmin;
	}

	public void hideGameDesc()
	{
		gameDesc.SetActiveRecursively(false);
	}

	public void updatePlayData()
	{
		// Shows gunBullets over gunsBulletsClip for the selected gun.
		gunClip.text = string.Empty + GameData.gunBullets[GameData.curSelectedGun] + "/" + GameData.gunsBulletsClip[GameData.curSelectedGun];
		medicalCount.text = string.Empty + GameData.medicalCount;
		coinsCount.text = string.Empty + GameData.coinCount;
		// lifeValue runs from 0 to 100, and multiplying by 0.01 maps it onto the slider's 0..1.
		// For example, 65 gives 0.65.
		bloodValue.sliderValue = Player.lifeValue * 0.01f;
		bloodV.text = string.Empty + Player.lifeValue + "/100";
		if (GameData.curMode == GameMode.LevelMode)
		{
			// The level widgets are toggled only when their active state has to change.
			if (!level.gameObject.active)
			{
				level.gameObject.SetActiveRecursively(true);
				levelTexture.gameObject.SetActiveRecursively(true);
			}
			level.text = string.Empty + GameData.level_DefaultMode;
		}
		else if (level.gameObject.active)
		{
			level.gameObject.SetActiveRecursively(false);
			levelTexture.gameObject.SetActiveRecursively(false);
		}
		if (GameData.curMode == GameMode.LevelMode)
		{
			needKills.text = string.Empty + GameData.gCountKilled_DefaultMode + "/" + GameData.gCountOneLevel_DefaultMode;
		}
		else
		{
			needKills.text = string.Empty + GameData.gCountKilled_CustomMode + "/" + GameData.gCount_CustomMode;
		}
	}

	/// <summary>
	/// Ignores slider moves under 0.05 to avoid resetting the camera on tiny jitter. Maps the
	/// slider onto fovmin..fovmax as Start does.
	/// </summary>
	public void DoCameraFovS()
	{
		if (Mathf.Abs(preCameraFovSV - cameraFovS.sliderValue) >= 0.05f)
		{
			GameData.fov = cameraFovS.sliderValue * (GameData.fovmax - GameData.fovmin) + GameData.fovmin;
			preCameraFovSV = cameraFovS.sliderValue;
			Camera.mainCamera.fov = GameData.fov;
		}
	}

	private void DoBack()
	{
		bBack = false;
		// Dead and living enemies are found by tag and destroyed before leaving play.
		foreach (GameObject gangsterDeath in GameObject.FindGameObjectsWithTag("GangstersDeath"))
		{
			Destroy(gangsterDeath);
		}
		foreach (GameObject gangster in GameObject.FindGameObjectsWithTag("Gangsters"))
		{
			Destroy(gangster);
		}
		GameData.saveGunBullets();
		// Changing gameState makes the next Update clear bInit, so the HUD sets itself up again on
		// the next run.
		GameData.gameState = GameState.GAMEMENU;
		switchPage(playObjs, menuObjs);
		gameDesc.SetActiveRecursively(false);
		Messenger.Broadcast("buttonClick");
	}

	private void Update()
	{
		// Outside play only bInit is reset.
		if (GameData.gameState != GameState.GAMEPLAY)
		{
			bInit = false;
		}
		else if (Player.bGameOver)
		{
			if (bBack)
			{
				DoBack();
			}
		}
		else
		{
			// While aiming, the FOV slider takes the place of the switch and back buttons.
			if (Player.bSight && !cameraFovS.gameObject.active)
			{
				cameraFovS.gameObject.SetActiveRecursively(true);
				switchTexture.gameObject.SetActiveRecursively(false);
				backTexture.gameObject.SetActiveRecursively(false);
			}
			else if (!Player.bSight && cameraFovS.gameObject.active)
			{
				cameraFovS.gameObject.SetActiveRecursively(false);
				switchTexture.gameObject.SetActiveRecursively(true);
				backTexture.gameObject.SetActiveRecursively(true);
			}
			if (!bInit)
			{
				Player.bHide = false;
				// Scheduled on every setup, even when the help panel is not shown.
				Invoke("hideGameDesc", 8f);
				// showGameDescCount is saved through saveShowGameDescCount, so the help appears on
				// the first two runs only.
				if (GameData.showGameDescCount < 2)
				{
					gameDesc.SetActiveRecursively(true);
					GameData.saveShowGameDescCount(GameData.showGameDescCount + 1);
				}
				foreach (GUITexture gunTexture in gunsTexture)
				{
					gunTexture.gameObject.SetActiveRecursively(false);
				}
				gunsTexture[GameData.curSelectedGun].gameObject.SetActiveRecursively(true);
				updatePlayData();
				bInit = true;
			}
			if (Player.bHide)
			{
				hideTexture.gameObject.SetActiveRecursively(true);
				noHideTexture.gameObject.SetActiveRecursively(false);
			}
			else
			{
				hideTexture.gameObject.SetActiveRecursively(false);
				noHideTexture.gameObject.SetActiveRecursively(true);
			}
			// Escape is tested only when the back texture was not hit; either one leaves play at
			// once.
			if (GameData.hitGuiTexture(backTexture) || Input.GetKeyDown(KeyCode.Escape))
			{
				DoBack();
			}
			else if (GameData.hitGuiTexture(hideTexture))
			{
				// Taps within 0.5 s of the last toggle are ignored, and the early return also
				// skips the flashing calls for that frame.
				if (Time.time - hideNoTime <= 0.5f)
				{
					return;
				}
				hideNoTime = Time.time;
				Player.bHide = !Player.bHide;
				Messenger.Broadcast("buttonClick");
				GameObject player = GameObject.Find("_Player");
				if (player)
				{
					// Skipped when no object named _Player is found.
					player.SendMessage("DoNoHide");
				}
			}
			else if (GameData.hitGuiTexture(noHideTexture))
			{
				if (Time.time - hideNoTime <= 0.5f)
				{
					return;
				}
				hideNoTime = Time.time;
				Player.bHide = !Player.bHide;
				Messenger.Broadcast("buttonClick");
				GameObject player = GameObject.Find("_Player");
				if (player)
				{
					player.SendMessage("DoHide");
				}
			}
			else if (GameData.hitGuiTexture(switchTexture))
			{
				if (Player.bGameOver)
				{
					return;
				}
				// Guns 6 and 7 are switched between: 6 goes to 7, 7 goes to curSelectedAwp, and
				// any other gun goes to 6.
				if (GameData.curSelectedGun == 6)
				{
					Messenger<int>.Broadcast("switchWeapon", 7);
				}
				else if (GameData.curSelectedGun == 7)
				{
					Messenger<int>.Broadcast("switchWeapon", GameData.curSelectedAwp);
				}
				else
				{
					Messenger<int>.Broadcast("switchWeapon", 6);
				}
				// Clearing bInit makes the next frame redo setup, refreshing the gun icon and
				// labels.
				bInit = false;
				Messenger.Broadcast("buttonClick");
			}
			else if (GameData.hitGuiTexture(clipTexture))
			{
				// Buys up to 5 clips at the gun's clip price and adds the number actually bought
				// to the spare clips.
				int bought = ClickBuy(5, GameData.gunsBulletsPrice[GameData.curSelectedGun]);
				if (bought != 0)
				{
					GameData.saveGunBulletsClip(GameData.curSelectedGun, GameData.gunsBulletsClip[GameData.curSelectedGun] + bought);
					updatePlayData();
				}
			}
			else if (GameData.hitGuiTexture(medicalTexture))
			{
				if (GameData.medicalCount > 0)
				{
					// Healing is refused at full life. A medkit adds 20 life, capped at 100, so 90
					// becomes 100.
					if (Player.lifeValue >= 100 || GameData.medicalCount <= 0)
					{
						return;
					}
					Messenger.Broadcast("DrinkMedkitSound");
					Player.lifeValue += 20;
					if (Player.lifeValue > 100)
					{
						Player.lifeValue = 100;
					}
					// The prefix decrement lowers medicalCount in memory before the new value is
					// saved.
					GameData.saveMedical(--GameData.medicalCount);
				}
				else
				{
					// With no medkits left, a tap buys up to 5 instead of healing.
					int bought = ClickBuy(5, GameData.medicalPrice);
					if (bought != 0)
					{
						GameData.saveMedical(GameData.medicalCount + bought);
					}
				}
				updatePlayData();
			}
			// Flashes the icons of empty counters on every frame in play.
			SSColor(ref medicalTexture, GameData.medicalCount);
			SSColor2(ref clipTexture, GameData.gunsBulletsClip[GameData.curSelectedGun]);
		}
	}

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
	/// Charges coins for count items, or for as many as the coins cover, and returns how many were
	/// bought. For example, with count 5 and price 100, 600 coins buys 5 for 500, 250 coins buys 2
	/// for 200, and 50 coins buys none and broadcasts showMsg with 0.
	/// </summary>
	public int ClickBuy(int count, int price)
	{
		int cost = count * price;
		if (GameData.coinCount >= cost)
		{
			GameData.saveCoinCount(GameData.coinCount - cost);
			Messenger<int, string>.Broadcast("showMsg", 2, string.Empty + cost);
			return count;
		}
		int affordable = GameData.coinCount / price;
		if (affordable > 0)
		{
			GameData.saveCoinCount(GameData.coinCount - affordable * price);
			Messenger<int, string>.Broadcast("showMsg", 2, string.Empty + affordable * price);
			return affordable;
		}
		Messenger<int, string>.Broadcast("showMsg", 0, string.Empty);
		return 0;
	}

	/// <summary>
	/// While count is zero or less, swaps the texture between red and gray every 0.5 s. Once count
	/// is positive it sets gray, unless timeS is still 0 because no flash has happened yet.
	/// </summary>
	public void SSColor(ref GUITexture ss, int count)
	{
		if (count <= 0)
		{
			if (Time.time - timeS > 0.5f)
			{
				timeS = Time.time;
				if (ss.color == Color.red)
				{
					ss.color = Color.gray;
				}
				else
				{
					ss.color = Color.red;
				}
			}
		}
		else if (timeS != 0f)
		{
			ss.color = Color.gray;
		}
	}

	/// <summary>
	/// Works like SSColor but uses timeS2, so the two icons keep separate flash timing.
	/// </summary>
	public void SSColor2(ref GUITexture ss, int count)
	{
		if (count <= 0)
		{
			if (Time.time - timeS2 > 0.5f)
			{
				timeS2 = Time.time;
				if (ss.color == Color.red)
				{
					ss.color = Color.gray;
				}
				else
				{
					ss.color = Color.red;
				}
			}
		}
		else if (timeS2 != 0f)
		{
			ss.color = Color.gray;
		}
	}
}
