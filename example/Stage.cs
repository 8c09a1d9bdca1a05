// The engine's part for the game's scripts: the stage they look up, built with blank placeholders
// for art, and the frames, taps, NGUI clicks, keys and slider moves of a player.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scene the game's scripts expect and then drives it frame by frame. The pages and
/// dialogs are kept in fields so Show can report which of them are active.
/// </summary>
public class Stage
{
	public GameObject menuPage, storePage, playPage;
	public GameObject[] dialogs;
	/// <summary>
	/// Counts the buttons made so far on all pages. Button turns it into a grid cell, and it only
	/// ever grows.
	/// </summary>
	private int buttons;

	public Stage()
	{
		// Must run before any object is made. It empties the scene and resets every static of the
		// engine and of the game's assembly, so a second Stage starts from the same state as the
		// first.
		Engine.Reset(typeof(GameData).Assembly);
		menuPage = Obj("MenuPage");
		storePage = Obj("StorePage");
		playPage = Obj("PlayPage");
		// Script order: taps are read first; the menu runs before the store and the HUD, so the
		// Escape that leaves either of them does not also exit the game.
		GameObject main = Obj("GameSniper");
		main.AddComponent<GameData>();
		GameSniper sniper = main.AddComponent<GameSniper>();
		Msg msg = main.AddComponent<Msg>();
		MenuSniper menu = Obj("Menu").AddComponent<MenuSniper>();
		Store store = Obj("Store").AddComponent<Store>();
		Play play = Obj("Play").AddComponent<Play>();

		// Each chained assignment gives one array to all three scripts, so every script shows and
		// hides the very same page object.
		menu.menuObj = store.menuObjs = play.menuObjs = new[] { menuPage };
		menu.storeObj = play.storeObjs = store.storeObjs = new[] { storePage };
		menu.mainGameObj = store.playObjs = play.playObjs = new[] { playPage };
		// Each Button call takes the next grid cell, so the order of these calls decides where
		// every button sits on screen.
		menu.settingTexture = Button(menuPage, "Setting");
		menu.addMedicalTexture = Button(menuPage, "AddMedical");
		menu.addCoinsTexture = Button(menuPage, "AddCoins");
		menu.switchWeaponsTexture = Button(menuPage, "Weapons");
		menu.modeTexture = Button(menuPage, "Mode");
		menu.soundOpenTexture = Button(menuPage, "SoundOn");
		menu.soundCloseTexture = Button(menuPage, "SoundOff");
		// This makes Map1, Map2 and Map3, while the gun rows below start at 0.
		menu.mapsTexture = Buttons(menuPage, "Map", 1, 3);
		menu.feedback = Button(menuPage, "Feedback");
		menu.kefu = Button(menuPage, "KeFu");
		menu.gunsTexture = Buttons(menuPage, "Gun", 0, 8);
		menu.medicalCount = Label(menuPage, "MenuMedical");
		menu.coinsCount = Label(menuPage, "MenuCoins");
		menu.level1 = Label(menuPage, "Level1");
		menu.level2 = Label(menuPage, "Level2");
		menu.level3 = Label(menuPage, "Level3");
		menu.modeLevel = Obj("ModeLevel", menuPage);
		menu.modeNoLevel = Obj("ModeCustom", menuPage);
		// These carry BtnClick and no GUITexture, so Click can reach them but Press and Tap
		// cannot.
		menu.lbGameObject = NguiButton(menuPage, "LbBtn");
		menu.biglbGameObject = NguiButton(menuPage, "BigLbBtn");

		store.gunsTexture = Buttons(storePage, "Rifle", 0, 6);
		store.startTexture = Button(storePage, "Start");
		store.backTexture = Button(storePage, "Back");

		// Each dialog is both stored in its Msg field and listed here, so Show can name the ones
		// that are active. KeFuMsg gets only CloseBtn.
		dialogs = new[]
		{
			msg.fail = Dialog("FailMsg", "OkBtn"), msg.libao = Dialog("LbMsg", "Buy"), msg.map2 = Dialog("Map2Msg", "Open"),
			msg.map3 = Dialog("Map3Msg", "Open"), msg.success = Dialog("SuccessMsg", "OkBtn"), msg.successc = Dialog("CustomSuccessMsg", "OkBtn"),
			msg.jihuo = Dialog("JihuoMsg", "Open"), msg.buyCoins = Dialog("CoinsGiftMsg", "BuyCoins"), msg.biggitf = Dialog("BigGiftMsg", "BuyBigGift"),
			msg.buygawp = Dialog("GAmaxMsg", "BuyGAwp"), msg.kefu = Dialog("KeFuMsg"),
		};

		play.backTexture = Button(playPage, "Back");
		play.hideTexture = Button(playPage, "Hide");
		play.noHideTexture = Button(playPage, "NoHide");
		play.medicalTexture = Button(playPage, "Medical");
		play.switchTexture = Button(playPage, "Switch");
		play.clipTexture = Button(playPage, "Clip");
		play.levelTexture = Button(playPage, "LevelIcon");
		// These are made only to take grid cells and to be found by name; no field here keeps
		// them.
		Button(playPage, "FireButton");
		Button(playPage, "Reload");
		Button(playPage, "SwitchShoot");
		play.gunsTexture = Buttons(playPage, "HudGun", 0, 8);
		play.gunClip = Label(playPage, "Ammo");
		play.medicalCount = Label(playPage, "HudMedical");
		play.coinsCount = Label(playPage, "HudCoins");
		play.level = Label(playPage, "Level");
		play.bloodV = Label(playPage, "Life");
		play.needKills = Label(playPage, "Kills");
		// This object has no parent, so the SetActiveRecursively calls on the pages leave it
		// alone, and it is hidden here instead.
		play.gameDesc = Obj("GameDesc");
		play.gameDesc.SetActive(false);
		Obj("Sight", playPage);
		GameObject blood = Obj("BloodValue", playPage);
		blood.AddComponent<OnClickSC>();
		play.bloodValue = blood.AddComponent<UISlider>();
		// The Life slider sends its default OnSliderChange to its own object, which carries
		// OnClickSC, not to Play.
		play.bloodValue.eventReceiver = blood;
		play.cameraFovS = Obj("Zoom", playPage).AddComponent<UISlider>();
		// This is set before eventReceiver, so no message is sent for this first value.
		play.cameraFovS.sliderValue = 0.5f;
		play.cameraFovS.eventReceiver = play.gameObject;
		play.cameraFovS.functionName = "DoCameraFovS";
		// The pages are hidden only after all their children exist, so every button and label on
		// them starts inactive too. The menu page stays shown.
		storePage.SetActiveRecursively(false);
		playPage.SetActiveRecursively(false);

		// Each map: the player's post, a hiding place beside it and a medkit spawn in the line of
		// fire; a wall further ahead.
		for (int m = 1; m <= 3; m++)
		{
			// Each marker's tag is its own name, for example PlayerPos2, MedicalPos2 and
			// PlayerHidePos2 for m = 2.
			Obj("PlayerPos" + m, null, "PlayerPos" + m);
			Obj("PlayerHidePos" + m, null, "PlayerHidePos" + m).transform.position = new Vector3(1, 0, -1);
			Obj("MedicalPos" + m, null, "MedicalPos" + m).transform.position = new Vector3(0, 1.6f, 10);
		}
		GameObject wall = Obj("Wall");
		wall.transform.position = new Vector3(0, 1.6f, 60);
		// The wall is a sphere of radius 30 centred at z = 60. A ray along +z from the post at (0,
		// 1.6, 0) meets it at t = 30, that is at z = 30, beyond the medkit spot at z = 10.
		wall.AddComponent<SphereCollider>().radius = 30;

		GameObject[] arm = { Prefab("Arm"), Prefab("ArmShoot") };
		foreach (GameObject a in arm)
		{
			// Both arm overlays share one inset. As prefabs they are never awoken or updated.
			a.AddComponent<GUITexture>().pixelInset = new Rect(150, 200, 100, 80);
		}
		GameObject wallHit = Prefab("WallHit"), bleed = Prefab("Bleed"), bomb = Prefab("Bomb"), medkit = Prefab("Medkit", "Medical");
		bomb.AddComponent<Rigidbody>();
		medkit.AddComponent<Medical>();
		medkit.AddComponent<SphereCollider>();
		// GameSniper is given the prefab's transform, not an object in the scene.
		sniper.medical = medkit.transform;
		sniper.playerControllerRotation = Quaternion.identity;
		// There are nine slots, one for each GUNS value from 0 to 8. Each slot is a prefab root
		// with its controller at eye height 1.6.
		sniper.weapons = new GameObject[9];
		for (int i = 0; i < sniper.weapons.Length; i++)
		{
			GameObject root = sniper.weapons[i] = Prefab("_Player");
			GameObject pc = Obj("PlayerController", root);
			pc.transform.localPosition = new Vector3(0, 1.6f, 0);
			Obj("MainCamera", pc, "MainCamera").AddComponent<Camera>();
			// The NULL slot keeps only the camera chain, with no CharacterController and no
			// Player.
			if (i == (int)GUNS.NULL)
			{
				continue;
			}
			root.AddComponent<CharacterController>();
			Player p = root.AddComponent<Player>();
			Obj("CameraMain", pc);
			Obj("CameraSight", pc);
			// Every slot names its gun object Sniper. The placeholder under it takes its name from
			// GameData.guns[i].
			p.gunObject = Obj("Sniper", pc);
			p.gunObject.AddComponent<GunAnimation>();
			Obj(GameData.guns[i], p.gunObject); // a blank placeholder of the gun's model
			p.shootPos = Obj("shootPos", pc).transform;
			p.shootPos.localPosition = new Vector3(0.2f, -0.2f, 1);
			p.fireEffect = Obj("FireEffect", pc);
			p.fireEffect.AddComponent<ParticleSystem>();
			p.playerController = pc;
			p.armGuiTextureObjs = arm;
			p.hitWallEffect = wallHit;
			p.bleedEffect = bleed;
			p.bomb = bomb;
			// Mask 1 is bit 0 alone, so Physics.Raycast only tests colliders on layer 0.
			p.layerMask = 1;
		}
		// The NULL slot is instantiated as the starting player, and its name is set back to
		// _Player.
		Object.Instantiate(sniper.weapons[(int)GUNS.NULL]).name = "_Player";
	}

