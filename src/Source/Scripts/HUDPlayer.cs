/*
 * Moves the local player from touch drags. The vector from touch-down to the current touch point
 * sets the facing and a constant-speed velocity, and when there is no touch the rigidbody stops.
 * It also places the player at a random start point, resets the camera field of view, and runs a
 * timed magnet that HUDFollower reads through isMagnetUse.
 */
using UnityEngine;

public class HUDPlayer : MonoBehaviour {
    public static HUDPlayer Inst;
    public vPlayerProperty playerInfo;
    public float localPlayerSpeed;
    public Transform[] playerStartPos;
    Vector2 startPosition;
    Vector2 endPosition;
    public GameObject magneticParticle;
    public bool isMagnetUse;

    void Awake () {
        Inst = this;
    }
    // Use this for initialization
    void Start () {    
        // The position at Start is stored so LocalPlayerReset can return to it.
        playerInfo.startPos = transform.position;   
        playerInfo._Indicator.localScale = Vector3.zero;
    }
    internal void InitPlayer()
    {
        transform.position = playerStartPos[Random.Range(0, playerStartPos.Length)].position;
        CameraController.Inst.MainCamera.fieldOfView = playerInfo._playerProperty.initCamFov;
        playerInfo.InitPlayerProperty(-1);
    }
    internal void LocalPlayerReset(){
        transform.position = playerInfo.startPos;
        CameraController.Inst.MainCamera.fieldOfView = playerInfo._playerProperty.initCamFov;
    }
    internal void DestroyPlayer () {
        if (playerInfo._player != null) {
            Destroy(playerInfo._player.gameObject);
        }
        playerInfo._Indicator.localScale = Vector3.zero;
        playerInfo._rigidbody.isKinematic = true;
        magneticParticle.SetActive (false);
    }
    void FixedUpdate () {
        if (playerInfo._player == null) {
            return;
        }
        // Input is ignored while the timer text is shorter than two characters.
        if(PlayUI.Inst._timerTxt.text.Length < 2) return;

        if(Input.touchCount > 0)
        {
            
            Touch touch = Input.GetTouch(0);
			// Only the first touch counts, and the drag is always measured from where it began, so
			// holding a finger still keeps the player moving the same way.
			if (touch.phase == TouchPhase.Began)
			{
				startPosition = touch.position;				
			}
			else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				endPosition = touch.position;
						
				Vector2 drag = new Vector2 (endPosition.x - startPosition.x, endPosition.y - startPosition.y);
				PlayerMovement (drag);														
			}

        }else{
            PlayerMovement (Vector2.zero);
        }                
    }    
    private void PlayerMovement (Vector2 drag) {
        // Any nonzero drag moves at full localPlayerSpeed; its length only decides whether the
        // player moves.
        playerInfo.isMoving = drag.magnitude != 0;
        if (!playerInfo.isMoving) {
            playerInfo._player._avatarAnimator.SetFloat(GS.Walk,0);
            playerInfo._rigidbody.velocity = Vector3.zero;
            return;
        }
        playerInfo.currentDir = transform.forward.normalized;
        playerInfo._player._avatarAnimator.SetFloat(GS.Walk, 1);
        //To rotation palyer according input
        float rotationY = Mathf.Atan2 (drag.y, drag.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler (0, -rotationY + 90, 0);
        playerInfo.currentDir = transform.forward.normalized;
        playerInfo._rigidbody.velocity = playerInfo.currentDir * localPlayerSpeed;
    }
    internal void EnableMagnet () {
        float magneticTime = Random.Range (2f, 4f);
        isMagnetUse = true;
        magneticParticle.SetActive (true);
        playerInfo._player.EnableMagnet(magneticTime);

        // DisableMagnet runs after the same 2 to 4 seconds passed to the avatar's magnet.
        Invoke("DisableMagnet", magneticTime);
    }
    internal void DisableMagnet () {
        isMagnetUse = false;
        magneticParticle.SetActive (false);
    } 
}
