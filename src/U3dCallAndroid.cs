using UnityEngine;

/// <summary>
/// Calls into the game's Android activity (currentActivity of com.unity3d.player.UnityPlayer).
/// </summary>
public class U3dCallAndroid
{
	private static AndroidJavaObject activity()
	{
		return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
	}

	/// <summary>
	/// The game runs only where the installed package is GameData.packageName.
	/// </summary>
	public static bool isValidPackage()
	{
		return GameData.packageName.Equals(activity().Call<string>("getPackageName"));
	}

	public static void openPay(string payitem)
	{
		activity().Call("openPay", payitem);
	}

	public static void FeedBack()
	{
		activity().Call("FeedBack");
	}

	public static void OpenExitDialog()
	{
		activity().Call("OpenExitDialog");
	}

	public static void resetCoinsTmp()
	{
		activity().Call("resetCoinsTmp");
	}
}