	/// <summary>
	/// With no parent the object becomes a scene root. The tag defaults to Untagged.
	/// </summary>
	private static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	private static GameObject Prefab(string name, string tag = "Untagged")
	{
		// Marking the root is enough: InScene walks up to the root, so every child added later is
		// outside the scene too.
		GameObject go = Obj(name, null, tag);
		Engine.Prefab(go);
		return go;
	}

	// Buttons are laid out on a grid, so no two of them overlap.
	private GUITexture Button(GameObject page, string name)
	{
		int n = buttons++;
		GUITexture t = Obj(name, page).AddComponent<GUITexture>();
		// A cell is 78 by 50 pixels, with ten cells to a row. The 13th button, n = 12, gets (166,
		// 60, 70, 40), and the tenth column ends at 782, inside the default width of 800.
		t.pixelInset = new Rect(10 + n % 10 * 78, 10 + n / 10 * 50, 70, 40);
		return t;
	}

	private GUITexture[] Buttons(GameObject page, string name, int first, int count)
	{
		// This makes name+first up to name+(first+count-1), each one taking the next cell.
		return Enumerable.Range(first, count).Select(i => Button(page, name + i)).ToArray();
	}

	private static UILabel Label(GameObject page, string name)
	{
		return Obj(name, page).AddComponent<UILabel>();
	}

