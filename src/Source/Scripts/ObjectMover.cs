using UnityEngine;

// An idle follower paces: it walks forward and turns back each time it has covered distanceCover.
public class ObjectMover : MonoBehaviour {
    public float moveSpeed, distanceCover;
    float covered;

    void Update () {
        float step = moveSpeed * Time.deltaTime;
        transform.position += transform.forward * step;
        covered += step;
        if (covered >= distanceCover) {
            covered = 0;
            transform.forward = -transform.forward;
        }
    }
}
