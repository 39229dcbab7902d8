/*
 * Main menu. Each button click sets the game mode where needed, closes this menu through its
 * animator and opens the next screen. While isOpen is set, holding Escape opens the alert screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeUI : MonoBehaviour
{
    public static HomeUI Inst;
    public Animator _anim;

    public GameObject eventSystem;
    public bool isOpen;

    private void Awake()
    {
        Inst = this;
    }

    void LateUpdate()
    {
        // GetKey is true on every frame the key is held, so this call repeats each frame until
        // isOpen is cleared or the key is released.
        if (Input.GetKey(KeyCode.Escape) && isOpen)
        {
            AlertUI.Inst.UINavigation(true);
        }
    }

    internal void UINavigation(bool isOpen = false)
    {
        // The parameter shadows the field, so this copies it into the state that LateUpdate reads.
        this.isOpen = isOpen;
        GS.Inst.UpdateCameraSetup(false);
        if (isOpen)
        {
            _anim.SetTrigger("Open");
            GS.Inst.ShowAI_Banner();
        }
        else
        {
            _anim.SetTrigger("Close");
        }
    }

    public void OnUIClick(string str)
    {
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        switch (str)
        {
            //Main Menu
            case "single":
                GS.Inst._gameMode = GameMode.SingleMode;
                UINavigation(false);
                PlayUI.Inst.OnPlayingGame();
                break;
            case "challenge":
                GS.Inst._gameMode = GameMode.ChallengeMode;
                UINavigation(false);
                ChallengeUI.Inst.UINavigation(true);
                break;
            case "setting":
                UINavigation(false);
                SettingUI.Inst.UINavigation(true);
                break;
            case "skin":
                AdmobManagar.Inst.ShowInterstitial();
                UINavigation(false);
                SkinUI.Inst.UINavigation(true);
                break;
        }
    }
}
