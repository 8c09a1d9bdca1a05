/*
 * Holds the game's shared settings and progress as static fields, loads and saves them through the
 * PreviewLabs PlayerPrefs store, and tests GUITexture buttons against touch points. initData runs
 * from Start and walks every saved value. A missing key is written from the field's default, an
 * existing key overwrites the field, and one Flush ends the pass. Each save method writes one key,
 * updates the matching field and flushes at once, so storage and memory stay in step. The button
 * tests read touchDownPosition and touchUpPosition, which GameSniper.UpDownPos fills each frame.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;
public class GameData : MonoBehaviour {
	
	public static bool isSound = true;
	public static bool bCh = false;
	public const float EnemyShootPlayerDistance = 20f;
	public const float fireInterval = 0.5f;
	public const float xWidth = 125f;
	public const float yHeight = 143f;
	/// <summary>
	/// Current phase of the game; MakeMedical and the purchase handlers in GameSniper branch on
	/// GAMESTART.
	/// </summary>
	public static GameState gameState = GameState.GAMEMENU;
	
	/// <summary>
	/// Gun names, indexed the same as every per-gun array below and as curSelectedGun. Each name is
	/// also the base of its storage keys: the bare name for spare clips, name plus "G" for loaded
	/// rounds, and name plus "A" for the unlocked flag. All these arrays hold ten entries, and
	/// initData indexes guns by the other arrays' lengths.
	/// </summary>
	public static string[] guns = new string[]{
		"DESERTEAGLE",
		"AK47",
		"SG552",
		"M4A1",
		"MP5",
		"AUG",
		"P90",
		"Grenades",
		"MAC10" ,
		"NULL",
	};
	/// <summary>
	/// Spare clips per gun. switchWeapon spends one to refill an empty gun, and the biggift
	/// purchase adds 20 to index 7.
	/// </summary>
	public static int[] gunsBulletsClip = new int[]{
		3,                     
		3,
		3,
		3,
		3,
		3,
		3,
		2,   
		0,
		0,
	};
	/// <summary>
	/// Rounds loaded per gun, all zero until initData reads the saved values. saveGunBullets stores
	/// only the selected gun's entry.
	/// </summary>
	public static int[] gunBullets = new int[10];
	/// <summary>
	/// Rounds that one clip puts into gunBullets when switchWeapon reloads.
	/// </summary>
	public static int[] gunsBulletsPerClip = new int[]{
		15,
		15,
		15,
		15,
		15,
		15,
		12,
		5,  
		0,
		0,
	};
	public static float[] gunsAttackPower = new float[]{
		100f,
		1000f,
		100f,
		130f,
		1000f,
		50f,
		30f,
		1000f,   
		0f,
		0f,
	};
	public static int[] gunsBulletsPrice = new int[]{
		1200,
		1800,
		1320,
		1440,
		1600,
		1200,
		1200,
		2000,
		0,
		0,
	};
	public static int[] gunsPrice = new int[]{
		800,
		30000,
		15000,
		20000,
		20000,
		12000,
		0,
		0,
		0,
		0,
	};
	/// <summary>
	/// Which guns are unlocked, saved per gun under the name plus "A".
	/// </summary>
	public static bool[] gunBActivate = new bool[]{
		true,
		false,
		false,
		false,
		false,
		false,
		true,
		true,
		false,
		false,
	};
	/// <summary>
	/// Unlocked maps, saved under "map" plus the array index. saveLevelDefaultMode sets entries 1
	/// and 2 when level 20 is reached on map 1 or map 2.
	/// </summary>
	public static bool[] mapBActivate = new bool[]{
		true,
		false,
		false,
	};
	
	/// <summary>
	/// Each flag or counter here pairs with a ...Str field that holds its storage key.
	/// </summary>
	public static bool bGameActivate = false;
	public static string bGameActivateStr  = "bGameActivate";
	public static bool bBuyedLb = false;
	public static string bBuyedLbStr  = "bBuyedLb";
	public static bool bBigLb = false;
	public static string bBigLbStr  = "bBigLb";
	public static int showGameDescCount = 0;
	public static string showGameDescCountStr  = "showGameDescCount";
	
	/// <summary>
	/// Coins for a first run; replaced by the stored value once the key exists.
	/// </summary>
	public static int coinCount = 1200;
	private static string coinCountStr = "coinCount";
	private static string rewardCoinsStr = "rewardCoins";
	public static int defensePower = 0;
	public static string defensePowerStr  = "defensePower";
	/// <summary>
	/// Damage factor derived from defensePower in saveDefensePower and initData. It is recomputed
	/// each time and is not stored itself.
	/// </summary>
	public static float defensePowerxs;
	public static float terroristsIntelligent = 0.5f;
	public static string terroristsIntelligentStr  = "terroristsIntelligent";
	
	public static int curSelectedGun = 0;
	public static string curSelectedGunStr = "curSelectedGun";
	public static int curSelectedAwp = 0;
	public static string curSelectedAwpStr = "curSelectedAWP";
	
	public static float sensitivityValue = 0.18f;
	public static string sensitivityValueStr  = "sensitivityValue";
	
	public static int gangsterMinCount = 8;
	public static int gangsterMaxCount = 100;
	
	
	public static string packageName = "com.example.sniperv2";
	
	public static float leiDaWidth = 154f;
	
	public static string enterNumbers = "Please Input Number!";
	public static string noCoins = "There is not enough coins.";
	public static string buySuccess = "Buy success, Spend $ Coins.";
	public static string greaterZero = "Please input greater than 0";
	public static string buysuccessStr  = "成功购买";
	
	
	public static string levelStr = "关卡:";
	
	/// <summary>
	/// Stored under modeStr as its int value; initData casts it back to GameMode.
	/// </summary>
	public static GameMode curMode = GameMode.Level;
	public static string modeStr = "GameMode";
	
	/// <summary>
	/// initData leaves this at 1; only saveLevelDefaultMode changes it.
	/// </summary>
	public static int level_DefaultMode = 1;
	public static string level_DefaultModeStr  = "level_DefaultMode";
	
	/// <summary>
	/// Per-map progress, stored under level_DefaultModeStr followed by the map number 1 to 3.
	/// </summary>
	public static int level_DefaultMode_MAP1 = 1;
	public static int level_DefaultMode_MAP2 = 1;
	public static int level_DefaultMode_MAP3 = 1;
	public static int gCountOneWave_DefaultMode = 4;
	public static int gCountOneLevel_DefaultMode = 6;
	public static int gCountKilled_DefaultMode = 0;
	
	public static int gCount_CustomMode = 10;
	public static string gCountCustomModeStr  = "GCountCustomMode";
	public static int gCountOneWave_CustomMode = 5;
	public static int gCountKilled_CustomMode = 0;
	
	
	public static bool bLookDownMap = true;
	/// <summary>
	/// Selected map number, -1 until a map is chosen. It builds the "PlayerPos" and "MedicalPos"
	/// tags and the level key.
	/// </summary>
	public static int curMap = -1;
	
	public static float fov = 30f;
	public static float fovmin = 5f;
	public static float fovmax = 50f;
	
	public static string medical = "medical";
	public static int medicalPrice = 900;
	public static int medicalCount = 5;
	
	public static bool bRemoveAds = false;
	public static string bRemoveAdsStr  = "bRemoveAds";
	
	public static int rateCount = 0;
	public static string rateCountStr = "rateCount";


	/// <summary>
	/// Latest press and release points. A zero vector means none. A successful hit test clears
	/// touchUpPosition, so one release fires one button.
	/// </summary>
	public static Vector2 touchDownPosition;
	public static Vector2 touchUpPosition;
	/// <summary>
	/// Shared by all buttons: whether one is shown pressed, its colour before the highlight, and
	/// which texture it is. Only the call for that same texture may restore the colour.
	/// </summary>
	private static bool bPressed = false;
	private static Color preC;
	private static GUITexture pressedGuiTexture;
	/// <summary>
	/// Edge-inclusive test: for rect (10,10,100,50) the point (110,60) is inside and (110.1,60) is
	/// not.
	/// </summary>
	public static bool inRect(Vector2 pos, Rect rect){
		if(pos.x >= rect.x && pos.x <= rect.x + rect.width && pos.y >= rect.y && pos.y <= rect.y + rect.height){
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Same press-and-release logic as hitGuiTexture, but it tests the background texture and tints
	/// both textures. The foreground's object must be active. Returns true only on the frame a
	/// release lands on the background.
	/// </summary>
	public static bool hitGuiTextureBg(GUITexture guiTexturebg , GUITexture guiTexture){
		// While a message is shown or a BtnClick button took the press, the pending release is
		// dropped and the flag cleared, so the click reaches no GUITexture.
		if(Msg.bShowMsg || BtnClick.bBtnPressed){
			touchUpPosition.x = touchUpPosition.y = 0;
			BtnClick.bBtnPressed = false;
			return false;
		}
		if(guiTexturebg.HitTest(touchDownPosition)  && guiTexture.gameObject.active){
			// The original colour is saved only on the first frame of a press, so later frames
			// don't record the highlight as the original.
			if(!bPressed){
				preC = guiTexturebg.color;
				pressedGuiTexture = guiTexturebg;
			}
			Color c = guiTexturebg.color;
			c.r = c.g = c.b = 255;
			guiTexturebg.color = c;
			guiTexture.color = c;
			bPressed = true;
		} else if(bPressed && pressedGuiTexture == guiTexturebg){
			guiTexturebg.color = preC;
			guiTexture.color = preC;
			bPressed = false;
		}
		if(guiTexturebg.HitTest(touchUpPosition)  && guiTexture.gameObject.active){
			// The release is consumed here so other buttons tested in the same frame don't also
			// fire.
			touchUpPosition.x = touchUpPosition.y = 0;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Single-texture form: the texture itself is both tested and tinted.
	/// </summary>
	public static bool hitGuiTexture(GUITexture guiTexture){
		if(Msg.bShowMsg || BtnClick.bBtnPressed){
			touchUpPosition.x = touchUpPosition.y = 0;
			BtnClick.bBtnPressed = false;
			return false;
		}
		if(guiTexture.HitTest(touchDownPosition) && guiTexture.gameObject.active){
			if(!bPressed){
				preC = guiTexture.color;
				pressedGuiTexture = guiTexture;
			}
			Color c = guiTexture.color;
			c.r = c.g = c.b = 255;
			guiTexture.color = c;
			bPressed = true;
		} else if(bPressed && pressedGuiTexture == guiTexture){
			guiTexture.color = preC;
			bPressed = false;
		}
		if(guiTexture.HitTest(touchUpPosition) && guiTexture.gameObject.active){
			touchUpPosition.x = touchUpPosition.y = 0;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Until this runs, the static fields hold their declared defaults.
	/// </summary>
	void Start(){
		initData();
	}
	public static void saveBBuyedLb(bool bblb){
		PlayerPrefs.SetBool(bBuyedLbStr, bblb);
		bBuyedLb  = bblb;
		FlushAllData();
	}
	public static void saveBBigLb(bool bbiglb){
		PlayerPrefs.SetBool(bBigLbStr, bbiglb);
		bBigLb  = bbiglb;
		FlushAllData();
	}
	public static void saveBGameActivate(bool bga){
		PlayerPrefs.SetBool(bGameActivateStr, bga);
		bGameActivate  = bga;
		FlushAllData();
	}
	public static void saveShowGameDescCount(int sgdc){
		PlayerPrefs.SetInt(showGameDescCountStr, sgdc);
		showGameDescCount  = sgdc;
		FlushAllData();
	}
	
	
	
	
	public static void saveCoinCount(int cc){
		PlayerPrefs.SetInt(coinCountStr, cc);
		coinCount = cc;
		FlushAllData();
	}
	
	public static void saveGunBulletsClip(int gunIndex , int gb){
		PlayerPrefs.SetInt(guns[gunIndex], gb);
		gunsBulletsClip[gunIndex] = gb;
		FlushAllData();
	}
	/// <summary>
	/// Writes only the selected gun's loaded rounds; no other gun's count is saved here.
	/// </summary>
	public static void saveGunBullets(){
		PlayerPrefs.SetInt(guns[curSelectedGun] + "G", gunBullets[curSelectedGun]);
		FlushAllData();
	}
	
	public static void saveMedical(int mm){
		PlayerPrefs.SetInt(medical, mm);
		medicalCount = mm;
		FlushAllData();
	}
	
	public static void saveDefensePower(int dp){
		PlayerPrefs.SetInt(defensePowerStr, dp);
		defensePower = dp;
		// Each defense point shrinks the factor. 1000 gives 1/1.1 ≈ 0.91, 10000 gives 0.5, and
		// from about 23334 on the 0.3 floor applies.
		defensePowerxs = 1f / (defensePower * 0.0001f + 1f);
		if(defensePowerxs <= 0.3f){
			defensePowerxs = 0.3f;
		}
		FlushAllData();
		
		
		
	}
	
	public static void saveTerroristsIntelligent(float ti){
		PlayerPrefs.SetFloat(terroristsIntelligentStr, ti);
		terroristsIntelligent = ti;
		FlushAllData();
	}
	
	public static void saveCurSelectedGun(int sg){
		PlayerPrefs.SetInt(curSelectedGunStr, sg);
		curSelectedGun = sg;
		FlushAllData();
	}
	public static void saveCurSelectedAwp(int sa){
		PlayerPrefs.SetInt(curSelectedAwpStr, sa);
		curSelectedAwp = sa;
		FlushAllData();
	}
	
	public static void saveSensitivityValue(float sv){
		PlayerPrefs.SetFloat(sensitivityValueStr, sv);
		sensitivityValue = sv;
		FlushAllData();
	}
	
	
	
	
	/// <summary>
	/// Index 5 also sets bBuyedLb and broadcasts showLbDesc. Every other index sets bBigLb and
	/// broadcasts showBigLbDesc. Both branches run before the gun's own flag is written.
	/// </summary>
	public static void saveGunBActivate(int index , bool gb){
		
		if(index == 5){
			saveBBuyedLb(true);
			Messenger<bool>.Broadcast("showLbDesc", false);
		} else {
			saveBBigLb(true);
			Messenger<bool>.Broadcast("showBigLbDesc", false);
		}
		
		PlayerPrefs.SetBool(guns[index]+ "A", gb);
		gunBActivate[index] = gb;
		FlushAllData();
	}
	
	public static void saveMapBActivate(int index , bool mb){
		PlayerPrefs.SetBool("map" + index, mb);
		mapBActivate[index] = mb;
		FlushAllData();
	}
	
	/// <summary>
	/// Every save method ends here, so each change reaches storage at once.
	/// </summary>
	public static void FlushAllData(){
		PlayerPrefs.Flush();
	}
	
	public void initData(){
		
		if(!PlayerPrefs.HasKey(showGameDescCountStr)){
			PlayerPrefs.SetInt(showGameDescCountStr, showGameDescCount);
		} else {
			showGameDescCount = PlayerPrefs.GetInt(showGameDescCountStr);
		}
		
		
		
		if(!PlayerPrefs.HasKey(bBuyedLbStr)){
			PlayerPrefs.SetBool(bBuyedLbStr, bBuyedLb);
		} else {
			bBuyedLb = PlayerPrefs.GetBool(bBuyedLbStr);
		}
		
		if(!PlayerPrefs.HasKey(bBigLbStr)){
			PlayerPrefs.SetBool(bBigLbStr, bBigLb);
		} else {
			bBigLb = PlayerPrefs.GetBool(bBigLbStr);
		}
		
		if(!PlayerPrefs.HasKey(bGameActivateStr)){
			PlayerPrefs.SetBool(bGameActivateStr, bGameActivate);
		} else {
			bGameActivate = PlayerPrefs.GetBool(bGameActivateStr);
		}
		
		// Forced on after loading, whatever was stored; the stored value is left as it was.
		bGameActivate = true;
		// The loop bound comes from gunsBulletsClip but also indexes guns, so both arrays must
		// keep the same length.
		for(int i=0;i<gunsBulletsClip.Length;i++){
			if(!PlayerPrefs.HasKey(guns[i])){
				PlayerPrefs.SetInt(guns[i], gunsBulletsClip[i]);
			} else {
				gunsBulletsClip[i] = PlayerPrefs.GetInt(guns[i]);
			}
		}
		
		for(int i=0;i<gunBullets.Length;i++){
			if(!PlayerPrefs.HasKey(guns[i]+ "G")){
				PlayerPrefs.SetInt(guns[i]+ "G", gunBullets[i]);
			} else {
				gunBullets[i] = PlayerPrefs.GetInt(guns[i]+ "G");
			}
		}
		
		for(int i=0;i<gunBActivate.Length;i++){
			if(!PlayerPrefs.HasKey(guns[i]+ "A")){
				PlayerPrefs.SetBool(guns[i]+ "A", gunBActivate[i]);
			} else {
				gunBActivate[i] = PlayerPrefs.GetBool(guns[i]+ "A");
			}
		}
		
		for(int i=0;i<mapBActivate.Length;i++){
			if(!PlayerPrefs.HasKey("map" + i)){
				PlayerPrefs.SetBool("map" + i, mapBActivate[i]);
			} else {
				mapBActivate[i] = PlayerPrefs.GetBool("map" + i);
			}
		}
		
		
		if(!PlayerPrefs.HasKey(coinCountStr)){
			PlayerPrefs.SetInt(coinCountStr, coinCount);
		} else {
			coinCount = PlayerPrefs.GetInt(coinCountStr);
		}
		
		if(!PlayerPrefs.HasKey(defensePowerStr)){
			PlayerPrefs.SetInt(defensePowerStr, defensePower);
		} else {
			defensePower = PlayerPrefs.GetInt(defensePowerStr);
		}
		
		// Recomputed here because defensePowerxs is not stored. It uses the same formula and floor
		// as saveDefensePower.
		defensePowerxs = 1f / (defensePower * 0.0001f + 1f);
		if(defensePowerxs <= 0.3f){
			defensePowerxs = 0.3f;
		}
		
		
		if(!PlayerPrefs.HasKey(terroristsIntelligentStr)){
			PlayerPrefs.SetFloat(terroristsIntelligentStr, terroristsIntelligent);
		} else {
			terroristsIntelligent = PlayerPrefs.GetFloat(terroristsIntelligentStr);
		}

		
		if(!PlayerPrefs.HasKey(curSelectedGunStr)){
			PlayerPrefs.SetInt(curSelectedGunStr, curSelectedGun);
		} else {
			curSelectedGun = PlayerPrefs.GetInt(curSelectedGunStr);
		}
		if(!PlayerPrefs.HasKey(curSelectedAwpStr)){
			PlayerPrefs.SetInt(curSelectedAwpStr, curSelectedAwp);
		} else {
			curSelectedAwp = PlayerPrefs.GetInt(curSelectedAwpStr);
		}
		
		if(!PlayerPrefs.HasKey(sensitivityValueStr)){
			PlayerPrefs.SetFloat(sensitivityValueStr, sensitivityValue);
		} else {
			sensitivityValue = PlayerPrefs.GetFloat(sensitivityValueStr);
		}
		
		
		if(!PlayerPrefs.HasKey(medical)){
			PlayerPrefs.SetInt(medical, medicalCount);
		} else {
			medicalCount = PlayerPrefs.GetInt(medical);
		}
		
		
		if(!PlayerPrefs.HasKey(modeStr)){
			PlayerPrefs.SetInt(modeStr, (int)curMode);
		} else {
			curMode = (GameMode)PlayerPrefs.GetInt(modeStr); 
		}
		
		if(!PlayerPrefs.HasKey(gCountCustomModeStr)){
			PlayerPrefs.SetInt(gCountCustomModeStr, gCount_CustomMode);
		} else {
			gCount_CustomMode = PlayerPrefs.GetInt(gCountCustomModeStr);
		}
		
		if(!PlayerPrefs.HasKey(bRemoveAdsStr)){
			PlayerPrefs.SetBool(bRemoveAdsStr, bRemoveAds);
		} else {
			bRemoveAds = PlayerPrefs.GetBool(bRemoveAdsStr);
		}
		
		if(!PlayerPrefs.HasKey(rateCountStr)){
			PlayerPrefs.SetInt(rateCountStr, rateCount);
		} else {
			rateCount = PlayerPrefs.GetInt(rateCountStr);
		}
		
		
		
		// Map levels use keys with the map number 1 to 3 appended. A missing key is written as
		// level 1, and the field keeps its default of 1.
		if(!PlayerPrefs.HasKey(level_DefaultModeStr + 1)){
			PlayerPrefs.SetInt(level_DefaultModeStr + 1, 1);
		} else {
			level_DefaultMode_MAP1 = PlayerPrefs.GetInt(level_DefaultModeStr + 1);
		}
		
		if(!PlayerPrefs.HasKey(level_DefaultModeStr + 2)){
			PlayerPrefs.SetInt(level_DefaultModeStr + 2, 1);
		} else {
			level_DefaultMode_MAP2 = PlayerPrefs.GetInt(level_DefaultModeStr + 2);
		}
		
		if(!PlayerPrefs.HasKey(level_DefaultModeStr + 3)){
			PlayerPrefs.SetInt(level_DefaultModeStr + 3, 1);
		} else {
			level_DefaultMode_MAP3 = PlayerPrefs.GetInt(level_DefaultModeStr + 3);
		}
		
		
		// One flush covers every default written above on a first run.
		FlushAllData();
	}
	
	
	
	// Return currentTimeMillis
	public static long currentTimeMillis() {
		// Milliseconds since the Unix epoch in UTC, truncated to a whole number.
		System.DateTime epoch = new System.DateTime(1970,1,1,0,0,0,0);
		return (long)(System.DateTime.UtcNow - epoch).TotalMilliseconds;
	}

	
	/// <summary>
	/// Stores the level under the key for curMap, so curMap must already hold a map number. The
	/// switch also copies the level into that map's field.
	/// </summary>
	public static void saveLevelDefaultMode(int level){
		PlayerPrefs.SetInt(level_DefaultModeStr + curMap, level);
		level_DefaultMode = level;
		switch(curMap){
		case 1:
			level_DefaultMode_MAP1 = level;
			// Reaching level 20 on map 1 sets mapBActivate[1], and on map 2 sets mapBActivate[2].
			// Map 3 unlocks nothing.
			if(level_DefaultMode_MAP1 >= 20 && !GameData.mapBActivate[1]){
				saveMapBActivate(1 , true);
			}
			break;
		case 2:
			level_DefaultMode_MAP2 = level;
			if(level_DefaultMode_MAP2 >= 20 && !GameData.mapBActivate[2]){
				saveMapBActivate(2 , true);
			}
			break;
		case 3:
			level_DefaultMode_MAP3 = level;
			break;
		}
		FlushAllData();
	}
	
	public static void saveGameMode(GameMode mode){
		PlayerPrefs.SetInt(modeStr, (int)mode);
		curMode = mode;
		FlushAllData();
	}
	
	
	
	
	public static void saveGCount(int gc){
		PlayerPrefs.SetInt(gCountCustomModeStr, gc);
		gCount_CustomMode = gc;
		FlushAllData();
	}
	
	public static void saveBRemoveAds(bool ra){
		PlayerPrefs.SetBool(bRemoveAdsStr, ra);
		bRemoveAds = ra;
		FlushAllData();
	}
	
	public static void saveRateCount(int rc){
		PlayerPrefs.SetInt(rateCountStr, rc);
		rateCount = rc;
		FlushAllData();
	}
	
	
}
