// Stands in for Google AdMob's banners and interstitials: no ad network is reached;
// each call writes one line of what would be shown.
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobManagar : MonoBehaviour
{
    public static AdmobManagar Inst;

    private void Awake()
    {
        Inst = this;
    }

    internal void ShowInterstial()
    {
        Debug.Log("AdMob: interstitial shown");
    }

    internal void ShowBanner(AdPosition position)
    {
        Debug.Log("AdMob: banner shown at " + position);
    }

    internal void HideBanner()
    {
        Debug.Log("AdMob: banner hidden");
    }
}
