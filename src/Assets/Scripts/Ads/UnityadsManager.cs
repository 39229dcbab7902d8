// Stands in for Unity Ads' rewarded videos: no ad network is reached. A video is always ready, and
// ShowRewarded ends as a video watched to the end does: the reward goes to the magnet and to the result screen.
using UnityEngine;

public class UnityadsManager : MonoBehaviour
{
    public static UnityadsManager Inst;

    private void Awake()
    {
        Inst = this;
    }

    internal bool iSReadyReward
    {
        get { return true; }
    }

    internal void ShowRewarded()
    {
        Debug.Log("Unity Ads: rewarded video watched to the end");
        PlayUI.Inst.EnableMagnet();
        if (GS.Inst._gameMode == GameMode.SingleMode)
        {
            SoloResultUI.Inst.HideVideoBtn();
        }
        else
        {
            ResultUI.Inst.HideVideoBtn();
        }
    }
}
