using UnityEngine;

[System.Serializable]
public class prizeType{
    public string prizeName;
    public int prize;
}
public class SplashUI : MonoBehaviour {
    // Set Instance for Calling this Script in Another Script
    public static  SplashUI Inst; 
	// Use this for initialization
	void Awake () {
        Inst = this;
	}
    void Start () {
        // Runs in Start, after every Awake has set its Inst.
        HomeUI.Inst.UINavigation (true);//for avoiding homeui start issue
    }
}
