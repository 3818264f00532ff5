// Stand-in for the game's ad service: it shows no ads and prints which one it would show or hide.
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void showBanner()
    {
        Console.WriteLine("ad: banner shown");
    }

    public void hideBanner()
    {
        Console.WriteLine("ad: banner hidden");
    }

    public void ShowInterstitail()
    {
        Console.WriteLine("ad: interstitial shown");
    }

    public void showUnityAdmob()
    {
        Console.WriteLine("ad: Unity/AdMob ad shown");
    }
}
