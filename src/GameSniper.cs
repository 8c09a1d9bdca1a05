/*
 * Runs the play scene. It keeps the weapon object and its controller found, and turns touches and
 * mouse clicks into the press and release points that GameData's button tests read. It spawns
 * medical kits during play and answers Messenger events to start a game, fail a level and switch
 * weapons. Starting a game clears enemies and kits, places the player at a random spawn point for
 * the current map, rebuilds the weapon there and broadcasts makeGangsters. AddPointsByAds and
 * AddPointsByPay take purchase results, apply rewards through GameData's save methods and
 * broadcast refresh events.
 */
using UnityEngine;

public class GameSniper : MonoBehaviour
{
    public static CrossFireState crossFireState = CrossFireState.A;

    /// <summary>
    /// Current weapon object, named _Player; switchWeapon replaces it.
    /// </summary>
    public static Transform player;
    public static Transform playerController;
    /// <summary>
    /// Controller rotation saved in switchWeapon and restored when Update has to look the
    /// controller up again.
    /// </summary>
    public Quaternion playerControllerRotation;
    public Transform medical;
    public Transform lineEf;
    /// <summary>
    /// Time the medical timer last started; 0 means it has not started.
    /// </summary>
    private float makeMedicalTime;
    private bool bMakeMedical = false;

    public static GameSniper gameSniper;
    // weapons
    public GameObject[] weapons;

    void Start()
    {
        gameSniper = this;
        // If this check fails, no listeners are added, so switchWeapon, startGame and FailLevel
        // events never reach this object. gameSniper is still set.
        if (!U3dCallAndroid.isValidPackage())
        {
            return;
        }
        player = GameObject.Find("_Player").transform;

        Messenger<int>.AddListener("switchWeapon", new Callback<int>(switchWeapon));
        Messenger.AddListener("startGame", new Callback(startGame));
        Messenger.AddListener("FailLevel", new Callback(FailLevel));
        // Keeps this object at the main camera's position.
        transform.position = Camera.mainCamera.transform.position;
    }
    void Update()
    {
        // Looks the controller up again when the reference is missing, and puts the saved rotation
        // back on it.
        if (!playerController)
        {
            playerController = GameObject.Find("PlayerController").transform;
            playerController.rotation = playerControllerRotation;
        }
        // Same for the weapon object after it has been destroyed.
        if (!player)
        {
            player = GameObject.Find("_Player").transform;
            transform.position = Camera.mainCamera.transform.position;
        }
        UpDownPos();
        MakeMedical();
    }

    private void GoBack()
    {
    }

    private void MakeMedical()
    {
        if (GameData.gameState == GameState.GAMESTART)
        {
            // The first call during play starts the timer.
            if (makeMedicalTime == 0)
            {
                makeMedicalTime = Time.time;
            }
            // Every 10 seconds, Random.Range(0,10) picks a value from 0 to 9. Values 6 to 9 arm a
            // spawn, a 4-in-10 chance.
            if (Time.time - makeMedicalTime > 10f)
            {
                if (Random.Range(0, 10) > 5)
                {
                    bMakeMedical = true;
                }
                makeMedicalTime = Time.time;
            }
            // An armed spawn waits until life is at most 70 and not zero. A kit is placed at the
            // current map's MedicalPos point only if no Medical-tagged kit exists, and the spawn
            // is disarmed either way.
            if(bMakeMedical && Player.lifeValue <= 70 && Player.lifeValue != 0){
				GameObject GoM = GameObject.FindGameObjectWithTag("Medical");
				if(GoM == null) {				
					Transform medpos = GameObject.FindGameObjectWithTag("MedicalPos" + GameData.curMap).transform;
                    Instantiate(medical, medpos.position, medpos.rotation);
				}
                bMakeMedical = false;
            }
        }
    }


