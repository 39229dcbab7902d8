/*
 * Settings panel that flips GS.Inst's sound, vibration and music flags from button strings. It
 * mirrors them in the "off" icons and in the background audio mute. Opening plays the Open
 * animation and requests a banner, and a repeating coroutine destroys the banner every half second
 * while the panel is open. Closing hands over to HomeUI and disables its event system until HideUI
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour {
    // Set Instance for Calling this Script in Another Script
    public static SettingUI Inst;
    public GameObject musicOff, soundOff, vibrationOff;
    public Animator _anim;
    public NativeAdScene _nativeAds;
    bool isUIOpen;
    void Awake () {
        Inst = this;
        // The native ad object starts scaled to zero, so it is hidden.
        _nativeAds.transform.localScale = Vector3.zero;
    } 
    void Start () {
        SFXUpdate ();    
        StartCoroutine (HideBannerRoutine ());
    }

    internal void UINavigation (bool isOpen = false) {
        // Scale is restored to one before the animation, since HideUI collapses it.
        transform.localScale = Vector3.one;
        isUIOpen = isOpen;
        if (isOpen) {
            _anim.SetTrigger ("Open");
            GS.Inst.ShowAI_Banner ();
            //Open UI Animation and UINavigation
        } else {
            _anim.SetTrigger ("Close");
        }
    }

    //For hiding banner
    IEnumerator HideBannerRoutine () {
        while (true) {
            if (isUIOpen) {
                GS.Inst.DestroyAI_Banner ();
            }
            // A realtime wait keeps polling even when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime (0.5f);
        }
    }
    
	// Call this method for UI Interation
	public void OnUIClick (string str) {  
		GS.Inst.PlaySFX (GS.GameSFX.BUTTONCLICK);
        switch (str) {
            case "sound":
                GS.Inst.isSound = !GS.Inst.isSound;
                break;
            case "vibrate":
                GS.Inst.isVibrate = !GS.Inst.isVibrate;
                break;
            case "music":
                GS.Inst.isMusic = !GS.Inst.isMusic;
                break;
            case "removeads":
                // These cases only play the click sound and refresh the icons.
                break;
            case "restoreads":                
                break;
            case "close":
                UINavigation (false);
                HomeUI.Inst.UINavigation (true);
                HomeUI.Inst.eventSystem.SetActive (false);
                break;
        }
		// Runs for every string, unknown ones included, so the icons always match the flags.
		SFXUpdate ();
	}  
    void SFXUpdate () {
        musicOff.SetActive (!GS.Inst.isMusic);
        soundOff.SetActive (!GS.Inst.isSound);
        vibrationOff.SetActive (!GS.Inst.isVibrate);
        GS.Inst.BGSFX.mute = !GS.Inst.isMusic;
    }
    //Use this for unable the event system while prev ui is on animation
    public void HideUI(){
        HomeUI.Inst.eventSystem.SetActive(true);  
        // A y scale of zero hides the panel without deactivating it, so the banner coroutine keeps
        // running.
        transform.localScale = new Vector3(1,0,0);
    }
}
