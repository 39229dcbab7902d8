/*
 * Avatar component holding movement tuning, the animator and the follower texture, and growing the
 * avatar through iTween. UpdateScale records the target size. EnableMagnet inflates the avatar by
 * 0.5 for a while, and DisableMagnet then restores the last recorded size. UpdateScale tweens only
 * when no magnet is active, so the two don't fight.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class vPlayer : MonoBehaviour
{
    public float movingSpeed, rotateSpeed;
    public Animator _avatarAnimator;
    public Texture followerTex;

    public vPlayerProperty _detail;

    public void PropertyReference(vPlayerProperty _detail)
    {
        this._detail = _detail;
    }

    Vector3 initScale, playerScale;
    bool isMagnetUse = false;
    /// <summary>
    /// Every later size is this starting scale plus a uniform offset.
    /// </summary>
    private void Start()
    {
        playerScale = transform.localScale;
        initScale = playerScale;
    }

    public void UpdateScale(float factor)
    {
        // For example, factor 0.12 on scale 1 gives 1.12 on each axis. During a magnet only the
        // stored target changes, and DisableMagnet applies it.
        playerScale = initScale + Vector3.one * factor;

        if (!isMagnetUse)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", playerScale, "time", 1f, "easetype", iTween.EaseType.easeOutBounce));
        }
    }

    public void EnableMagnet(float disableTime)
    {
        isMagnetUse = true;
        Vector3 targetScale = playerScale + Vector3.one * 0.5f;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", targetScale, "time", 1f, "easetype", iTween.EaseType.easeOutBounce));
        // Invoke by name runs DisableMagnet after disableTime seconds; calling again before then
        // schedules another restore.
        Invoke("DisableMagnet", disableTime);
    }

    private void DisableMagnet()
    {
        isMagnetUse = false;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", playerScale, "time", 0.5f, "easetype", iTween.EaseType.easeInBounce));
    }
}