    private void UpDownPos()
    {
        // A touch that begins sets the press point. One that ends clears it and sets the release
        // point, which ends any highlight and lets the hit tests fire.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                GameData.touchDownPosition = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                GameData.touchDownPosition.x = GameData.touchDownPosition.y = 0;
                GameData.touchUpPosition = touch.position;
            }
        }

        // The left mouse button does the same, so mouse clicks drive the same buttons.
        if (Input.GetMouseButtonDown(0))
        {
            GameData.touchDownPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            GameData.touchDownPosition.x = GameData.touchDownPosition.y = 0;
            GameData.touchUpPosition = Input.mousePosition;
        }
    }
    /// <summary>
    /// Replaces the weapon object with a new instance of weapons[index] at the old one's position
    /// and rotation. For GUNS.NULL the prefab is still placed, but curSelectedGun is left unchanged
    /// and initPlay is skipped.
    /// </summary>
    public void switchWeapon(int index)
    {
        GUNS gun = (GUNS)index;
        if (gun != GUNS.NULL)
        {
            GameData.curSelectedGun = index;
        }
        // Found before the new instance exists, since both would then be named _Player.
        GameObject oldPlayer = GameObject.Find("_Player");

        playerController = GameObject.Find("PlayerController").transform;
        Vector3 angles = playerController.eulerAngles;

        // Clears the accumulated finger rotation; the controller's angles are read before this and
        // written back after.
        FingerEvent.xRotateValue = 0;
        FingerEvent.yRotateValue = 0;

        playerController.eulerAngles = angles;

        GameObject go = Instantiate(weapons[index], player.position, player.rotation) as GameObject;
        go.name = "_Player";
        player = go.transform;

        // Saved so Update can restore the rotation if the controller must be looked up again.
        playerControllerRotation = playerController.rotation;

        Destroy(oldPlayer.gameObject);

        if (gun != GUNS.NULL)
        {
            go.BroadcastMessage("initPlay");
        }
		
		// Reloads from a spare clip when the selected gun is empty. For index 1 with 0 rounds and
		// 3 clips, it ends with 15 rounds and 2 saved clips. For GUNS.NULL it checks the
		// previously selected gun.
		if(GameData.gunBullets[GameData.curSelectedGun] == 0 && GameData.gunsBulletsClip[GameData.curSelectedGun] > 0){
			GameData.gunBullets[GameData.curSelectedGun] = GameData.gunsBulletsPerClip[GameData.curSelectedGun];
            GameData.saveGunBulletsClip(GameData.curSelectedGun, GameData.gunsBulletsClip[GameData.curSelectedGun] - 1);
		} 
		
        transform.position = Camera.mainCamera.transform.position;
    }

    /// <summary>
    /// Moves the weapon to a random object tagged PlayerPos plus the map number and aligns the
    /// controller to it. At least one such object must exist, or the array index fails.
    /// </summary>
    public void setPlayerPosition()
    {
        GameObject[] playersSettings = GameObject.FindGameObjectsWithTag("PlayerPos" + GameData.curMap);
        GameObject playerSetting = playersSettings[Random.Range(0, playersSettings.Length)];
        player.position = playerSetting.transform.position;
        player.rotation = playerSetting.transform.rotation;
        playerController.rotation = player.rotation;
    }

    /// <summary>
    /// Destroys all live and dead enemies and any medical kits, so a new round starts empty.
    /// </summary>
    private void ClearGangsters()
    {
        GameObject[] gangstersDeath = GameObject.FindGameObjectsWithTag("GangstersDeath");
        foreach (GameObject gD in gangstersDeath)
        {
            Destroy(gD.gameObject);
        }
        GameObject[] gangsters = GameObject.FindGameObjectsWithTag("Gangsters");
        foreach (GameObject g in gangsters)
        {
            Destroy(g.gameObject);
        }
		
		GameObject[] medicals = GameObject.FindGameObjectsWithTag("Medical");
        foreach (GameObject g in medicals)
        {
            Destroy(g.gameObject);
        }
    }

    private void startGame()
    {
        // LbDesc runs two seconds after the start.
        Invoke("LbDesc", 2f);
		
        ClearGangsters();
        // Placement comes before switchWeapon, because the new weapon is instantiated at
        // player.position.
        setPlayerPosition();
        switchWeapon(GameData.curSelectedGun);
        Player.lifeValue = 100;
        Player.bGameOver = false;
        Messenger.Broadcast("makeGangsters");
    }
    public void LbDesc()
    {
        // Offers the purchase message from level 2 on, until bBuyedLb is set.
        if (GameData.level_DefaultMode >= 2 && !GameData.bBuyedLb)
        {
            Messenger<MSGSHOW>.Broadcast("PopMsg", MSGSHOW.LBMsg);
        }
    }
    public void FailLevel()
    {
        // Swaps to the NULL weapon through the same event the UI uses, then shows the failure
        // message for the current mode.
        Messenger<int>.Broadcast("switchWeapon", (int)GUNS.NULL);
        if (GameData.curMode == GameMode.Level)
        {
            Messenger<MSGSHOW>.Broadcast("PopMsg", MSGSHOW.LevelModeGameOverFail);
        }
        else
        {
            Messenger<MSGSHOW>.Broadcast("PopMsg", MSGSHOW.CustomModeGameOverFail);
        }
    }
    /// <summary>
    /// The coins argument is not used; only a store refresh is broadcast.
    /// </summary>
    public void AddPointsByAds(string coins)
    {
        Messenger.Broadcast("updateStoreData");
    }

    public void AddPointsByPay(string payitem)
    {
        // Each item is matched by name, since adding an empty string turns the PAYITEM value into
        // its name.
        if ((PAYITEM.scene1 + "").Equals(payitem))
        {
            GameData.saveMapBActivate(1, true);
            Messenger<string>.Broadcast("ResponseMsgBtn", "CloseBtn");
            Messenger.Broadcast("updateMenuData");
        }
        else if ((PAYITEM.scene2 + "").Equals(payitem))
        {
            GameData.saveMapBActivate(2, true);
            Messenger<string>.Broadcast("ResponseMsgBtn", "CloseBtn");
            Messenger.Broadcast("updateMenuData");
        }
        else if ((PAYITEM.coins12w + "").Equals(payitem))
        {
            GameData.saveCoinCount(GameData.coinCount + 10000);
            Messenger.Broadcast("updateStoreData");
            Messenger.Broadcast("updatePlayData");
            Messenger<int, string>.Broadcast("showMsg", -1, GameData.buysuccessStr);
        }
        else if ((PAYITEM.coins18w + "").Equals(payitem))
        {
            GameData.saveCoinCount(GameData.coinCount + 18000);
            Messenger.Broadcast("updateStoreData");
            Messenger.Broadcast("updatePlayData");
            Messenger<int, string>.Broadcast("showMsg", -1, GameData.buysuccessStr);
        }
        else if ((PAYITEM.coins4w + "").Equals(payitem))
        {
            GameData.saveCoinCount(GameData.coinCount + 40000);
            Messenger.Broadcast("updateStoreData");
            Messenger.Broadcast("updatePlayData");
            Messenger<int, string>.Broadcast("showMsg", -1, GameData.buysuccessStr);
        }
        else if ((PAYITEM.coins8w + "").Equals(payitem))
        {
            GameData.saveCoinCount(GameData.coinCount + 70000);
            Messenger.Broadcast("updateStoreData");
            Messenger.Broadcast("updatePlayData");
            Messenger<int, string>.Broadcast("showMsg", -1, GameData.buysuccessStr);
        }
        else if ((PAYITEM.glodawp + "").Equals(payitem))
        {
            // Index 1 also sets bBigLb inside saveGunBActivate.
            GameData.saveGunBActivate(1, true);
            Messenger.Broadcast("showWeaponsPage");
            Store.storeScript.selectGun(1);
            Messenger<string>.Broadcast("ResponseMsgBtn", "CloseBtn");
        }
        else if ((PAYITEM.defence + "").Equals(payitem))
        {
            GameData.saveDefensePower(GameData.defensePower + 1000);
            Messenger.Broadcast("updateStoreData");
        }
        else if ((PAYITEM.coins1wgift + "").Equals(payitem))
        {
            GameData.saveCoinCount(GameData.coinCount + 5000);
            // With index 5, saveGunBActivate itself sets bBuyedLb and broadcasts showLbDesc.
            GameData.saveGunBActivate(5, true);
            GameData.saveBBuyedLb(true);
            Messenger<int, string>.Broadcast("showMsg", 5, string.Empty);
            Messenger<bool>.Broadcast("showLbDesc", false);
            Messenger.Broadcast("updateStoreData");
            Messenger.Broadcast("updatePlayData");
            Messenger<string>.Broadcast("ResponseMsgBtn", "CloseBtn");
            // During play the new gun is equipped at once; otherwise the store selects it.
            if (GameData.gameState == GameState.GAMESTART)
            {
                Messenger<int>.Broadcast("switchWeapon", 5);
            }
            else
            {
                Store.storeScript.selectGun(5);
            }
        }
        else if ((PAYITEM.biggift + "").Equals(payitem))
        {
            GameData.saveGunBActivate(1, true);
            GameData.saveGunBActivate(2, true);
            GameData.saveGunBActivate(3, true);
            GameData.saveGunBActivate(4, true);
            // Index 7 gets 20 more spare clips.
            GameData.saveGunBulletsClip(7, GameData.gunsBulletsClip[7] + 20);
            GameData.saveCoinCount(GameData.coinCount + 40000);

            GameData.saveBBigLb(true);

            Messenger<int, string>.Broadcast("showMsg", -1, GameData.buysuccessStr);
            Messenger<bool>.Broadcast("showBigLbDesc", false);
            Messenger.Broadcast("updateStoreData");
            Messenger.Broadcast("updatePlayData");
            Messenger<string>.Broadcast("ResponseMsgBtn", "CloseBtn");
            if (GameData.gameState == GameState.GAMESTART)
            {
                Messenger<int>.Broadcast("switchWeapon", 1);
            }
            else
            {
                Store.storeScript.selectGun(1);
            }
        }
        else
        {
            // Any unmatched item adds 10000 coins.
            GameData.saveCoinCount(GameData.coinCount + 10000);
            Messenger.Broadcast("updateStoreData");
        }
        // Runs after every branch, including the fallback.
        U3dCallAndroid.resetCoinsTmp();
    }

    public void ExitGame(string str)
    {
        // The string argument is ignored.
        Application.Quit();
    }

}
