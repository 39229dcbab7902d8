/*
 * Result screen for solo mode. SoloResult fills in the title and coin count and offers a
 * rewarded-video button when one is ready, otherwise a spin button. Every button string is stored
 * in videoState first, so HideVideoBtn knows whether to spawn the spin prefab or grant 30 seconds
 * of extra time. Play again and back both show an interstitial, close the screen and hand control
 * to PlayUI.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (AudioSource))]
public class SoloResultUI : MonoBehaviour {
    // Set Instance for Calling this Script in Another Script
    public static SoloResultUI Inst; 
    [Header ("UI Objects")]
    public Animator _anim;
    public Text _titleTxt, _coinTxt;
    public string videoState = string.Empty;
    public RectTransform backBtn;
    public RectTransform[] backLobbyRef;
    public GameObject watchBtn, spinBtn;
    AudioSource _audioSourceSFX;

    void Awake () {
        Inst = this;   
        _audioSourceSFX = GetComponent<AudioSource> ();
    }
    internal void UINavigation (bool isOpen = false) {
        // Each open or close clears videoState, so an earlier choice does not carry over.
        videoState = string.Empty;
        transform.localScale = Vector3.one;
        if (isOpen) {
            _anim.SetTrigger ("Open");
            GS.Inst.ShowAI_Banner ();
        } else {
            _anim.SetTrigger ("Close");
        }
    } 
    internal void SoloResult () {
        if (GS.Inst.isSound)
            _audioSourceSFX.Play ();
        // Extra time from an earlier reward is cleared before a new result.
        PlayUI.Inst.extraTime = 0;
        _coinTxt.text = PlayUI.Inst._coinTxt.text;
        _titleTxt.text = "TIME'S UP"; 
        bool readyReward = UnityadsManager.Inst.iSReadyReward;
        // backLobbyRef[0] holds the back button's position while the video buttons show;
        // HideVideoBtn moves it to backLobbyRef[1].
        backBtn.transform.position = backLobbyRef[0].position;
        watchBtn.SetActive (readyReward);
        spinBtn.SetActive (!readyReward);       
    }
    internal void HideVideoBtn () {
        watchBtn.SetActive (false);
        spinBtn.SetActive (false);
        backBtn.transform.position = backLobbyRef[1].position;
        if (videoState == "free") {
            // The spin prefab is parented under this screen, keeping its local layout.
            Instantiate (PlayUI.Inst._spinPrefeb, transform, false);
        }
        if (videoState == "watch") {
            PlayUI.Inst.extraTime = 30;
        }
    }
	// Call this method for UI Interation
	public void OnUIClick (string str) {  
        // Every click, back and playagain included, overwrites videoState.
        videoState = str;
		GS.Inst.PlaySFX (GS.GameSFX.BUTTONCLICK);
		switch (str) {
            case "playagain":
                GS.Inst.ShowAI_Interstitial ();
                UINavigation (false);
                GS.Inst.MapGenerate ();
                PlayUI.Inst.OnPlayingGame ();
                HomeUI.Inst.eventSystem.SetActive (false);
                break;
            case "watch": 
            // Both watch and free go through the rewarded ad; only videoState tells them apart
            // later.
            case "free":
                if(GS.Inst.internetAvail){                
                    UnityadsManager.Inst.ShowRewarded ();
                }else{
                    GS.Inst.ShowToastMsg ("Please connect to internet!");
                }
                break;
            case "back":
                GS.Inst.ShowAI_Interstitial ();
                UINavigation (false);
                PlayUI.Inst.SingleToHome ();
                HomeUI.Inst.UINavigation (true);
                HomeUI.Inst.eventSystem.SetActive (false);//for closing event system
                // Cleared so extra time granted here is not kept after returning home.
                PlayUI.Inst.extraTime = 0;
                break;
		}
	}  
    //Use this for unable the event system while prev ui is on animation
    public void HideUI(){
        HomeUI.Inst.eventSystem.SetActive(true);  
        transform.localScale = new Vector3(1,0,0);
    }
}
