/*
 * Runs a match. OnPlayingGame resets the HUD and puts the local player first in _playersList. In
 * single mode it starts the timer at once; in challenge mode it spawns the chosen opponents and
 * waits for OnChallangeStart. TIMER ends the match through GameOverORDead, which hands the outcome
 * to the solo or challenge result screen. The kill count lives only in the text of _killTxt:
 * HuntEffects writes it and isRoundClear parses it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Pairs a prefab index with the color that getplayerSkinColor picked for it.
/// </summary>
public class skinDetail
{
    public int index;
    public Color skinColor;
}
public class PlayUI : MonoBehaviour
{
    public static PlayUI Inst;
    public GameObject killObj, killImg;
    public Text _timerTxt, _killTxt, _coinTxt;
    public RectTransform challangeStartPanel;
    public Text challangeStartText;
    public List<Text> userNameList, userRankList;
    public HUDFollower followerPrefeb;
    public OPPPlayer opponentPrefeb;
    public GameObject _spinPrefeb;
    public List<vPlayer> PlayerPrefebs;
    public List<Color> playerClrs;
    public Shader _shader;
    public int soloSkinIndex, challengeSkinIndex;
    public RectTransform _TmpNameParent;
    public DirectionIndicator dirIndicatorPrefeb;
    public Material followerMainMat;

    /// <summary>
    /// SelectionUI and ResultUI set oppTotalPlayer from the round; playerRank is the local player's
    /// 1-based place, written by UpdateScoreCard.
    /// </summary>
    internal int oppTotalPlayer, playerRank;
    /// <summary>
    /// Seconds added to the next timer. ResultUI sets it to 30 in HideVideoBtn after a "watch"
    /// click and back to 0 on a result.
    /// </summary>
    internal int extraTime;
    internal bool isGameStart;
    internal List<vPlayerProperty> _playersList;
    internal List<HUDFollower> totalfollowers;
    long coin;
    bool rewardMagnetUse;
    int oppIndex;
    IEnumerator _timerRoutine;

    public bool isMagnetAvail;
    public Image magnetBtn;
    public Sprite[] magnetSprites;
    bool isSeeForMagnet;

    public static event Action<string> onResultDeclare;
    public static void OnResultDeclare(string id)
    {
        if (onResultDeclare != null)
            onResultDeclare(id);
    }

    internal vPlayer getPrefeb(int index)
    {
        return PlayerPrefebs[index];
    }

    private void Awake()
    {
        Inst = this;
        transform.localScale = Vector3.zero;
        totalfollowers = new List<HUDFollower>();
        _playersList = new List<vPlayerProperty>();

        soloSkinIndex = PlayerPrefs.GetInt("soloSkinIndex", 0);
        challengeSkinIndex = PlayerPrefs.GetInt("challengeSkinIndex", 0);
    }

    /// <summary>
    /// Colors are offset by one because playerClrs[0] belongs to the local player, so playerClrs
    /// needs one more entry than PlayerPrefebs. Without a custom index, each call takes the next
    /// prefab in turn: with three prefabs, successive calls return 0, 1, 2, 0.
    /// </summary>
    internal skinDetail getplayerSkinColor(bool islocalPlayer = false, int customOppIndex = -1)
    {
        skinDetail _skin = new skinDetail();
        if (islocalPlayer)
        {
            _skin.index = playerSkinIndex;
            _skin.skinColor = playerClrs[0];
        }
        else if (customOppIndex != -1)
        {
            _skin.index = customOppIndex;
            _skin.skinColor = playerClrs[customOppIndex + 1];
        }
        else
        {
            // The cursor wraps before use, so a value left past the end restarts at 0.
            if (oppIndex > PlayerPrefebs.Count - 1)
                oppIndex = 0;

            _skin.index = oppIndex;
            _skin.skinColor = playerClrs[oppIndex + 1];
            oppIndex++;
        }
        return _skin;
    }
    int playerSkinIndex
    {
        get
        {
            return GS.Inst._gameMode == GameMode.SingleMode ? soloSkinIndex : challengeSkinIndex;
        }
    }
    /// <summary>
    /// Adds extraTime once, then shows the remaining time and decrements once per real second.
    /// Example: 60 plus 30 shows "01 : 30" first; after 1 is shown, the value drops to 0 and the
    /// match ends one second later with isTimeUp set.
    /// </summary>
    IEnumerator TIMER(float _second)
    {
        _second += extraTime;
        while (true)
        {
            float minutes = Mathf.Floor(_second / 60);
            float seconds = Mathf.RoundToInt(_second % 60);
            _timerTxt.text = minutes.ToString("00") + " : " + seconds.ToString("00");
            _second--;

            yield return new WaitForSecondsRealtime(1f);
            if (_second <= 0)
            {
                GameOverORDead(isRoundClear, true);
                yield break;
            }
        }
    }

    internal bool isRoundClear
    {
        get
        {
            int _huntKills = 0;
            // A text that fails to parse counts as zero kills.
            int.TryParse(_killTxt.text, out _huntKills);
            Debug.LogWarning("HUNT => " + _huntKills);
            // These thresholds must match the texts in SetHuntText: 4 kills in round 0, 3 in
            // rounds 1 and 2, 2 in round 3, 1 in rounds 4 and 5. Any other round never clears.
            switch (ChallengeUI.Inst.RoundNumber)
            {
                case 0: // 1st Round
                    return _huntKills >= 4;
                case 1: // 2nd Round
                case 2: // 3d Round
                    return _huntKills >= 3;
                case 3: // Semi Final
                    return _huntKills >= 2;
                case 4: // Final
                case 5: // Last
                    return _huntKills >= 1;
                default:
                    return false;
            }
        }
    }
    /// <summary>
    /// Halts the local player and the timer before broadcasting "all". isWinner matters only in
    /// challenge mode, where ResultUI uses it to unlock the next round.
    /// </summary>
    internal void GameOverORDead(bool isWinner,bool isTimeUp = false)
    {
        HUDPlayer.Inst.playerInfo.isMoving = false;
        if (_timerRoutine != null)
            StopCoroutine(_timerRoutine);
        OnResultDeclare("all");
        GS.Inst.UpdateCameraSetup(true);
        if (GS.Inst._gameMode == GameMode.SingleMode)
        {
            SoloResultUI.Inst.UINavigation(true);
            SoloResultUI.Inst.SoloResult();
        }
        else
        {
            ResultUI.Inst.UINavigation(true);
            ResultUI.Inst.ChallangeResult(isWinner, isTimeUp);
        }
    }
    public void OnPlayingGame()
    {
        GS.Inst.ShowAI_Banner();
        GS.Inst.UpdateCameraSetup(true);
        rewardMagnetUse = false;
        magnetBtn.gameObject.SetActive(true);
        coin = 0;
        playerRank = 0;
        isGameStart = false;
        challangeStartPanel.localScale = Vector3.zero;
        _coinTxt.text = coin.ToString("#,0");
        _killTxt.text = "0";
        _timerTxt.text = string.Empty;
        transform.localScale = Vector3.one;
        _playersList = new List<vPlayerProperty>();
        ClearAllFollower();

        HUDPlayer.Inst.InitPlayer();
        _playersList.Add(HUDPlayer.Inst.playerInfo);
        if (_timerRoutine != null)
            StopCoroutine(_timerRoutine);

        // All rows are reset here; single mode then hides every row but the first, which lists the
        // local player as rank 1.
        for (int i = 0; i < userNameList.Count; i++)
        {
            userNameList[i].transform.parent.gameObject.SetActive(true);
            userNameList[i].text = string.Empty;
            userRankList[i].text = string.Empty;
        }
        if (GS.Inst._gameMode == GameMode.SingleMode)
        {
            killObj.SetActive(false);
            _timerRoutine = TIMER(GS.Inst._followUtility.soloTimer);
            StartCoroutine(_timerRoutine);

            userRankList[0].text = "1";
            userNameList[0].text = _playersList[0].playerName;

            for (int i = 0; i < userNameList.Count; i++)
            {
                if (i > 0)
                {
                    userNameList[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            killObj.SetActive(true);
            // Reads the first oppTotalPlayer entries of oppSelectedList, so that list must hold at
            // least that many indices.
            for (int i = 0; i < Inst.oppTotalPlayer; i++)
            {
                OPPPlayer opponent = Instantiate(opponentPrefeb);
                opponent.InitPlayer(ChallangePlayerUI.Inst.oppSelectedList[i]);
                _playersList.Add(opponent.playerInfo);
            }

            // In challenge mode the timer waits for OnChallangeStart, which also hides this panel.
            challangeStartPanel.localScale = Vector3.one;
            SetHuntText();
        }

        // The integer overload of Random.Range excludes the maximum, so with min 10 and max 20 the
        // count is 10 to 19.
        int followerCount = UnityEngine.Random.Range(GS.Inst._followUtility.minNumFollower, GS.Inst._followUtility.maxNumFollower);
        for (int i = 0; i < followerCount; i++)
        {
            HUDFollower follower = Instantiate(followerPrefeb);
            follower.Init(Vector3.one, false);
            totalfollowers.Add(follower);
        }
    }

    void SetHuntText()
    {
        switch (ChallengeUI.Inst.RoundNumber)
        {
            case 0: // 1st Round
                challangeStartText.text = "Hunt minimum 4 player and Go Next Round - 2"; 
                break;
            case 1: // 2nd Round
                challangeStartText.text = "Hunt minimum 3 player and Go Next Round - 3";
                break;
            case 2: // 3d Round
                challangeStartText.text = "Hunt minimum 3 player and Go Quater Final";
                break;
            case 3: // Semi Final
                challangeStartText.text = "Hunt minimum 2 player and Go Semi Final";
                break;
            case 4: // Final
                challangeStartText.text = "Hunt minimum 1 player and Go Final";
                break;
            case 5: // Last
                challangeStartText.text = "Hunt minimum 1 player and Collect more coins!";
                break;
        }
    }

    /// <summary>
    /// Matches by uniqueID but removes and destroys the given instance.
    /// </summary>
    internal void RemoveFollowerOnStart(HUDFollower arg)
    {
        if (totalfollowers.Exists(x => x.uniqueID == arg.uniqueID))
        {
            totalfollowers.Remove(arg);
            Destroy(arg.gameObject);
        }
    }

    public void OnChallangeStart()
    {
        // Challenge matches use the same soloTimer length as single mode, plus any extraTime.
        _timerRoutine = TIMER(GS.Inst._followUtility.soloTimer);
        StartCoroutine(_timerRoutine);

        challangeStartPanel.localScale = Vector3.zero;
        isGameStart = true;
        UpdateScoreCard();
    }

    internal void CoinShow()
    {
        // The match total on the HUD and the user's stored coin balance grow by the same amount.
        coin += GS.Inst._followUtility.coinAdd;
        GS.Inst.usercoins += GS.Inst._followUtility.coinAdd;
        _coinTxt.text = coin.ToString("#,0");
        iTween.PunchScale(_coinTxt.transform.parent.gameObject, Vector3.one * 1.5f, .5f);
    }

    public void OnUIClick(string str)
    {
        // Cleared on every click, so the flag is left set only by a magnet click that actually
        // requests a video.
        isSeeForMagnet = false;
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        switch (str)
        {
            case "magnet":
                if(!isMagnetAvail)
                {
                    if(GS.Inst.internetAvail)
                    {
                        isSeeForMagnet = true;
                        UnityadsManager.Inst.ShowRewarded();
                    }else
                    {
                        GS.Inst.ShowToastMsg("Please connect to internet!", 2);
                    }
                }
                else
                {
                    // Using the magnet consumes it. If the magnet came from a video, the button is
                    // hidden until OnPlayingGame shows it again.
                    isMagnetAvail = false;
                    HUDPlayer.Inst.EnableMagnet();
                    magnetBtn.sprite = magnetSprites[1];
                    if (rewardMagnetUse)
                    {
                        magnetBtn.gameObject.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Grants a magnet only when the pending video was requested from the magnet button; the flag
    /// is cleared in either case.
    /// </summary>
    internal void EnableMagnet()
    {
        if(isSeeForMagnet)
        {
            rewardMagnetUse = true;
            isMagnetAvail = true;
            magnetBtn.sprite = magnetSprites[0];
        }
        isSeeForMagnet = false;
    }

    internal void ClearAllFollower()
    {
        foreach (var f in totalfollowers)
        {
            Destroy(f.gameObject);
        }
        totalfollowers.Clear();
    }
    internal void SingleToHome()
    {
        transform.localScale = Vector3.zero;
        ClearAllFollower();
        OnResultDeclare("all");
        GS.Inst.MapGenerate();
    }
    internal HUDFollower GetClosestFollower(Transform source)
    {
        HUDFollower closest = null;
        float minDist = Mathf.Infinity;
        Vector3 currentPosition = source.position;

        foreach (var f in totalfollowers)
        {
            // Skips followers that are not steady, are stuck more than twice, or lose the random
            // roll. Range(0, 10) returns 0 to 9, so only a 9 skips, about one in ten. Squared
            // distances keep the same order without square roots. The result is null when nothing
            // qualifies.
            if (!f.isSteady || UnityEngine.Random.Range(0, 10) > 8 || f.stuckCount > 2)
                continue;

            Vector3 diff = (f.transform.position - currentPosition);
            float curDist = diff.sqrMagnitude;
            if (curDist < minDist)
            {
                minDist = curDist;
                closest = f;
            }
        }
        return closest;
    }


    internal vPlayerProperty GetClosestPlayer(vPlayerProperty sourcePlayer)
    {
        vPlayerProperty closest = null;
        // The search radius is 8 to 14 units plus the source's radius. Only players with no more
        // followers than the source count as targets, and null means none is in range.
        float minDist = UnityEngine.Random.Range(8, 15) + sourcePlayer.curRadius;
        Vector3 currentPosition = sourcePlayer.transform.position;

        foreach (var f in _playersList)
        {
            if (f == null || f.playerId == sourcePlayer.playerId)
                continue;

            if (f.followerList.Count > sourcePlayer.followerList.Count)
                continue;

            Vector3 diff = (f.transform.position - currentPosition);
            float curDist = diff.magnitude;
            if (curDist < minDist)
            {
                minDist = curDist;
                closest = f;
            }
        }
        return closest;
    }

    internal void UpdateScoreCard()
    {
        if (GS.Inst._gameMode == GameMode.SingleMode || _playersList.Count <= 0)
            return;

        // The lambda's arguments are swapped, so the sort runs from most followers to fewest.
        // List.Sort is not stable, so tied players may swap places.
        _playersList.Sort((y, x) => x.followerList.Count.CompareTo(y.followerList.Count));

        // Only the first three places get a row, but _count keeps counting so playerRank is still
        // set. Example: local 5 followers, A 8, B 2 gives A, local, B and playerRank 2.
        int _count = 0;
        for (int i = 0; i < _playersList.Count; i++)
        {
            if (_playersList[i] != null)
            {
                if (_count < 3)
                {
                    userRankList[_count].text = (_count + 1).ToString();
                    userNameList[_count].text = _playersList[i].playerName;
                }

                _count++;
                if(_playersList[i].isLocalPlayer)
                {
                    playerRank = _count;
                }
            }
        }
        for (int i = _count; i < userNameList.Count; i++)
        {
            userRankList[i].text = string.Empty;
            userNameList[i].text = string.Empty;
        }
    }

    internal void HuntEffects(int huntCount)
    {
        iTween.ShakeScale(killImg, Vector3.one * 2, 1);
        // This text is the match's kill state, read back by isRoundClear.
        _killTxt.text = huntCount.ToString();
    }
}
