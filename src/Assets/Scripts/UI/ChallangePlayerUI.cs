/*
 * Drives the opponent picking screen. Clicking a cell raises OnCellSelect, and each enabled cell's
 * handler updates oppSelectedList and then calls CheckPlayBtnVisibility. That check enables play
 * only when exactly oppTotalPlayer cells are selected. InitChallengeSelectionUI has to run before
 * any cell is clicked, because it creates the list the cells write into and hides the cell
 * matching the player's challenge skin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallangePlayerUI : MonoBehaviour
{
    public static ChallangePlayerUI Inst;
    public Text titleTxt;
    public Button playBtn;
    public Sprite[] btnSprites;
    public List<challangeCell> _allcellList;
    internal List<int> oppSelectedList;

    private void Awake()
    {
        Inst = this;
    }

    public static event Action<string> onCellSelect;
    public static void OnCellSelect(string arg)
    {
        if (onCellSelect != null)
            onCellSelect(arg);
    }

    public void InitChallengeSelectionUI(bool isOpen)
    {
        OnCellSelect("all");
        playBtn.interactable = false;
        transform.localScale = isOpen ? Vector3.one : Vector3.zero;
        if (isOpen)
        {
            GS.Inst.ShowAI_Banner();
            titleTxt.text = "Select " + PlayUI.Inst.oppTotalPlayer + " player from list";
            oppSelectedList = new List<int>();
            for (int i = 0; i < _allcellList.Count; i++)
            {
                // The cell whose index equals the chosen challenge skin is hidden, so the player's
                // own skin can't be picked as an opponent.
                _allcellList[i].gameObject.SetActive(i != PlayUI.Inst.challengeSkinIndex);
            }
        }
    }
    public void OnUIClick(string str)
    {
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        switch (str)
        {
            case "play":
                InitChallengeSelectionUI(false);
                PlayUI.Inst.OnPlayingGame();
                break;
            case "close":
                InitChallengeSelectionUI(false);
                ChallengeUI.Inst.UINavigation(true);
                break;
        }
    }

    internal void CheckPlayBtnVisibility()
    {
        int selectedCount = _allcellList.FindAll(x => x.isSelected).Count;
        // Example: with oppTotalPlayer 3, play stays disabled at 2 or 4 selected cells and is
        // enabled only at 3.
        playBtn.interactable = (selectedCount == PlayUI.Inst.oppTotalPlayer);
    }
}
