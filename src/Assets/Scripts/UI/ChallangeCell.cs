/*
 * Opponent cells toggle their selection through a static event broadcast by ChallangePlayerUI. A
 * cell reacts only to its own id, and keeps its Index in the shared oppSelectedList while it is
 * selected. The id "all" clears every listening cell, and any broadcast makes each listening cell
 * redraw its sprite and recheck the play button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class challangeCell : MonoBehaviour
{
    public bool isSelected;
    public Image BtnImg;
    public int Index;
    string _ID;

    private void OnEnable()
    {
        // A fresh id on each enable means the broadcast sent from OnCellClick matches this cell
        // alone.
        _ID = System.Guid.NewGuid().ToString();
        ChallangePlayerUI.onCellSelect += ChallangePlayerUI_onCellSelect;
    }

    private void OnDisable()
    {
        ChallangePlayerUI.onCellSelect -= ChallangePlayerUI_onCellSelect;
    }

    void ChallangePlayerUI_onCellSelect(string obj)
    {
        if (_ID == obj)
        {
            isSelected = !isSelected;
            if (isSelected)
            {
                if (!ChallangePlayerUI.Inst.oppSelectedList.Exists(x => x == Index))
                {
                    ChallangePlayerUI.Inst.oppSelectedList.Add(Index);
                }
            }
            else
            {
                if (ChallangePlayerUI.Inst.oppSelectedList.Exists(x => x == Index))
                {
                    ChallangePlayerUI.Inst.oppSelectedList.Remove(Index);
                }
            }
        }

        if(obj == "all")
        {
            isSelected = false;
        }
        BtnImg.sprite = ChallangePlayerUI.Inst.btnSprites[isSelected ? 1 : 0];
        ChallangePlayerUI.Inst.CheckPlayBtnVisibility();
    }
    public void OnCellClick()
    {
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        ChallangePlayerUI.OnCellSelect(_ID);
    }
}
