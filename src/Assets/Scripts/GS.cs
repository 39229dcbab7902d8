/*
 * Persistent singleton that other scripts reach through GS.Inst, so its Awake must run before they
 * use it. Awake loads the player name, coins and the sound, music and vibrate switches from
 * PlayerPrefs, and SaveData writes them back on pause or quit. Start builds the map, which resets
 * the local player, and puts the canvas in camera mode. Robot names are handed out from a copy of
 * the name list that each new map refills. The class also wraps sound effects, toasts, ad calls,
 * Bezier sampling, hex colour parsing and world-to-canvas conversion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using ToastPlugin;

/// <summary>
/// Serializable so the inspector can edit these values through _followUtility.
/// </summary>
[Serializable]
public class FollowerProperties
{
    public float magneticRadius;
    public int soloTimer;
    public long coinAdd;
    public int minNumFollower, maxNumFollower;
    public float xBoundariesMin, xBoundariesMax;
    public float zBoundariesMin, zBoundariesMax;
    public float minFollow, maxFollow;
    public float jumpSpeed;
}

public class GS : MonoBehaviour
{
    public static GS Inst;
    internal bool isSound, isMusic, isVibrate;

    public AudioClip[] _Clips, _BgClips;
    public Canvas _UICanvas;
    public AudioSource SFX, BGSFX;
    public GameObject mapPrefeb;
    public SpriteRenderer firstHuntPrefeb;
    public Sprite[] _sprites;
    public FollowerProperties _followUtility;

    internal GameMode _gameMode;

    /// <summary>
    /// Indexes into _Clips for PlaySFX.
    /// </summary>
    internal static class GameSFX
    {
        internal const int BUTTONCLICK = 0;
    }

    public string userName;
    public long usercoins;
    public List<string> roboNameList;
    internal List<string> tmproboNameList;

    private void Awake()
    {
        Inst = this;
        DontDestroyOnLoad(gameObject);

        userName = PlayerPrefs.GetString("userName", "Guest007");
        // Coins are stored as a string because PlayerPrefs has no long type. The fallback is the
        // inspector value of usercoins, and a non-numeric stored string makes long.Parse throw
        // here.
        usercoins = long.Parse(PlayerPrefs.GetString("usercoins", usercoins.ToString()));
        // All three switches default to on (1) when nothing has been saved yet.
        isSound = PlayerPrefs.GetInt("sound", 1) == 1;
        isMusic = PlayerPrefs.GetInt("music", 1) == 1;
        isVibrate = PlayerPrefs.GetInt("vibrate", 1) == 1;
    }

    /// <summary>
    /// Draws a random name and removes it from tmproboNameList, so names don't repeat until
    /// MapGenerate refills the pool. On an empty list, Random.Range(0, 0) returns 0 and the
    /// indexing throws.
    /// </summary>
    internal string robotName
    {
        get {
            string randomName = tmproboNameList[UnityEngine.Random.Range(0, tmproboNameList.Count)];
            tmproboNameList.Remove(randomName);
            return randomName;
        }
    }

    void Start()
    {
        MapGenerate();
        UpdateCameraSetup(false);
    }

    IEnumerator coroutine;
    GameObject map;

    /// <summary>
    /// Overlay mode draws the UI over everything without a camera. Camera mode needs worldCamera
    /// set to the main camera so the canvas renders through it.
    /// </summary>
    internal void UpdateCameraSetup(bool isOverlay)
    {
        if (isOverlay)
        {
            _UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }
        else
        {
            _UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
            _UICanvas.worldCamera = CameraController.Inst.MainCamera;
        }
    }

    /// <summary>
    /// The old map is destroyed at the end of the frame and the name pool is refilled first. The
    /// new map is then instantiated and activated before LocalPlayerReset runs, so components on it
    /// have already woken when the player resets.
    /// </summary>
    public void MapGenerate()
    {
        if(map != null)
        {
            Destroy(map);
        }

        tmproboNameList = new List<string>(roboNameList);

        map = Instantiate(mapPrefeb);
        map.SetActive(true);
        HUDPlayer.Inst.LocalPlayerReset();

        // Only picks a random background clip; BGSFX.Play is not called here.
        BGSFX.clip = _BgClips[UnityEngine.Random.Range(0, _BgClips.Length)];
    }

    internal void PlaySFX(int id = 0)
    {
        // With sound off this does nothing; otherwise id must be a valid index into _Clips.
        if (isSound)
        {
            SFX.clip = _Clips[id];
            SFX.Play();
        }
    }

    internal void ShowToastMsg(string str, int duration = 2)
    {
        ToastHelper.ShowToast(str, duration);
    }

    /// <summary>
    /// Saving on pause matters on mobile, where an app killed from the background may never receive
    /// OnApplicationQuit.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveData();
        }
    }

    private void OnApplicationQuit()
    {
        SaveData();
    }

    private void SaveData()
    {
        PlayerPrefs.SetString("userName", userName);
        PlayerPrefs.SetString("usercoins", usercoins.ToString());
        PlayerPrefs.SetInt("sound", isSound ? 1 : 0);
        PlayerPrefs.SetInt("music", isMusic ? 1 : 0);
        PlayerPrefs.SetInt("vibrate", isVibrate ? 1 : 0);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Expects eight hex digits in RRGGBBAA order with no leading '#'; for example, "FF000080"
    /// gives red at alpha 128. A shorter string makes Substring throw and a bad digit makes Parse
    /// throw; both are caught and return white.
    /// </summary>
    internal Color HexToColor(string hex)
    {
        try
        {
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
            return new Color32(r, g, b, a);
        }
        catch
        {
            Debug.LogWarning("Something Wrong with parse string to Hex !!");
            return Color.white;
        }
    }

    #region Bezier
    /// <summary>
    /// Samples a cubic Bezier through the first four points into segmentsCount points. Both
    /// endpoints are included because t runs from 0 to 1 inclusive; for example, 20 segments give t
    /// = 0, 1/19, …, 1. Fewer than four points throws.
    /// </summary>
    public List<Vector3> AddCurve(List<Vector3> points, int segmentsCount = 20)
    {
        List<Vector3> points2= new List<Vector3>();

        for (int i = 0; i < segmentsCount; i++)
        {
            float t = i / (float)(segmentsCount - 1);
            Vector3 point = CalculateBezierPoint(t, points[0], points[1], points[2], points[3]);
            points2.Add(point);
        }
        return points2;
    }

    /// <summary>
    /// Bernstein form: the weights (1-t)^3, 3(1-t)^2 t, 3(1-t)t^2 and t^3 sum to 1, so t = 0
    /// returns p0 and t = 1 returns p3, while p1 and p2 only pull the curve.
    /// </summary>
    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;

        return p;
    }

    #endregion

    #region Internet

    public bool internetAvail
    {
        get{
            // Reports only whether a network route exists, not whether any server answers.
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
    #endregion

    /// <summary>
    /// translate Unity World Space position to Screen Position.
    /// </summary>
    /// <param name="canvas">UI Canvas</param>
    /// <param name="canvasRect">Rect of UI Canvas</param>
    /// <param name="camera">camera using for UI Canvas</param>
    /// <param name="position">position Unity World, Screen.</param>
    internal Vector2 WorldToCanvasPosition(Canvas canvas, RectTransform canvasRect, Camera camera, Vector3 position)
    {
        // Projects through the camera to pixels, then into the canvas rect's local space; an
        // overlay canvas needs a null camera for that second step. The local point is then turned
        // back into a world position on the canvas.
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(camera, position);
        Vector2 result;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, screenPos, canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : camera, out result);

        return canvas.transform.TransformPoint(result);
    }

    /// <summary>
    /// Gives the target number of players remaining for a round: 6 at round 0 down to 2 at round 5.
    /// Rounds 2 and 3 both give 4, and any other value, including negatives, gives 1.
    /// </summary>
    public static int getTargetTotalPlayer(int roundNumber)
    {
        switch(roundNumber)
        {
            case 0: return 6;
            case 1: return 5;
            case 2:
            case 3: return 4;
            case 4: return 3;
            case 5: return 2;
            default: return 1;
        }
    }

    /// <summary>
    /// Animator parameter names; OPPPlayer passes GS.Walk to SetFloat.
    /// </summary>
    internal const string Idle = "Idle", Walk = "Walk", Run = "Run", Dance = "Dance";

    /// <summary>
    /// Uses the Facebook interstitial when one is loaded, otherwise falls back to AdMob.
    /// </summary>
    internal void ShowAI_Interstitial()
    {
        if (FacebookadsManager.Inst.isInterstitialLoaded)
        {
            FacebookadsManager.Inst.ShowInterstitial();
        }
        else
        {
            AdmobManagar.Inst.ShowInterstitial();
        }
    }

    internal void ShowAI_Banner()
    {
        AdmobManagar.Inst.ShowBanner(GoogleMobileAds.Api.AdPosition.Bottom);
    }

    internal void DestroyAI_Banner()
    {
        AdmobManagar.Inst.HideBanner();
    }
}
