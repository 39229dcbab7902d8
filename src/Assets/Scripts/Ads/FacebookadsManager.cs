// Stands in for the Facebook Audience Network interstitials: no ad network is reached;
// the interstitial is always loaded and showing it writes one line of what would be shown.
using UnityEngine;

public class FacebookadsManager : MonoBehaviour
{
    public static FacebookadsManager Inst;
    internal bool isInterstitialLoaded = true;

    private void Awake()
    {
        Inst = this;
    }

    internal void ShowInterstitial()
    {
        Debug.Log("Facebook ad: interstitial shown");
    }
}
