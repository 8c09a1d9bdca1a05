/*
 * Checks single game rules from the booted menu: defence scaling, map unlocking, gift flags and
 * badges, payment requests, store pages, gun 5's scope, red stock blinking and the platform check
 * on keyboard walking.
 */
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void DefenceFactorShrinksDamageDownToAFloor()
	{
		GameData.saveDefensePower(1000);
		// 1000 defence gives a factor of 1/1.1, checked to five places; 100000 is held at the 0.3
		// floor.
		Assert.Equal(1f / 1.1f, GameData.defensePowerxs, 5);
		GameData.saveDefensePower(100000);
		Assert.Equal(0.3f, GameData.defensePowerxs);
	}

	[Fact]
	public void LevelTwentyOfAMapOpensTheNextMap()
	{
		GameData.curMap = 1;
		// Level 20 on the current map unlocks only the next map's flag, 19 is not enough, and
		// saving on map 2 leaves map 1's level at 20.
		GameData.saveLevelDefaultMode(19);
		Assert.False(GameData.mapBActivate[1]);
		GameData.saveLevelDefaultMode(20);
		Assert.True(GameData.mapBActivate[1]);
		Assert.False(GameData.mapBActivate[2]);
		GameData.curMap = 2;
		GameData.saveLevelDefaultMode(20);
		Assert.True(GameData.mapBActivate[2]);
		Assert.Equal(20, GameData.level_DefaultMode_MAP1);
	}

	[Fact]
	public void GunFiveMarksTheGiftBoughtAndOtherGunsTheBigGift()
	{
		stage.Step();
		// Owning gun 5 sets only bBuyedLb and swaps the LbBtn badge for BigLbBtn; gun 3 then sets
		// bBigLb.
		GameData.saveGunBActivate(5, true);
		Assert.True(GameData.bBuyedLb);
		Assert.False(GameData.bBigLb);
		Assert.False(Shown("LbBtn"));
		Assert.True(Shown("BigLbBtn"));
		GameData.saveGunBActivate(3, true);
		Assert.True(GameData.bBigLb);
		Assert.True(GameData.gunBActivate[3]);
	}

	[Fact]
	public void GiftBadgesAndDialogButtonsAskPaymentForTheirItem()
	{
		stage.Click("LbBtn");
		stage.Click("Buy");
		Assert.Equal("coins1wgift", GameActivity.pendingPay);
		stage.Click("CloseBtn");
		stage.Click("BigLbBtn");
		stage.Click("BuyBigGift");
		Assert.Equal("biggift", GameActivity.pendingPay);
		foreach (var (dialog, button, item) in new[] { (MSGSHOW.Map3Msg, "Open", "scene2"), (MSGSHOW.CoinsGift, "BuyCoins", "coins4w"), (MSGSHOW.GAmax, "BuyGAwp", "glodawp") })
		{
			Messenger<MSGSHOW>.Broadcast("PopMsg", dialog);
			stage.Click(button);
			Assert.Equal(item, GameActivity.pendingPay);
		}
		Assert.False(GameData.gunBActivate[1]);
	}

	[Fact]
	public void MenuButtonsOpenTheStoreAtTheirPage()
	{
		Assert.True(Shown("ModeLevel") && !Shown("ModeCustom") && Shown("Gun0") && !Shown("Gun1") && Shown("LbBtn"));
		foreach (var (button, page) in new[] { ("Setting", StoreState.StoreSetting), ("AddMedical", StoreState.StoreMedical), ("AddCoins", StoreState.StoreCoins), ("Mode", StoreState.StoreSetting) })
		{
			stage.Tap(button);
			Assert.Equal(page, Store.storeState);
			Assert.True(stage.storePage.active);
			stage.Tap("Back");
		}
		stage.Tap("Feedback");
		Assert.Contains("feedback", GameActivity.asked);
	}

	[Fact]
	public void GunFiveKeepsItsScopeWhenFiring()
	{
		GameData.saveCurSelectedGun(5);
		StartMatch();
		stage.Tap("SwitchShoot");
		stage.Tap("FireButton");
		Assert.Equal(14, GameData.gunBullets[5]);
		Assert.True(Player.bSight);
	}

	[Fact]
	public void OutOfStockIconsBlinkRed()
	{
		StartMatch();
		GameData.saveMedical(0);
		stage.Step();
		GUITexture medical = GameObject.Find("Medical").GetComponent<GUITexture>();
		// With no medkits the Medical icon is red, and 0.55 seconds later gray.
		Assert.Equal(Color.red, medical.color);
		stage.Wait(0.55f);
		Assert.Equal(Color.gray, medical.color);
	}

	[Fact]
	public void KeysWalkOffAndroidOnly()
	{
		StartMatch();
		// Holding w walks the player past z = 2 with the camera following; on Android the same
		// keys leave it in place.
		stage.Key("w", 10);
		float z = GameObject.Find("_Player").transform.position.z;
		Assert.True(z > 2);
		Assert.Equal(z, Camera.mainCamera.transform.position.z);
		Application.platform = RuntimePlatform.Android;
		stage.Key("w", 10);
		Assert.Equal(z, GameObject.Find("_Player").transform.position.z);
	}
}
