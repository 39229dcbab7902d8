/*
 * Holds the opponent spawn points for this map and hands each one out once, at random, from a
 * working copy so the inspector list stays intact.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMap : MonoBehaviour
{
    public static GameMap Inst;

    public List<Transform> oppPlayerPosRef;
    private List<Transform> oppPlayerPosTmp;

    private void Awake()
    {
        Inst = this;
        oppPlayerPosTmp = new List<Transform>(oppPlayerPosRef);
    }

    public Vector3 getRoboPosition
    {
        get{
            // Throws when more robots ask than there are spawn points, since the copy is not
            // refilled while this map exists.
            int index = Random.Range(0, oppPlayerPosTmp.Count);
            Vector3 getVector = oppPlayerPosTmp[index].position;
            oppPlayerPosTmp.RemoveAt(index);
            return getVector;
        }
    }
}
