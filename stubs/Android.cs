// Stand-in of the Android side: Unity's AndroidJavaClass / AndroidJavaObject bridge and the game's
// Java activity behind com.unity3d.player.UnityPlayer.currentActivity. No package is installed
// unless a test's own call sets GameActivity.installedPackage; a payment is recorded and answered
// unpaid, and nothing here ever delivers goods.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal object target;

        public void Call(string method, params object[] args) { Call<object>(method, args); }
        public T Call<T>(string method, params object[] args)
        {
            return (T)target.GetType().GetMethod(method).Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { target = className; }

        public T GetStatic<T>(string field) where T : AndroidJavaObject, new()
        {
            if ((string)target != "com.unity3d.player.UnityPlayer" || field != "currentActivity")
                throw new System.ArgumentException("no stand-in for " + target + "." + field);
            return new T { target = new GameActivity() };
        }
    }
}

// The game's Java activity. What the game asked of it is kept in asked, for the host to show.
public class GameActivity
{
    public static string installedPackage;
    public static string pendingPay;
    public static List<string> asked = new List<string>();

    public string getPackageName() { return installedPackage; }

    public void openPay(string item)
    {
        pendingPay = item;
        asked.Add("pay " + item + ": unpaid");
    }

    public void FeedBack() { asked.Add("feedback"); }

    // The exit dialog is confirmed at once, as UnitySendMessage("GameSniper", "ExitGame", "").
    public void OpenExitDialog()
    {
        asked.Add("exit");
        UnityEngine.GameObject.Find("GameSniper").SendMessage("ExitGame", "");
    }

    public void resetCoinsTmp() { pendingPay = null; }
}
