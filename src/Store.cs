using UnityEngine;

/// <summary>
/// Store page driver. While the store is shown it polls taps on the rifle icons, the start button
/// and the back button; selectGun is also called by the payment side when a rifle is bought.
/// </summary>
public class Store : MonoBehaviour
{
	public static Store storeScript;

	public static StoreState storeState;

	public GameObject[] storeObjs;

	public GameObject[] playObjs;

	public GameObject[] menuObjs;

	public GUITexture[] gunsTexture;

	public GUITexture startTexture;

	public GUITexture backTexture;

	private GameState preState;

	private void Start()
	{
		storeScript = this;
		Messenger<GameState>.AddListener("switchStore", switchStore);
	}

	private void switchStore(GameState state)
	{
		preState = state;
	}

	public void selectGun(int index)
	{
		GameData.saveCurSelectedGun(index);
		GameData.saveCurSelectedAwp(index);
	}

	private void Update()
	{
		if (GameData.gameState != GameState.GAMESTORE)
		{
			return;
		}
		// Only an owned rifle can be selected.
		for (int i = 0; i < gunsTexture.Length; i++)
		{
			if (GameData.hitGuiTexture(gunsTexture[i]) && GameData.gunBActivate[i])
			{
				selectGun(i);
				Messenger.Broadcast("buttonClick");
			}
		}
		if (GameData.hitGuiTexture(startTexture))
		{
			// A match needs a map, chosen on the menu.
			if (GameData.curMap < 1)
			{
				return;
			}
			GameData.level_DefaultMode = new int[] { GameData.level_DefaultMode_MAP1, GameData.level_DefaultMode_MAP2, GameData.level_DefaultMode_MAP3 }[GameData.curMap - 1];
			GameData.gameState = GameState.GAMEPLAY;
			switchPage(storeObjs, playObjs);
			Messenger.Broadcast("buttonClick");
			Messenger.Broadcast("startGame");
		}
		else if (GameData.hitGuiTexture(backTexture) || Input.GetKeyDown(KeyCode.Escape))
		{
			GameData.gameState = preState;
			switchPage(storeObjs, menuObjs);
			Messenger.Broadcast("buttonClick");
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
}
