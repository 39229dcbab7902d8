/*
 * Round selection screen that keeps one "clear" or "unclear" flag per challenge round. The flags
 * are loaded from PlayerPrefs as a comma-joined string and written back by UpdateChallangePrefs,
 * which ResultUI also calls when a round is won. Opening the screen makes a round button
 * interactable for each "clear" entry. A coroutine started in Awake keeps running for the object's
 * lifetime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeUI : MonoBehaviour
{
    public static ChallengeUI Inst;
    public Animator _anim;
    public int RoundNumber;

    public List<Button> roundLvls;
    public ScrollRect _scrollRect;
    //ADS
    public NativeAdScene _nativeAds;

    bool isUIOpen;
    internal List<string> challangeList = new List<string>();
    private void Awake()
    {
        Inst = this;
        if (PlayerPrefs.HasKey("challangeList"))
        {
            string challangeStr = PlayerPrefs.GetString("challangeList");
            challangeList = challangeStr.Split(',').ToList<string>();
        }
        else
        {
            // With no saved data, six rounds are created and only round 0 is playable.
            for (int i = 0; i < 6; i++)
            {
                challangeList.Add(i == 0 ? "clear" : "unclear");
            }
        }
        _nativeAds.transform.localScale = Vector3.zero;
        StartCoroutine(HideBannerRoutine());
    }
    IEnumerator HideBannerRoutine()
    {
        while (true)
        {
            // Polls every half second of real time, so it keeps running when time scale is zero;
            // the banner call happens only while isUIOpen is set.
            if (isUIOpen)
            {
                GS.Inst.DestroyAI_Banner();
            }
            yield return new WaitForSecondsRealtime(0.5f);
        }
    }
    internal void UINavigation(bool isOpen = false)
    {
        transform.localScale = Vector3.one;
        isUIOpen = isOpen;
        if(isOpen)
        {
            _scrollRect.verticalNormalizedPosition = 0;
            _anim.SetTrigger("Open");
            LockUnlockBtn();
            GS.Inst.ShowAI_Banner();
        }
        else
        {
            _anim.SetTrigger("Close");
        }
    }

    void LockUnlockBtn()
    {
        for (int i = 0; i < challangeList.Count; i++)
        {
            // roundLvls must hold at least as many buttons as challangeList has entries, or this
            // indexing throws.
            roundLvls[i].interactable = challangeList[i] == "clear";
        }
    }

    public void OnUIRoundClick(int roundNumber)
    {
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        // The chosen round is read later by SelectionUI, PlayUI and ResultUI.
        RoundNumber = roundNumber;
        UINavigation(false);
        SelectionUI.Inst.UINavigation(true);
        HomeUI.Inst.eventSystem.SetActive(false);
    }
    public void OnUIClick(string str)
    {
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        switch (str)
        {
            case "guide":
                break;
            case "close":
                UINavigation(false);
                HomeUI.Inst.UINavigation(true);
                HomeUI.Inst.eventSystem.SetActive(false);
                break;
        }
    }
    public void HideUI()
    {
        HomeUI.Inst.eventSystem.SetActive(true);
        transform.localScale = new Vector3(1, 0, 1);
        UpdateChallangePrefs();
    }

    internal void UpdateChallangePrefs()
    {
        // Example: the flags clear, clear, unclear are stored as "clear,clear,unclear", which
        // Awake splits back into three entries.
        PlayerPrefs.SetString("challangeList", String.Join(",", challangeList.ToArray()));
        PlayerPrefs.Save();
    }
}
