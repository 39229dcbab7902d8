/*
 * Pre-match screen for challenge mode. Opening it builds skinList from the purchased characters,
 * lets the player cycle skins and edit the name, and recomputes the opponent count for the current
 * round. Each skin change is saved at once as challengeSkinIndex, which ChallangePlayerUI uses to
 * hide that skin from the opponent list. "okay" hands over to that opponent picking screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SkinDATA
{
    public int _index;
    public GameObject _skinObj;
}

public class SelectionUI : MonoBehaviour
{
    public static SelectionUI Inst;
    public Animator _anim;
    public InputField _nameField;
    public Text roundBoxText;

    public List<SkinDATA> skinObjs;
    public Button[] btns;
    List<SkinDATA> skinList;
    /// <summary>
    /// Position in skinList of the skin being shown, not a skin index.
    /// </summary>
    int INDEX;

    private void Awake()
    {
        Inst = this;
        skinList = new List<SkinDATA>();
    }


    internal void UINavigation(bool isOpen = false)
    {
        transform.localScale = Vector3.one;

        if (isOpen)
        {
            _anim.SetTrigger("Open");
            GS.Inst.ShowAI_Banner();
        }
        else
        {
            _anim.SetTrigger("Close");
        }
        _nameField.text = GS.Inst.userName;
        skinList.Clear();

        if (isOpen)
        {
            for (int i = 0; i < SkinUI.Inst.purchasedCharacter.Count; i++)
            {
                // Each purchased id needs a matching entry in skinObjs, since the result is used
                // below without a null check.
                SkinDATA _skdata = skinObjs.Find(x => x._index == int.Parse(SkinUI.Inst.purchasedCharacter[i]));
                skinList.Add(_skdata);
                // Starts on the skin already chosen; if none matches, INDEX keeps its last value.
                if (_skdata._index == PlayUI.Inst.challengeSkinIndex)
                {
                    INDEX = i;
                }
            }
            for (int i = 0; i < btns.Length; i++)
            {
                // With a single skin there is nothing to cycle, so the arrow buttons are disabled.
                btns[i].interactable = skinList.Count > 1;
            }
            UpdateSkinAvatar();
        }
        // Runs on close as well, so oppTotalPlayer follows RoundNumber whether the screen opens or
        // closes.
        UpdateRoundBoxText();
    }

    void UpdateRoundBoxText()
    {
        PlayUI.Inst.oppTotalPlayer = GS.getTargetTotalPlayer(ChallengeUI.Inst.RoundNumber);
        roundBoxText.text = "Select " + PlayUI.Inst.oppTotalPlayer + " player from list";
    }

    public void OnUIClick(string str)
    {
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        switch (str)
        {
            case "updatefiled":
                // Only spaces are trimmed; tabs and other whitespace stay.
                GS.Inst.userName = _nameField.text.Trim(new char[] { ' ' });
                _nameField.text = GS.Inst.userName;

                break;
            case "close":
                UINavigation(false);
                ChallengeUI.Inst.UINavigation(true);
                HomeUI.Inst.eventSystem.SetActive(false);
                break;
            case "next":
                // Wraps around: with three skins, next from 2 goes to 0 and prev from 0 goes to 2.
                INDEX++;
                if (INDEX > skinList.Count - 1)
                {
                    INDEX = 0;
                }
                UpdateSkinAvatar();
                break;
            case "prev":
                INDEX--;
                if (INDEX < 0)
                {
                    INDEX = skinList.Count - 1;
                }
                UpdateSkinAvatar();
                break;
            case "okay":
                UINavigation(false);
                ChallangePlayerUI.Inst.InitChallengeSelectionUI(true);
                break;
        }
    }

    void UpdateSkinAvatar()
    {
        for (int i = 0; i < skinList.Count; i++)
        {
            skinList[i]._skinObj.SetActive(i == INDEX);
            if (i == INDEX)
            {
                PlayUI.Inst.challengeSkinIndex = skinList[i]._index;
            }
        }

        // Saved under the same key PlayUI reads in Awake.
        PlayerPrefs.SetInt("challengeSkinIndex", PlayUI.Inst.challengeSkinIndex);
        PlayerPrefs.Save();
    }
    public void HideUI()
    {
        HomeUI.Inst.eventSystem.SetActive(true);
        transform.localScale = new Vector3(1, 0, 0);
    }
}
