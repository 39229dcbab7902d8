/*
 * Lets a boundary collider refer back to its owning vPlayerProperty, which InitPlayerProperty
 * sets.
 */
using UnityEngine;

public class vBoundary : MonoBehaviour
{
    internal vPlayerProperty _detail;

    public void PropertyReference(vPlayerProperty _detail)
    {
        this._detail = _detail;
    }
}
