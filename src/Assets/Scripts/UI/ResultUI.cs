/*
 * Challenge result screen. ChallangeResult fills it from PlayUI and HUDPlayer state, unlocks and
 * saves the next round on a win, and picks which defeat buttons appear. OnUIClick stores the
 * clicked action in videoState, so HideVideoBtn can later tell whether to spawn the spin prefab or
 * give 30 extra seconds for the next match.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class ResultUI : MonoBehaviour
{
    public static ResultUI Inst;
    public Animator _anim;

    public Text _titleTxt, _rankTxt, _eliminateTxt, _coinTxt;
    public GameObject victoryBtn, backtoLobbyBtn;
    public GameObject defeatedBtn1, defeatedBtn2, defeatedBtn3, defeatedBtn4;
    public RectTransform backBtn;
    public RectTransform[] backLobbyRef;
    public GameObject rnkObj, rnkObj1;
    public string videoState = string.Empty;
    AudioSource _audioSourceSFX;
    private void Awake()
    {
        Inst = this;
        _audioSourceSFX = GetComponent<AudioSource>();
    }
    internal void UINavigation(bool isOpen = false)
    {
        // Clearing here means a stored action lasts only until the screen opens or closes again.
        videoState = string.Empty;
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
    }

    /// <summary>
    /// Hides both video offers and moves the back button to its second slot; the reward depends on
    /// the last button clicked.
    /// </summary>
    internal void HideVideoBtn()
    {
        defeatedBtn2.SetActive(false);
        defeatedBtn3.SetActive(false);
        backBtn.transform.position = backLobbyRef[1].position;
        if(videoState == "free")
        {
            Instantiate(PlayUI.Inst._spinPrefeb, transform,false);
        }
        if(videoState == "watch")
        {
            PlayUI.Inst.extraTime = 30;
        }
    }

    internal void ChallangeResult(bool isWinner, bool isTimeUp)
    {
        Debug.Log("isWinner ===> " + isWinner);
        if (GS.Inst.isSound)
        {
            _audioSourceSFX.Play();
        }
        PlayUI.Inst.extraTime = 0;
        _titleTxt.text = isWinner ? "Victory" : "Defeated";
        // Time-up overrides both titles, so a winner whose timer ran out also reads "TIME'S UP".
        _titleTxt.text = isTimeUp ? "TIME'S UP" : _titleTxt.text;
        backBtn.transform.position = backLobbyRef[0].position;

        //unlock Next level
        if (isWinner)
        {
            // Example: winning round 2 of six sets RoundNumber to 3, marks entry 3 "clear", saves
            // it and recomputes the opponent count. Winning round 5 changes nothing, since 6 is
            // not below the count.
            int nextRound = ChallengeUI.Inst.RoundNumber + 1;
            if (nextRound < ChallengeUI.Inst.challangeList.Count)
            {
                ChallengeUI.Inst.RoundNumber++;
                ChallengeUI.Inst.challangeList[nextRound] = "clear";
                ChallengeUI.Inst.UpdateChallangePrefs();
                PlayUI.Inst.oppTotalPlayer = GS.getTargetTotalPlayer(ChallengeUI.Inst.RoundNumber);
            }
        }

        rnkObj.SetActive(isWinner);
        rnkObj1.SetActive(isWinner);
        _coinTxt.text = PlayUI.Inst._coinTxt.text;
        _eliminateTxt.text = HUDPlayer.Inst.playerInfo.huntCount.ToString();
        _rankTxt.text = PlayUI.Inst.playerRank.ToString();
        victoryBtn.SetActive(isWinner);
        backtoLobbyBtn.SetActive(isWinner);
        // The integer Range gives 0 to 9, so 6 to 9 (about four in ten) shows the second defeat
        // button and anything lower shows the third.
        bool _videoCase = Random.Range(0, 10) > 5;
        defeatedBtn1.SetActive(!isWinner);
        defeatedBtn2.SetActive(false);
        defeatedBtn3.SetActive(false);
        if (!isWinner)
        {
            defeatedBtn2.SetActive(_videoCase);
            defeatedBtn3.SetActive(!_videoCase);
        }
        defeatedBtn4.SetActive(!isWinner);
    }
    public void OnUIClick(string str)
    {
        // Stored before the switch, so "watch" and "free" are remembered for HideVideoBtn.
        videoState = str;
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        switch (str)
        {
            // Both restart at the current RoundNumber, which ChallangeResult has already advanced
            // on a win.
            case "nextround":
            case "playagain":
                GS.Inst.ShowAI_Interstitial();
                UINavigation(false);
                GS.Inst.MapGenerate();
                PlayUI.Inst.OnPlayingGame();
                HomeUI.Inst.eventSystem.SetActive(false);
                break;
            case "back":
                GS.Inst.ShowAI_Interstitial();
                UINavigation(false);
                PlayUI.Inst.SingleToHome();
                HomeUI.Inst.UINavigation(true);
                HomeUI.Inst.eventSystem.SetActive(false);
                PlayUI.Inst.extraTime = 0;
                break;
            case "watch":
            case "free":
                if(GS.Inst.internetAvail)
                {
                    UnityadsManager.Inst.ShowRewarded();
                }else
                {
                    GS.Inst.ShowToastMsg("Please connect to internet!",2);
                }
                break;
        }
    }
    public void HideUI()
    {
        HomeUI.Inst.eventSystem.SetActive(true);
        transform.localScale = new Vector3(1, 0, 0);
    }
}
