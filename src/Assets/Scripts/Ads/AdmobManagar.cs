// Stands in for Google AdMob's banners and interstitials: no ad network is reached;
// a shown interstitial, and the banner coming or going, write one line of what would be shown.
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobManagar : MonoBehaviour
{
    public static AdmobManagar Inst;
    bool isBannerShown;

    private void Awake()
    {
        Inst = this;
    }

    internal void ShowInterstitial()
    {
        Debug.Log("AdMob: interstitial shown");
    }

    internal void ShowBanner(AdPosition position)
    {
        if (!isBannerShown)
        {
            Debug.Log("AdMob: banner shown at " + position);
        }
        isBannerShown = true;
    }

    internal void HideBanner()
    {
        if (isBannerShown)
        {
            Debug.Log("AdMob: banner hidden");
        }
        isBannerShown = false;
    }
}