	private static GameObject NguiButton(GameObject parent, string name)
	{
		GameObject b = Obj(name, parent);
		b.AddComponent<BtnClick>();
		return b;
	}

	private static GameObject Dialog(string name, params string[] buttonNames)
	{
		// A dialog is a root, not under any page. It gets a CloseBtn after its named buttons and
		// starts hidden.
		GameObject d = Obj(name);
		foreach (string b in buttonNames.Append("CloseBtn"))
		{
			NguiButton(d, b);
		}
		d.SetActive(false);
		return d;
	}

	public void Step(int frames = 1)
	{
		// A count of zero or less runs no frame.
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
		}
	}

	public bool Wait(float seconds)
	{
		// The time is rounded to whole frames. With frames of 0.05 s, wait 1 runs 20 frames, while
		// wait 0.02 (0.4) and wait 0.025 (0.5, rounded to even) run none, and it returns true
		// either way.
		Step((int)Math.Round(seconds / Engine.frameTime));
		return true;
	}

	// Presses the mouse at the centre of that shown GUITexture, for a frame.
	public bool Press(string name)
	{
		GameObject go = GameObject.Find(name);
		GUITexture t = go ? go.GetComponent<GUITexture>() : null;
		// This is false when no object has that name or the object has no GUITexture, and then no
		// frame runs.
		if (t == null)
		{
			return false;
		}
		// For a button at the origin the rect is its inset, so the cell (166, 60, 70, 40) is
		// pressed at (201, 80).
		Rect r = t.GetScreenRect();
		Input.mousePosition = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
		Input.mouseHeld = true;
		Step();
		// The mouse is held for one frame only. The press is seen in that frame and the release in
		// the next Step, which Tap supplies.
		Input.mouseHeld = false;
		return true;
	}

	public bool Tap(string name)
	{
		if (!Press(name))
		{
			return false;
		}
		Step(2);
		return true;
	}

	// NGUI's tap on that shown button.
	public bool Click(string name)
	{
		GameObject go = GameObject.Find(name);
		if (!go || go.GetComponent<BtnClick>() == null)
		{
			return false;
		}
		// This calls BtnClick.OnClick directly with no input, which also sets
		// BtnClick.bBtnPressed.
		go.SendMessage("OnClick");
		Step();
		return true;
	}

	public bool Key(string key, int frames = 1)
	{
		// The key is lowercased because GetKeyDown compares lower-case KeyCode names, so Escape
		// becomes escape. With key escape 3, GetKeyDown holds only on the first of the three
		// frames, then one more frame runs with nothing held. With 0 frames the key is never seen.
		Input.keysHeld.Add(key.ToLowerInvariant());
		Step(frames);
		Input.keysHeld.Clear();
		Step();
		return true;
	}

	public bool Slide(string name, float value)
	{
		GameObject go = GameObject.Find(name);
		UISlider s = go ? go.GetComponent<UISlider>() : null;
		if (s == null)
		{
			return false;
		}
		// The slider clamps the value to the range 0 to 1 and sends only on a change, so sliding
		// to the current value returns true but sends nothing.
		s.sliderValue = value;
		Step();
		return true;
	}

	// The page and dialog shown, each shown label, and what the Android side was asked since.
	public string Show()
	{
		// The page is the first active one of menu, store and play; if none is active it shows
		// "-".
		string page = menuPage.active ? "menu" : storePage.active ? "store " + Store.storeState : playPage.active ? "play" : "-";
		string[] shown = dialogs.Where(d => d.active).Select(d => d.name).ToArray();
		string labels = string.Join(" ", Object.FindObjectsOfType<UILabel>().Select(l => l.name + "=" + l.text));
		string line = "[" + page + "] dialog: " + (shown.Length > 0 ? string.Join(",", shown) : "-") + (labels.Length > 0 ? " | " + labels : "");
		if (GameActivity.asked.Count > 0)
		{
			line += " | android: " + string.Join(", ", GameActivity.asked);
			// Emptied here, so each Android request appears in exactly one Show line.
			GameActivity.asked.Clear();
		}
		return line;
	}
}
