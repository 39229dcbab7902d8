/*
 * Drives one follower character. It spawns at a random or given local position and stays unclaimed
 * (isSteady) until a boundary trigger or the player's magnet claims it; from then on it trails its
 * owner's rigidbody at an offset with a randomized speed. UpdateFollowPlayer flips isSteady to
 * false, registers the follower with the new owner and rolls its speed. A follower that already
 * has an owner can be taken by a boundary whose follower list is longer than its current owner's.
 * The walk animation is set from how far the object moved since the previous frame.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class HUDFollower : MonoBehaviour {
    public SkinnedMeshRenderer _currentMesh;
    public Texture[] _textures;
    private Vector3 impactPosOffset;
    private Transform objectStuckTo;
    private Animator _animator;
    private Rigidbody _rigidbody;
    public float minFollow, maxFollow;
    public ObjectMover _followerMovement;
    internal vPlayerProperty _player;
    internal string uniqueID;
    internal int stuckCount;
    AudioSource _audioSourceSFX;
    float initY;
    CapsuleCollider _collider;
    Vector3 lastPos;
    float followSpeed;
    public int radiusIndex;
    public bool isSteady = true;
    void Awake () {
        // This GUID string is how a boundary's follower list is checked for this follower.
        uniqueID = System.Guid.NewGuid ().ToString ();
        _animator = GetComponent<Animator> ();
        _rigidbody = GetComponent<Rigidbody> ();
        _collider = GetComponent<CapsuleCollider> ();
        _audioSourceSFX = GetComponent<AudioSource> ();
        initY = transform.position.y;

        minFollow = GS.Inst._followUtility.minFollow;
        maxFollow = GS.Inst._followUtility.maxFollow;

        // Randomized per follower so idle followers don't move in step; _followerMovement is
        // switched off once the follower is claimed.
        _followerMovement.moveSpeed = Random.Range (1.5F, 2.5F);
        _followerMovement.distanceCover = Random.Range (1, 3f); ;
    }
    void Start () {        
        lastPos = transform.position;
    }
    internal void Init (Vector3 customPos, bool isBunch = false) {
        Vector3 originPos = transform.localPosition;
        Vector3 randomBoundary = Vector3.one;
        // A bunch spawn uses the caller's x and z, otherwise x and z are drawn from the
        // GS.Inst._followUtility ranges; the current local y is kept in both cases.
        if (isBunch) {
            randomBoundary = new Vector3 (customPos.x, originPos.y, customPos.z);
            transform.localPosition = randomBoundary;
        } else {
            randomBoundary = new Vector3 (Random.Range (GS.Inst._followUtility.xBoundariesMin, GS.Inst._followUtility.xBoundariesMax), originPos.y, Random.Range (GS.Inst._followUtility.zBoundariesMin, GS.Inst._followUtility.zBoundariesMax));
        }

        transform.localPosition = randomBoundary;
        // Yaw is a whole number from 0 to 359, since the int overload of Random.Range excludes its
        // maximum.
        transform.localEulerAngles = new Vector3 (0, Random.Range (0, 360), 0);
    }

    void LateUpdate () {
        // Movement is measured over the last frame; more than 0.01 units counts as walking, e.g.
        // 0.02 sets Walk to 1 and 0.005 sets it to 0.
        Vector3 movement = (transform.position - lastPos);
        lastPos = transform.position;
        _animator.SetFloat (GS.Walk, movement.magnitude > 0.01? 1 : 0);
        if (isSteady) {
            // An unclaimed follower reacts only to the magnet, joining the local player's boundary
            // once it is within magneticRadius.
            if (HUDPlayer.Inst.isMagnetUse) {
                float distance = Vector3.Distance (transform.position, HUDPlayer.Inst.transform.position);
                if (distance < GS.Inst._followUtility.magneticRadius) {
                    PlayerFollow (HUDPlayer.Inst.playerInfo._playerboundary);
                }
            }
        } else {
            if (_player == null) {
                return;
            }
            _followerMovement.enabled = false;
            // Speed is re-rolled only while the owner stands still, so it stays fixed during a
            // move.
            if (!_player.isMoving) {
                followSpeed = Random.Range (minFollow, maxFollow);
            }
            // Lerp by followSpeed times deltaTime moves a fraction of the gap each frame toward
            // the owner plus this follower's offset; y is pinned to the spawn height read in
            // Awake.
            Vector3 followPosition = Vector3.Lerp (transform.position, objectStuckTo.position + impactPosOffset, followSpeed * Time.deltaTime);
            followPosition.y = initY;
            transform.position = followPosition;
            transform.localRotation = objectStuckTo.localRotation;
        }
    }
    void OnTriggerExit (Collider other) {
        // Leaving any trigger makes the collider solid again after a player contact turned it into
        // a trigger.
        if (_collider.isTrigger) {
            _collider.isTrigger = false;
        }
    }
    void OnTriggerEnter (Collider other) {
        if (other.gameObject.tag == "Player" && _collider != null) {
            _collider.isTrigger = true;
        }
        if (other.gameObject.name == "CircleBoundary" && other.enabled) { //here other is boundary
            vBoundary otherBoundary = other.gameObject.GetComponent<vBoundary> ();
            // A boundary that already lists this follower is ignored, so re-entering it does not
            // claim twice.
            if(otherBoundary._detail.followerList.Exists(x=>x.uniqueID == uniqueID)){
                return;
            }
            if(!isSteady){
                // An owned follower switches only when the entered boundary's owner has more
                // followers than its current owner, e.g. 5 against 3 switches while equal counts
                // do not.
                if(otherBoundary._detail.followerList.Count > _player.followerList.Count){
                    _player.RemoveFollower(otherBoundary, this);
                    PlayerFollow (otherBoundary);
                }
            }else{
                PlayerFollow (otherBoundary);
            }

        }
        // Only unclaimed followers touching a building are passed to
        // PlayUI.Inst.RemoveFollowerOnStart.
        if (isSteady && other.gameObject.name.Contains ("Building_")) {
            PlayUI.Inst.RemoveFollowerOnStart (this);
        }
    }
    public void UpdateFollowPlayer (vPlayerProperty player) { //follower player 
        // Reset from GS.Inst before UpdateSpeed subtracts from them, so repeated claims don't
        // stack reductions.
        minFollow = GS.Inst._followUtility.minFollow;
        maxFollow = GS.Inst._followUtility.maxFollow;
        //This func Enable when follower cut down or get follower
        _currentMesh.material = player.followerCommonMat;
        _player = player;
        // The follower joins the owner's list before its offset is requested from that owner.
        _player.AddFollower (this);
        objectStuckTo = _player._rigidbody.transform;
        _rigidbody.isKinematic = false;
        impactPosOffset = _player.getFollowerOriginalOffset (this);
        isSteady = false;
        UpdateSpeed ();
    }
    public void PlayerFollow (vBoundary _boundary) {
        // The pickup sound plays only for the local player's boundary and only while
        // GS.Inst.isSound is set.
        if (GS.Inst.isSound && _boundary._detail.isLocalPlayer) {
            _audioSourceSFX.Play ();
        }
        UpdateFollowPlayer (_boundary._detail);
        PlayUI.Inst.UpdateScoreCard ();
    }
    public void UpdateSpeed () {
        //decrease mini-followers in boundaries
        switch (radiusIndex) {
            case 2:
                minFollow -= 0.5f;
                maxFollow -= 1.5f;
                break;
            case 3:
                minFollow -= 0.75f;
                maxFollow -= 2f;
                break;
            case 4:
                minFollow -= 1f;
                maxFollow -= 2.5f;
                break;
        }
        if (radiusIndex > 4) {
            minFollow -= 1.3f;
            maxFollow -= 3f;
        }
        // This speed feeds LeteUpdate's Lerp until the owner next stands still.
        followSpeed = Random.Range (minFollow, maxFollow);
    }
}
