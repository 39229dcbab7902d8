/*
 * Holds the camera at the offset it had from the target at startup. After all movement each frame,
 * it eases toward that spot and, if lookAtPlayer is set, turns to face the target; Awake publishes
 * the instance and its Camera.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public static CameraController Inst;
	public Transform target;
	private Vector3 _cameraOffset;
	public bool lookAtPlayer;

	[Range(0.01f, 1.0f)]
	public float smoothFactor = 0.5f;

	internal Camera MainCamera;

    void Awake(){       
        Inst = this; 
		MainCamera =GetComponent<Camera> ();
    }  
	void Start () {
        // The offset is captured once here, so the target must be assigned before Start.
        _cameraOffset = transform.position - target.transform.position;
	}
	
	void LateUpdate () {
		if (target == null)
			return;		

		Vector3 newPos = target.position + _cameraOffset;
		// smoothFactor is applied per frame and is not scaled by Time.deltaTime, so the easing
		// rate depends on frame rate.
		transform.position = Vector3.Slerp (transform.position, newPos, smoothFactor);

		if (lookAtPlayer)
			transform.LookAt (target);
	}
}
