/*
 * Points an on-screen arrow at its parent each frame while it is shown; zero scale means hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionIndicator : MonoBehaviour
{
    public RectTransform _rect;
    public Image arrowImg;
    public Text playerName, followerCount;

    private void Awake()
    {
        transform.localScale = Vector3.zero;
        followerCount.text = "0";
    }

    private void LateUpdate()
    {
        // Zero x scale is the hidden state set in Awake and by vPlayerProperty, so a hidden arrow
        // is never rotated.
        if (transform.localScale.x == 0)
        {
            return;
        }

        // Direction Checker
        Vector3 targetLocation = (transform.parent.position - transform.position).normalized;
        transform.up = targetLocation;

        // Rotation Checker
        float getUpdatedAngle = transform.localEulerAngles.z;
        transform.localEulerAngles = new Vector3(0, 0, getUpdatedAngle);
    }
}
