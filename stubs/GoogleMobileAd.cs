// Stand-in for the AdMob banner and interstitial plug-in (GoogleMobileAd): no ad network here, each
// call prints what it would show.
using UnityEngine;

public static class GoogleMobileAd
{
    public static void Init()
    {
        Debug.Log("AdMob: initialised");
    }

    public static void LoadBanner()
    {
        Debug.Log("AdMob: smart banner loaded");
    }

    public static void ShowBanner()
    {
        Debug.Log("AdMob: smart banner shown");
    }

    public static void ShowInterstitialAd()
    {
        Debug.Log("AdMob: interstitial shown");
    }
}
