/*
 * Per-player state shared by the local player and AI opponents. InitPlayerProperty builds the
 * avatar, colours and name label for the round. Followers join through AddFollower and leave
 * through RemoveFollower, and their list order places them in concentric rings. The outermost ring
 * in use sets the indicator size, the avatar scale and, for the local player, the camera field of
 * view. When a player loses its last follower, the taker's TransferFollower broadcasts the loser's
 * id through PlayUI, and DestroyPlayer reacts to that id or to "all".
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[Serializable]
public class vPlayerProperty : MonoBehaviour
{
    internal string playerName;
    public bool isMoving = false;
    public bool isLocalPlayer = false;

    public Transform mainAvatarParent;
    public Transform _Indicator;
    public Rigidbody _rigidbody;
    public vBoundary _playerboundary;
    public vPlayer _player;
    public Vector3 currentDir;
    public Vector3 startPos;
    public Vector3 indicatorScale;

    public SpriteRenderer playerArrow;
    public TextMeshPro textName;
    public TextMeshPro playerFollow;
    public Transform originalnameFollow;

    public MeshRenderer[] _meshArray;

    CapsuleCollider _playerCapsule;
    internal DirectionIndicator _dirIndicator;
    internal playerProperties _playerProperty;
    internal List<HUDFollower> followerList;

    internal skinDetail skinInfo;
    internal int huntCount = 0, curRadius = 0;

    internal string playerId;

    /// <summary>
    /// A follower's place in the ring layout: its index within the ring, the number of slots in
    /// that ring, and the ring number counted from 0.
    /// </summary>
    class RingSlot
    {
        public int index, totalIndex, radius;
    }

    private void Awake()
    {
        // A fresh GUID per instance identifies this player in result broadcasts.
        playerId = System.Guid.NewGuid().ToString();
        _playerProperty = new playerProperties();
        followerList = new List<HUDFollower>();
        _playerCapsule = GetComponent<CapsuleCollider>();

        // Removed again in OnDisable; Awake runs once, so a re-enabled player is not subscribed
        // again.
        PlayUI.onResultDeclare += DestroyPlayer;

        if (isLocalPlayer)
        {
            textName.transform.localScale = Vector3.zero;
        }
    }

    private void OnDisable()
    {
        PlayUI.onResultDeclare -= DestroyPlayer;
    }

    /// <summary>
    /// True only with strictly more than minFollower followers, e.g. 6 with the default of 5.
    /// </summary>
    internal bool isMinimumFollower
    {
        get
        {
            return followerList.Count > _playerProperty.minFollower;
        }
    }

    /// <summary>
    /// "all" ends the round for everyone: the local player keeps its object but hides its indicator
    /// and label, freezes physics and drops its avatar, while opponents shrink away. A matching id
    /// means this player lost. Locally that goes to PlayUI's game-over path; an opponent is first
    /// removed from the player list.
    /// </summary>
    private void DestroyPlayer(string id)
    {
        if(id == "all")
        {
            textName.text = string.Empty;

            if (isLocalPlayer)
            {
                _Indicator.localScale = Vector3.zero;
                _rigidbody.isKinematic = true;
                textName.transform.localScale = Vector3.zero;

                if(_player != null)
                {
                    Destroy(_player.gameObject);
                }
            }
            else
            {
                DestroyPlayer();
            }
        }
        else if(id == playerId)
        {
            textName.text = string.Empty;

            if (isLocalPlayer)
            {
                PlayUI.Inst.GameOverORDead(false, false);
            }
            else
            {
                PlayUI.Inst._playersList.Remove(this);
                DestroyPlayer();
            }
        }
    }

    /// <summary>
    /// Nulling _player stops Update and OPPPlayer steering at once. The colliders are disabled so
    /// nothing hits the player during the one-second shrink before ClearPlayer.
    /// </summary>
    private void DestroyPlayer()
    {
        _player = null;
        _playerCapsule.enabled = false;
        _playerboundary.GetComponent<Collider>().enabled = false;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 1f, "easetype", iTween.EaseType.easeOutBounce));
        Invoke("ClearPlayer", 1f);
    }

    private void ClearPlayer()
    {
        // The indicator lives under PlayUI's canvas, not this object, so it needs its own Destroy;
        // only opponents reach here, and each one owns an indicator.
        Destroy(_dirIndicator.gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Resets per-round state and builds the avatar. customIndex is passed through to PlayUI's skin
    /// choice, with -1 as the default.
    /// </summary>
    public void InitPlayerProperty(int customIndex = -1)
    {
        if (isLocalPlayer)
        {
            playerFollow.text = string.Empty;
        }

        huntCount = 0;
        isMoving = false;

        // A fresh playerProperties restores the default tuning, and followerList is replaced, so
        // followers from an earlier round are forgotten rather than released.
        _playerProperty = new playerProperties();
        currentDir = Vector3.forward;

        // HUD
        indicatorScale = new Vector3(2.5f, 1, 2.5f);

        followerList = new List<HUDFollower>();
        _playerboundary.PropertyReference(this);

        _Indicator.localScale = indicatorScale;
        // Mass starts at initMass (20); AddFollower and RemoveFollower change it by 1 per
        // follower.
        _rigidbody.mass = _playerProperty.initMass;
        _rigidbody.isKinematic = false;

        skinInfo = PlayUI.Inst.getplayerSkinColor(isLocalPlayer, customIndex);
        Color skinColor = skinInfo.skinColor;

        _player = Instantiate(PlayUI.Inst.getPrefeb(skinInfo.index), mainAvatarParent);
        _player.gameObject.SetActive(true);
        _player.PropertyReference(this);

        for (int i = 0; i < _meshArray.Length; i++)
        {
            Color getMeshColor = skinColor;
            // The first mesh is drawn at 30% opacity and the rest opaque, each with its own new
            // material. playerArrow ends up with the last mesh's colour.
            getMeshColor.a = i == 0 ? 0.3f : 1f;

            _meshArray[i].material = new Material(Shader.Find("Legacy Shaders/Transparent/Diffuse"));
            _meshArray[i].material.color = getMeshColor;

            if (isLocalPlayer)
            {
                playerArrow.color = getMeshColor;
                textName.transform.localScale = Vector3.one;
            }
        }

        // Opponents draw from GS's per-map name pool, so each name is used at most once per map.
        playerName = isLocalPlayer ? GS.Inst.userName : GS.Inst.robotName;
        textName.color = skinInfo.skinColor;
        textName.text = playerName;

        if (!isLocalPlayer)
        {
            _dirIndicator = Instantiate(PlayUI.Inst.dirIndicatorPrefeb, PlayUI.Inst._TmpNameParent);
            _dirIndicator.playerName.color = skinInfo.skinColor;
            _dirIndicator.arrowImg.color = skinInfo.skinColor;
            _dirIndicator.playerName.text = playerName;
        }

        // A per-player copy, so setting this avatar's texture leaves the shared follower material
        // unchanged.
        followerCommonMat = Instantiate(PlayUI.Inst.followerMainMat);
        followerCommonMat.mainTexture = _player.followerTex;
    }

    internal Material followerCommonMat;
    private void Update()
    {
        if(_player == null)
        {
            return;
        }

        UpdateTextName();
        UpdatePlayerCircleBoundary();
    }

    /// <summary>
    /// Aiming at a point mirrored away from the camera makes the label face the same way the camera
    /// does, so the text reads forwards.
    /// </summary>
    private void UpdateTextName()
    {
        Vector3 pos = Vector3.one;

        textName.transform.LookAt(textName.transform.position - (CameraController.Inst.MainCamera.transform.position - textName.transform.position));
        // Return if player is local player
        if (isLocalPlayer)
        {
            return;
        }

        // Updating other player
        pos = CameraController.Inst.MainCamera.WorldToViewportPoint(transform.position);
        textName.transform.localScale = Vector3.one;
        _dirIndicator.transform.localScale = Vector3.one;

        // WorldToViewportPoint gives x from 0 to 1 across the screen and z as the distance in
        // front of the camera. An opponent counts as visible only when horizontally on screen and
        // 5 to 45 units away; y is not checked.
        bool isVisible = pos.x > 0 && pos.x < 1 && pos.z > 5 && pos.z < 45;
        if (isVisible)
        {
            _dirIndicator.transform.localScale = Vector3.zero;

            textName.transform.position = originalnameFollow.position;
            textName.transform.LookAt(textName.transform.position - (CameraController.Inst.MainCamera.transform.position - textName.transform.position));
        }
        else
        {
            textName.transform.localScale = Vector3.zero;

            if (_dirIndicator != null)
            {
                pos.x = Mathf.Clamp01(pos.x);
                // Distance becomes a vertical anchor in two linear pieces: 5–15 maps to 0–0.5 and
                // 15–45 maps to 0.5–1. For example, z 10 gives 0.25 and z 30 gives 0.75; under 5,
                // including behind the camera, gives 0, and beyond 45 gives 1.
                pos.z = pos.z < 5 ? 0 : pos.z < 15 ? (pos.z - 5) / 20 : pos.z < 45 ? 0.5f + (pos.z - 15) / 60 : 1;
                Vector2 posEdit = new Vector2(pos.x, pos.z);
                _dirIndicator._rect.anchorMin = posEdit;
                _dirIndicator._rect.anchorMax = posEdit;
            }
        }
    }

    /// <summary>
    /// Starting at 10 means the first resize shows the ring sprite only if the ring is already
    /// above 10; after that, any increase shows it.
    /// </summary>
    int prvRadius = 10;
    private void UpdatePlayerCircleBoundary()
    {
        if (followerList.Count < 1)
        {
            _Indicator.localScale = indicatorScale;
            return;
        }

        //  Circle indicator scale Changer
        if (_Indicator.GetComponent<iTween>() == null)
        {
            RingSlot getData = lastRingSlot;

            // With the defaults, ring 2 gives a scale of 2.5 + 2 × 1.4 = 5.3 on x and z, and a
            // local field of view of 70 + 2 × 2 = 74.
            float scale = indicatorScale.x + (getData.radius * _playerProperty.indicatorScaleAdd);
            iTween.ScaleTo(_Indicator.gameObject, iTween.Hash("scale", new Vector3(scale, 1, scale), "time", 0.5f));

            // Cam zoom out when more follower magnet
            if (isLocalPlayer)
            {
                CameraController.Inst.MainCamera.fieldOfView = _playerProperty.initCamFov + (_playerProperty.CamFactor * getData.radius);
                if (getData.radius > prvRadius)
                {
                    AnimationSHOW(1);
                }
            }

            prvRadius = getData.radius;
        }

        //  Player Scale Changer
        if (_player.GetComponent<iTween>() == null)
        {
            // The scale offset grows by 0.06 per ring with the defaults, e.g. ring 3 adds 0.18.
            _player.UpdateScale(_playerProperty.playerScaleFactor * lastRingSlot.radius);
        }
    }

    RingSlot lastRingSlot
    {
        get
        {
            // The last follower's ring is the outermost ring in use.
            return GetRingSlot(followerList.Count - 1);
        }
    }

    /// <summary>
    /// Places a follower by its list position. The angle is index × 2π / the number of slots in its
    /// ring, and the distance is initRadius + radiusAdd × ring. With the defaults, ring 0 has 7
    /// slots at 0.9 units and ring 1 has 14 slots at 1.85.
    /// </summary>
    internal Vector3 getFollowerOriginalOffset(HUDFollower arg)
    {
        int findIndex = followerList.FindIndex(x => x.uniqueID == arg.uniqueID);
        RingSlot result = GetRingSlot(findIndex);

        arg.radiusIndex = result.radius;
        // curRadius holds the ring of the most recently placed follower, not necessarily the
        // outermost.
        curRadius = arg.radiusIndex;

        float angle = result.index * Mathf.PI * 2 / result.totalIndex;
        return new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * (_playerProperty.initRadius + (_playerProperty.radiusAdd * result.radius));
    }

    /// <summary>
    /// Called on the player that took the last follower from player. It plays the hunt effects, and
    /// any followers still in player's list start following this player's boundary. It then
    /// broadcasts player's id so that player is removed.
    /// </summary>
    internal void TransferFollower(vPlayerProperty player)
    {
        GS.Inst.PlaySFX(1);
        FirstHuntAnimation();

        foreach (HUDFollower getObj in player.followerList)
        {
            iTween.PunchScale(getObj.gameObject, Vector3.one * 0.5f, 1.5f);
            getObj.PlayerFollow(_playerboundary);
        }
        PlayUI.OnResultDeclare(player.playerId);
    }

    public void AddFollower(HUDFollower arg)
    {
        
        // A uniqueID already in the list is ignored, so mass and counters change only for new
        // followers.
        if (!followerList.Exists(x => x.uniqueID == arg.uniqueID))
        {
            followerList.Add(arg);

            if (_rigidbody != null)
            {
                _rigidbody.mass += 1;
            }

            if (isLocalPlayer)
            {
                PlayUI.Inst.CoinShow();
                // "#,0" adds group separators, e.g. 1234 shows as 1,234 where the culture uses
                // commas.
                playerFollow.text = followerList.Count.ToString("#,0");
            }
            else
            {
                _dirIndicator.followerCount.text = followerList.Count.ToString("#,0");
            }
        }
    }

    public void RemoveFollower(vBoundary _boundary, HUDFollower arg)
    {
        if (followerList.Exists(x => x.uniqueID == arg.uniqueID))
        {
            iTween.PunchScale(arg.gameObject, Vector3.one * 0.5f, 2);
            followerList.Remove(arg);

            if (_rigidbody != null)
            {
                _rigidbody.mass -= 1;
            }

            if (isLocalPlayer)
            {
                playerFollow.text = followerList.Count.ToString("#,0");
            }
            else
            {
                if(_dirIndicator != null)
                {
                    _dirIndicator.followerCount.text = followerList.Count.ToString("#,0");
                }
            }


            // update follower HUD
            foreach (HUDFollower getObj in followerList)
            {
                getObj.UpdateFollowPlayer(this);
            }

            // Losing the last follower eliminates this player in favour of the player behind
            // _boundary.
            if(followerList.Count == 0)
            {
                GS.Inst.ShowToastMsg(_boundary._detail.playerName + " Eliminate " + playerName, 2);
                _boundary._detail.TransferFollower(this);
            }
        }
    }
        
    /// <summary>
    /// index picks the sprite from GS._sprites; the callers here pass 0 for a first hunt and 1 for
    /// a ring increase.
    /// </summary>
    internal void AnimationSHOW(int index)
    {
        if (GS.Inst.isVibrate)
        {
            Handheld.Vibrate();
        }
        SpriteRenderer _sp = Instantiate(GS.Inst.firstHuntPrefeb, CameraController.Inst.transform);
        _sp.sprite = GS.Inst._sprites[index];
        Destroy(_sp, 2f);
    }

    private void FirstHuntAnimation()
    {
        // Only the local player's first hunt shows sprite 0, but huntCount counts for every
        // player.
        if (huntCount <= 0 && isLocalPlayer)
        {
            AnimationSHOW(0);
        }
        huntCount++;
        if (isLocalPlayer)
        {
            PlayUI.Inst.HuntEffects(huntCount);
        }
    }

    /// <summary>
    /// Ring n, counted from 0, holds objAddFactor × (n + 1) slots, which with the defaults is 7, 14
    /// and 21 for cumulative totals of 7, 21 and 42. For example, indexNumber 10 falls in ring 1 (7
    /// ≤ 10 &lt; 21), which has 14 slots. The stored index is preNumber − totalNumber −
    /// indexNumber, a negative number (−21 to −34 in ring 1). It still gives distinct angles modulo
    /// the ring size, running in the opposite direction.
    /// </summary>
    private RingSlot GetRingSlot(int indexNumber)
    {
        RingSlot resultObj = new RingSlot();

        int objAdd = (int)_playerProperty.objAddFactor;
        int totalNumber = 0, preNumber = 0;
        for (int i = 1; i < Mathf.Infinity; i++)
        {
            int number = objAdd * i;
            totalNumber += number;

            if (indexNumber < totalNumber)
            {
                resultObj.index = preNumber - totalNumber - indexNumber;
                resultObj.totalIndex = number;
                resultObj.radius = i - 1;
                return resultObj;
            }
            else
            {
                preNumber = totalNumber;
            }
        }
        return resultObj;
    }
}

/// <summary>
/// Default tuning for the ring layout, camera and sizing; the instances created in vPlayerProperty
/// always start from these initialiser values.
/// </summary>
[Serializable]
public class playerProperties
{
    public float initMass = 20, initCamFov = 70, CamFactor = 2;
    public float initRadius = 0.9f, radiusAdd = 0.95f, objAddFactor = 7;
    public float playerScaleFactor = 0.06f, indicatorScaleAdd = 1.4f;
    public int minFollower = 5;
}
