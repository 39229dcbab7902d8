/*
 * Skin shop that cycles through skinObjs, shows whether each skin is owned, equipped or locked,
 * and buys or equips it. Owned indices are kept as a comma-separated string under
 * purchasedCharacter in PlayerPrefs. UpdateSkinAvatar sets skinState, which the select action
 * reads to choose between equipping and buying. Skins 1 to 5 cost coins and skins 6 to 9 need a
 * ChallengeUI entry equal to "clear". The equipped index is held in PlayUI.Inst.soloSkinIndex and
 * in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SkinUI : MonoBehaviour {
    // Set Instance for Calling this Script in Another Script
    public static  SkinUI Inst; 
    [Header ("UI Objects")]
    public Animator _anim; 
    public InputField _nameField;
    public Text coinTxt, chooseTxt;
    public Button selectBtn;
    public GameObject[] skinObjs;
    public Sprite[] selectOptions;
    public List<string> purchasedCharacter;
    int skin;
	string skinState;
    void Awake () {
        Inst = this;         
        purchasedCharacter = new List<string>();
        // The default "0" splits into a one-item list, so skin 0 is owned on a fresh install; a
        // stored "0,2,6" gives three owned skins.
        string purchased = PlayerPrefs.GetString ("purchasedCharacter", "0");
        purchasedCharacter = purchased.Split (',').ToList ();
    }

    internal void UINavigation (bool isOpen = false) {
        transform.localScale = Vector3.one;
        if (isOpen) {
            _anim.SetTrigger ("Open");
            GS.Inst.ShowAI_Banner (); // It will handle Destroy
            //Open UI Animation and UINavigation
        } else {
            _anim.SetTrigger ("Close");
        }
        // Opening and closing both refresh the preview and the name field from current state.
        UpdateSkinAvatar ();
        _nameField.text = GS.Inst.userName;
    }
	// Call this method for UI Interation
	public void OnUIClick (string str) {  
		GS.Inst.PlaySFX (GS.GameSFX.BUTTONCLICK);
		switch (str) {
            case "updatefiled":
                // Only spaces are trimmed from the ends, and the result is written back so the
                // field shows what was stored.
                GS.Inst.userName = _nameField.text.Trim (' ');
                _nameField.text = GS.Inst.userName;
                break;
            case "close": 
                UINavigation (false);
                HomeUI.Inst.UINavigation (true);
                HomeUI.Inst.eventSystem.SetActive(false);
                break;
            case "next":
                // The index wraps at both ends: next from the last skin goes to 0, and prev from 0
                // goes to the last.
                skin++;
                if (skin > skinObjs.Length - 1) {
                    skin = 0;
                }
                UpdateSkinAvatar ();
                break;
            case "prev":
                skin--;
                if (skin < 0) {
                    skin = skinObjs.Length - 1;
                }
                UpdateSkinAvatar ();
                break;
            case "select":
                // skinState comes from the last UpdateSkinAvatar; an equipped skin's button is not
                // interactable, so only the select and buy states get here.
                if (skinState == "select") { //if player select and equipped a item 
                    assignSkin (skin); //index of icons <----ICONS
                    UpdateSkinAvatar ();
                } else { //if player select and not have coin 
                    switch (skin) { 
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            // The price is 500 times the index, e.g. skin 3 costs 1500; the check
                            // allows spending coins down to exactly zero.
                            int needCoins = skin * 500;
                            if (GS.Inst.usercoins >= needCoins) {
                                purchasedCharacter.Add (skin.ToString ());
                                GS.Inst.usercoins -= needCoins;
                                UpdateSkinAvatar ();
                            } else {
                                GS.Inst.ShowToastMsg ("Not enough coin to unlock!");
                            }
                            break;
                        case 6: //cut in<----ICONS
                            // Challenge unlocks use fixed slots: skin 6 reads slot 1, skin 7 slot
                            // 3, skin 8 slot 4 and skin 9 slot 5.
                            if (ChallengeUI.Inst.challangeList[1] == "clear") {
                                purchasedCharacter.Add (skin.ToString ());
                                UpdateSkinAvatar ();
                            } else {
                                GS.Inst.ShowToastMsg ("Requirements not fullfil to unlock!");
                            } 
                            break;
                        case 7: //shorary <----ICONS
                            if (ChallengeUI.Inst.challangeList[3] == "clear") {
                                purchasedCharacter.Add (skin.ToString ());
                                UpdateSkinAvatar ();
                            } else {
                                GS.Inst.ShowToastMsg ("Requirements not fullfil to unlock!");
                            }
                            break;
                        case 8: //silky<----ICONS
                            if (ChallengeUI.Inst.challangeList[4] == "clear") {
                                purchasedCharacter.Add (skin.ToString ());
                                UpdateSkinAvatar ();
                            } else {
                                GS.Inst.ShowToastMsg ("Requirements not fullfil to unlock!");
                            }
                            break;
                        case 9://hoodie<----ICONS
                            if (ChallengeUI.Inst.challangeList[5] == "clear") {
                                purchasedCharacter.Add (skin.ToString ());
                                UpdateSkinAvatar ();
                            } else {
                                GS.Inst.ShowToastMsg ("Requirements not fullfil to unlock!");
                            }
                            break;
                    } 
                    // The list is saved after every buy attempt, whether or not it changed.
                    PlayerPrefs.SetString ("purchasedCharacter", string.Join (",", purchasedCharacter.ToArray ()));
                    PlayerPrefs.Save ();
                } 
                break; 
		}
	} 
    void UpdateSkinAvatar () { 
        coinTxt.text = GS.Inst.usercoins.ToString ();
        chooseTxt.text = "";
        selectBtn.interactable = true;
        for (int i = 0; i < skinObjs.Length; i++) {
            skinObjs[i].SetActive (i == skin);
        }
        // Ownership compares strings, so an index must match its ToString form.
        if (purchasedCharacter.Exists (x => x == (skin.ToString ()))) {
            skinState = "select";
            // selectOptions[0], [1] and [2] are the select, selected and buy sprites.
            selectBtn.GetComponent<Image> ().sprite = selectOptions[0];
            // An owned skin matching the equipped index gets the selected sprite and a disabled
            // button.
            if (skin == PlayUI.Inst.soloSkinIndex) {
                selectBtn.GetComponent<Image> ().sprite = selectOptions[1];
                skinState = "selected";
                selectBtn.interactable = false;
            }
        } else {
            selectBtn.GetComponent<Image> ().sprite = selectOptions[2];
            skinState = "buy";
            int needCoins;
            switch (skin) {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    // The price text follows the same 500-per-index rule as the purchase branch.
                    needCoins = skin * 500;
                    chooseTxt.text = needCoins + " coins for unlock";
                    break;
                case 6:
                    chooseTxt.text = "Clear round 2 for unlock";
                    break;
                case 7:
                    chooseTxt.text = "Clear quater final for unlock";
                    break;
                case 8:
                    chooseTxt.text = "Clear semi final for unlock";
                    break;
                case 9:
                    chooseTxt.text = "Clear final for unlock";
                    break;
            }
        }
    }
    void assignSkin (int skinIndex) {
        PlayUI.Inst.soloSkinIndex = skinIndex;
        // Saved at once so the equipped skin is kept across restarts.
        PlayerPrefs.SetInt ("soloSkinIndex", PlayUI.Inst.soloSkinIndex);
        PlayerPrefs.Save ();
    }
    //Use this for unable the event system while prev ui is on animation
    public void HideUI(){
        HomeUI.Inst.eventSystem.SetActive(true);  
        transform.localScale = new Vector3(1,0,0);
        // Ownership is saved again whenever the panel is hidden.
        PlayerPrefs.SetString ("purchasedCharacter", string.Join (",", purchasedCharacter.ToArray ()));
        PlayerPrefs.Save (); 
    }
}
