// Stand-in for the ad plug-in: no ad service is reached; it only records what it was asked to show.
using UnityEngine;

public enum AdMobAndroidAd { phone320x50 }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid
{
    public static void init(string publisherId) { Scene.Record("ads init " + publisherId); }

    public static void createBanner(AdMobAndroidAd ad, AdMobAdPlacement placement)
    {
        Scene.Record("banner " + ad + " " + placement);
    }
}
