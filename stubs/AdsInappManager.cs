// Stand-in for the ad networks and the app store behind AdsInappManager: no network is here, so no
// video is ever ready and each request only logs that.
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
    public bool _isChartboostHasRewardedVideo() { return false; }

    public bool isLeadboltVideoAvailable() { return false; }

    public bool isUnityAdsVideoAvailable() { return false; }

    public void showInterstitialAd() { NoNetwork("showInterstitialAd"); }

    public void showVideoAd() { NoNetwork("showVideoAd"); }

    public void showMoreApps() { NoNetwork("showMoreApps"); }

    public void showRateUs() { NoNetwork("showRateUs"); }

    static void NoNetwork(string request)
    {
        Debug.Log("AdsInappManager." + request + ": no ad network here");
    }
}
