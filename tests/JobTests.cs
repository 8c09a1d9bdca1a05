/*
 * Plays the game through the stage as a user would, with taps, clicks, key presses, slides and
 * waits in game time, then checks the static game state, saved values, HUD text and shown objects
 * that follow. Tests start at the menu booted by the base class, and StartMatch picks map 1,
 * starts and waits one second. One test instead runs the program twice as separate processes
 * sharing a home folder, to check what the second run reads back.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class JobTests : GameTest
{
	/// <summary>
	/// Records the kind of hit an ApplyDamage message reports; head stays null until one arrives,
	/// and xUnit's True and False fail on null, so each check also proves the message came.
	/// </summary>
	class Target : MonoBehaviour
	{
		public bool? head;
		void ApplyDamage(bool isHead) { head = isHead; }
	}

	[Fact]
	public void SavedDataCarriesToTheNextRun()
	{
		string home = Directory.CreateTempSubdirectory().FullName;
		// Runs the built program with commands on standard input and HOME set to the shared
		// folder; closing input marks the end of the commands, and reading all output before
		// WaitForExit keeps a full pipe from stalling the child.
		string Run(string input)
		{
			var start = new ProcessStartInfo("dotnet", typeof(Stage).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
			start.Environment["HOME"] = home;
			Process p = Process.Start(start);
			p.StandardInput.Write(input);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
		Assert.Contains("Ammo=0/4 HudMedical=5 HudCoins=0", Run("tap Map1\ntap Start\ntap Clip\n"));
		// The second run buys nothing, yet still shows the 5 medkits, 0 coins and 0/4 ammo the
		// first left.
		string second = Run("tap Map1\ntap Start\n");
		Assert.StartsWith("[menu] dialog: - | MenuMedical=5 MenuCoins=0", second);
		Assert.Contains("Ammo=0/4", second);
	}

	[Fact]
	public void MenuOpensDialogsStoreAndExit()
	{
		// Map 2 starts locked: Open only asks payment for scene1 and unlocks nothing, while map 1
		// opens the store on its weapons page.
		stage.Tap("Map2");
		Assert.True(Shown("Map2Msg"));
		stage.Click("Open");
		Assert.Equal("scene1", GameActivity.pendingPay);
		Assert.False(GameData.mapBActivate[1]);
		stage.Click("CloseBtn");
		stage.Tap("Map2");
		Assert.True(Shown("Map2Msg"));
		stage.Click("CloseBtn");
		stage.Tap("Map1");
		Assert.True(stage.storePage.active);
		Assert.Equal(StoreState.StoreWeapons, Store.storeState);
		stage.Tap("Back");
		stage.Key("Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ResultDialogSavesAmmoAndCloseGoesToMenu()
	{
		StartMatch();
		// Setting slot 0 to 7 just before the Success dialog shows that the dialog saves the live
		// count under the DESERTEAGLEG key.
		GameData.gunBullets[0] = 7;
		Messenger<MSGSHOW>.Broadcast("PopMsg", MSGSHOW.Success);
		Assert.True(Shown("SuccessMsg"));
		Assert.True(Player.bGameOver);
		Assert.Equal(7, PlayerPrefs.GetInt("DESERTEAGLEG"));
		stage.Click("CloseBtn");
		Assert.True(stage.menuPage.active);
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
	}

	[Fact]
	public void StoreSelectsOwnedRiflesStartsOnAMapAndGoesBack()
	{
		stage.Tap("Weapons");
		stage.Tap("Rifle1");
		Assert.Equal(0, GameData.curSelectedGun);
		GameData.gunBActivate[2] = true;
		// Rifle2 selects only once gun 2 is owned, and then sets both curSelectedGun and
		// curSelectedAwp.
		stage.Tap("Rifle2");
		Assert.Equal(2, GameData.curSelectedGun);
		Assert.Equal(2, GameData.curSelectedAwp);
		stage.Tap("Start");
		Assert.True(stage.storePage.active);
		stage.Tap("Back");
		Assert.True(stage.menuPage.active);
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
	}

	[Fact]
	public void StartPlacesTheArmedPlayerAndOffersTheGift()
	{
		GameData.saveCurSelectedGun(2);
		GameData.level_DefaultMode_MAP1 = 2;
		Player.lifeValue = 40;
		Vector3 post = new Vector3(3, 0, 2);
		GameObject.FindGameObjectWithTag("PlayerPos1").transform.position = post;
		stage.Tap("Map1");
		stage.Tap("Start");
		// With gun 2 saved and life at 40, the player stands on the moved PlayerPos1 holding gun 2
		// at 15 rounds and 2 clips, at full life; the gift dialog waits two seconds.
		Assert.Equal(post, PlayerObject.transform.position);
		Assert.True(Shown("SG552"));
		Assert.Equal(15, GameData.gunBullets[2]);
		Assert.Equal(2, GameData.gunsBulletsClip[2]);
		Assert.Equal(100, Player.lifeValue);
		Assert.False(Shown("LbMsg"));
		stage.Wait(2);
		Assert.True(Shown("LbMsg"));
	}

	[Fact]
	public void HudShowsStateAndBuysWhatTheCoinsPay()
	{
		StartMatch();
		// The clip buy takes 2 clips to 3 and 1200 coins to 0; the second tap, with no coins, buys
		// nothing and shows message 0. GameDesc hides after 8 seconds and stays hidden in later
		// matches.
		Assert.Contains("Ammo=15/2 HudMedical=5 HudCoins=1200 Level=1 Life=100/100 Kills=0/6", stage.Show());
		Assert.True(Shown("GameDesc"));
		stage.Tap("Clip");
		Assert.Equal(3, GameData.gunsBulletsClip[0]);
		Assert.Equal(0, GameData.coinCount);
		stage.Tap("Clip");
		Assert.Equal(3, GameData.gunsBulletsClip[0]);
		Assert.Equal(0, lastMsg);
		stage.Wait(8);
		Assert.False(Shown("GameDesc"));
		for (int match = 2; match <= 3; match++)
		{
			stage.Tap("Back");
			StartMatch();
		}
		Assert.False(Shown("GameDesc"));
	}

	[Fact]
	public void MedkitHealsUpToFullOrBuysFiveWhenNoneAreLeft()
	{
		StartMatch();
		Player.lifeValue = 90;
		stage.Tap("Medical");
		// Healing 90 to 100 uses one of 5 medkits, a tap at full life uses none, and with none
		// left 10000 coins buy 5 for 4500.
		Assert.Equal(100, Player.lifeValue);
		Assert.Equal(4, GameData.medicalCount);
		stage.Tap("Medical");
		Assert.Equal(4, GameData.medicalCount);
		GameData.saveMedical(0);
		GameData.saveCoinCount(10000);
		stage.Tap("Medical");
		Assert.Equal(5, GameData.medicalCount);
		Assert.Equal(5500, GameData.coinCount);
	}

	[Fact]
	public void HideTogglesOncePerHalfSecond()
	{
		StartMatch();
		stage.Tap("NoHide");
		// NoHide moves the player to (1, 0, -1); a second toggle within half a second is ignored.
		Assert.True(Player.bHide);
		Assert.Equal(new Vector3(1, 0, -1), PlayerObject.transform.position);
		stage.Tap("Hide");
		Assert.True(Player.bHide);
		stage.Wait(0.5f);
		stage.Tap("Hide");
		Assert.False(Player.bHide);
		Assert.Equal(new Vector3(0, 0, 0), PlayerObject.transform.position);
	}

	[Fact]
	public void SwitchGoesRifleToSixToSevenAndBack()
	{
		StartMatch();
		foreach (string gun in new[] { "P90", "Grenades", "DESERTEAGLE" })
		{
			stage.Tap("Switch");
			Assert.True(Shown(gun));
			Assert.True(Shown("HudGun" + GameData.curSelectedGun));
		}
	}

	[Fact]
	public void ShotsHitBodyHeadWallAndGrenadesFly()
	{
		StartMatch();
		var enemy = new GameObject("Enemy") { tag = "GangsterBody" };
		enemy.transform.position = new Vector3(0, 1.6f, 5);
		enemy.AddComponent<SphereCollider>();
		Target target = enemy.AddComponent<Target>();
		// A body shot costs one of 15 rounds, a tap right after fires nothing, and once the
		// destroyed enemy is gone the shot hits the wall. A grenade leaves gun 7 at 4 and its bomb
		// appears 1.4 seconds later, flying forward.
		stage.Tap("FireButton");
		Assert.False(target.head);
		Assert.Equal(14, GameData.gunBullets[0]);
		stage.Tap("FireButton");
		Assert.Equal(14, GameData.gunBullets[0]);
		enemy.tag = "GangsterHead";
		stage.Wait(0.5f);
		stage.Tap("FireButton");
		Assert.True(target.head);
		Object.Destroy(enemy);
		stage.Wait(0.5f);
		stage.Tap("FireButton");
		Assert.True(Shown("WallHit(Clone)"));
		Messenger<int>.Broadcast("switchWeapon", 7);
		stage.Wait(1);
		stage.Tap("FireButton");
		Assert.Equal(4, GameData.gunBullets[7]);
		Assert.False(Shown("Bomb(Clone)"));
		stage.Wait(1.4f);
		Assert.True(GameObject.Find("Bomb(Clone)").rigidbody.velocity.z > 0);
	}

	[Fact]
	public void ReloadFillsTheClipFromASpare()
	{
		StartMatch();
		stage.Tap("Reload");
		stage.Wait(2);
		// A reload with the magazine still full keeps both clips; an emptied magazine refills
		// after 2 seconds from one clip, and with no rounds or clips firing only shows message 3.
		Assert.Equal(2, GameData.gunsBulletsClip[0]);
		GameData.gunBullets[0] = 1;
		stage.Tap("FireButton");
		stage.Wait(0.5f);
		stage.Tap("FireButton");
		Assert.Equal(0, GameData.gunBullets[0]);
		stage.Wait(2);
		Assert.Equal(15, GameData.gunBullets[0]);
		Assert.Equal(1, GameData.gunsBulletsClip[0]);
		GameData.gunBullets[0] = 0;
		stage.Tap("Reload");
		stage.Tap("SwitchShoot");
		stage.Tap("FireButton");
		Assert.Equal(0, GameData.gunBullets[0]);
		stage.Wait(2);
		Assert.Equal(15, GameData.gunBullets[0]);
		GameData.gunBullets[0] = 0;
		GameData.gunsBulletsClip[0] = 0;
		stage.Tap("FireButton");
		stage.Wait(2);
		Assert.Equal(3, lastMsg);
		Assert.Equal(0, GameData.gunBullets[0]);
	}

	[Fact]
	public void ScopeZoomsAndAShotDropsItForAWhile()
	{
		StartMatch();
		stage.Tap("SwitchShoot");
		// A shot drops the scope for half a second; leaving it restores 60, and after Switch picks
		// the P90, SwitchShoot no longer scopes.
		Assert.True(Player.bSight);
		Assert.Equal(GameData.fov, Camera.mainCamera.fov);
		Assert.True(Shown("Sight"));
		Assert.False(Shown("Sniper"));
		stage.Slide("Zoom", 1);
		Assert.Equal(GameData.fovmax, Camera.mainCamera.fov);
		stage.Tap("FireButton");
		Assert.False(Player.bSight);
		stage.Wait(0.5f);
		Assert.True(Player.bSight);
		stage.Tap("SwitchShoot");
		Assert.Equal(60, Camera.mainCamera.fov);
		Assert.True(Shown("Sniper"));
		stage.Tap("Switch");
		stage.Wait(1);
		stage.Tap("SwitchShoot");
		Assert.False(Player.bSight);
	}

	[Fact]
	public void DamageIsScaledAndDeathFailsTheLevel()
	{
		GameData.saveDefensePower(10000);
		StartMatch();
		PlayerObject.SendMessage("ApplyDamage", 40f);
		// With 10000 defence, 40 damage costs 20 life; 200 then kills, removing the Player
		// component after a step.
		Assert.Equal(80, Player.lifeValue);
		PlayerObject.SendMessage("ApplyDamage", 200f);
		stage.Step();
		Assert.Null(PlayerObject.GetComponent<Player>());
		Assert.Equal(0, GameData.curSelectedGun);
		Assert.True(Shown("FailMsg"));
		stage.Click("CloseBtn");
		Assert.True(stage.menuPage.active);
	}

	[Fact]
	public void MedkitAppearsOnlyWhenHurtAndShootingItHeals()
	{
		StartMatch();
		stage.Wait(60);
		// No medkit spawns at full life; at 70 life one spawns at (0, 1.6, 10), in the path of the
		// next shot.
		Assert.False(Shown("Medkit(Clone)"));
		Player.lifeValue = 70;
		stage.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("Medical"));
		Assert.Equal(new Vector3(0, 1.6f, 10), GameObject.Find("Medkit(Clone)").transform.position);
		stage.Tap("FireButton");
		Assert.Equal(100, Player.lifeValue);
		Assert.False(Shown("Medkit(Clone)"));
	}

	[Fact]
	public void EachPayItemDeliversItsGoods()
	{
		GameObject main = GameObject.Find("GameSniper");
		void Pay(string item, int coins)
		{
			int before = GameData.coinCount;
			main.SendMessage("AddPointsByPay", item);
			Assert.Equal(coins, GameData.coinCount - before);
		}
		GameActivity.pendingPay = "scene1";
		Pay("scene1", 0);
		Assert.Null(GameActivity.pendingPay);
		Pay("scene2", 0);
		Assert.True(GameData.mapBActivate[1] && GameData.mapBActivate[2]);
		Pay("coins12w", 10000);
		Pay("coins18w", 18000);
		Pay("coins4w", 40000);
		Pay("coins8w", 70000);
		Pay("defence", 0);
		Assert.Equal(1000, GameData.defensePower);
		Pay("coins1wgift", 5000);
		Assert.True(GameData.gunBActivate[5] && GameData.bBuyedLb);
		Assert.Equal(5, GameData.curSelectedAwp);
		Pay("glodawp", 0);
		Assert.Equal(1, GameData.curSelectedAwp);
		Pay("biggift", 40000);
		Assert.True(GameData.gunBActivate[4] && GameData.bBigLb);
		Assert.Equal(22, GameData.gunsBulletsClip[7]);
		Pay("unknown", 10000);
		stage.Step();
		Assert.Contains("MenuCoins=" + GameData.coinCount, stage.Show());
		stage.Tap("Map3");
		Assert.True(stage.storePage.active);
	}

	[Theory]
	[InlineData(null)]
	[InlineData("com.other.game")]
	public void NothingRunsWithoutTheGamesPackage(string package)
	{
		Boot(package);
		StartMatch();
		Assert.True(stage.playPage.active);
		Assert.Null(PlayerObject.GetComponent<Player>());
		Assert.Equal(0, GameData.gunBullets[0]);
	}

	[Fact]
	public void TapsFireOnReleaseButNotUnderADialogOrAnNguiButton()
	{
		GUITexture sound = GameObject.Find("SoundOn").GetComponent<GUITexture>();
		Rect r = sound.GetScreenRect();
		var centre = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		// A touch beginning on the sound button sets its red to 255 but leaves sound on; only its
		// release toggles it. Under the KeFu dialog, taps and presses on SoundOff change nothing,
		// even after the dialog closes.
		Input.touches.Add(new Touch { phase = TouchPhase.Began, position = centre });
		stage.Step();
		Assert.Equal(255, sound.color.r);
		Assert.True(GameData.isSound);
		Input.touches[0] = new Touch { phase = TouchPhase.Ended, position = centre };
		stage.Step();
		Input.touches.Clear();
		stage.Step(3);
		Assert.False(GameData.isSound);
		stage.Tap("KeFu");
		stage.Tap("SoundOff");
		Assert.False(GameData.isSound);
		stage.Press("SoundOff");
		stage.Click("CloseBtn");
		stage.Step(2);
		Assert.False(GameData.isSound);
		stage.Tap("SoundOff");
		Assert.True(GameData.isSound);
	}
}
