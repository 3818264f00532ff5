/*
 * Shares the game as plain text through the Android share sheet: Android's Intent class is called
 * through Unity's Java bridge, with the subject and body strings attached. The other methods open
 * fixed store pages.
 */
using UnityEngine;

public class ShareApp : MonoBehaviour {
    string subject = "Chase Town Thief";
    string body = "https://play.google.com/store/search?id=com.chase.town.thief";
   
    /// <summary>
    /// setAction, setType and putExtra return the Intent itself, so each is called with an
    /// AndroidJavaObject result. The bridge classes need the Android player.
    /// </summary>
    public void shareText()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The intent is started straight from Unity's current activity, with no chooser wrapper.
        currentActivity.Call("startActivity", intentObject);
    }
    public void more()
    {
        Application.OpenURL("https://play.google.com/store/search?q=TorbeRex&hl=en");
    }
    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/search?id=com.soltadex.policecrim.chas");
    }
    public void gif1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.roller.coaster.crazy.fun");
    }
    public void gif2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cargo.sim.plane3D");
    }
}
