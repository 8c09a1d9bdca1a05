using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs on a fresh stage with its own save folder; the package is installed by the
// test's own call, as on the phone the game is made for.
public abstract class GameTest
{
	protected Stage stage;
	protected int lastMsg = -1;

	protected GameTest()
	{
		Boot(GameData.packageName);
	}

	protected void Boot(string package)
	{
		stage = new Stage();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		GameActivity.installedPackage = package;
		Messenger<int, string>.AddListener("showMsg", (i, text) => lastMsg = i);
		stage.Step();
	}

	protected void StartMatch()
	{
		stage.Tap("Map1");
		stage.Tap("Start");
		stage.Wait(1);
	}

	protected static GameObject PlayerObject
	{
		get { return GameObject.Find("_Player"); }
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name);
	}
}
