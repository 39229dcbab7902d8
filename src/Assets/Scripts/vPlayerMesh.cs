/*
 * Caches the BoxCollider in Awake. The trigger callback is empty, so trigger entries have no
 * effect here.
 */
using UnityEngine;

public class vPlayerMesh : MonoBehaviour
{
    public vPlayer _player;
    private BoxCollider vPlayerCollider;

    private void Awake()
    {
        vPlayerCollider = GetComponent<BoxCollider>();
    }

    private void OnTriggerEnter(Collider other)
    {
    }
}
