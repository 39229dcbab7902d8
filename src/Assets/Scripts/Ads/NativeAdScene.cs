// Stands in for the native ad view that the challenge and settings screens hold (and keep hidden):
// no ad network is reached.
using UnityEngine;

public class NativeAdScene : MonoBehaviour
{
    public static NativeAdScene Inst;

    private void Awake()
    {
        Inst = this;
    }
}
