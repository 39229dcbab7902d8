/*
 * Spawns one bunch of followerNumber followers scattered around this object. Generation needs the
 * shared PlayUI.Inst.totalfollowers list to be non-empty, and it runs only once. The new followers
 * are added to both the local list and that shared list. When the shared list empties, the flag
 * resets, so the next time it fills up a fresh bunch is generated.
 */
using System.Collections.Generic;
using UnityEngine;

public class BunchFollower : MonoBehaviour
{
    public float radiusArea;
    public int followerNumber;
    public bool isInRect;
    internal List<HUDFollower> _bunchList;
    private bool isGenerated;

    private void Awake()
    {
        _bunchList = new List<HUDFollower>();
    }

    private void Update()
    {
        if (PlayUI.Inst.totalfollowers.Count == 0)
        {
            isGenerated = false;
            return;
        }
        if (isGenerated)
        {
            return;
        }

        if (PlayUI.Inst.totalfollowers.Count > 0)
        {
            for (int i = 0; i < followerNumber; i++)
            {
                HUDFollower _follower = Instantiate(PlayUI.Inst.followerPrefeb);
                Vector2 getPos = UnityEngine.Random.insideUnitCircle * radiusArea;

                // With isInRect, the disc sample is replaced by the x and z of a point inside the
                // unit sphere. The point still lands within radiusArea of the centre, but it is
                // spread differently.
                if (isInRect)
                {
                    Vector3 getPos2 = UnityEngine.Random.insideUnitSphere;
                    getPos = new Vector2(getPos2.x, getPos2.z) * radiusArea;
                }

                // The 2D sample's y becomes the world z offset, so the bunch spreads on the
                // horizontal plane at this object's height.
                _follower.Init(transform.position + new Vector3(getPos.x, 0, getPos.y), true);

                _bunchList.Add(_follower);
                PlayUI.Inst.totalfollowers.Add(_follower);
            }

            isGenerated = true;
        }
    }
}
