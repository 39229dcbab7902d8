/*
 * Tracks whether this object's renderer is seen by any camera through Unity's visibility
 * callbacks, and destroys objects that lack a Renderer.
 */
using UnityEngine;

public class vVisibility : MonoBehaviour
{
    public bool isOnScreen;
    Renderer m_Renderer;

    void Start()
    {
        m_Renderer = GetComponent<Renderer>();

        if (m_Renderer == null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Unity sends these only to objects with a renderer, and in the editor the scene view camera
    /// counts too.
    /// </summary>
    void OnBecameInvisible()
    {
        isOnScreen = false;
    }

    void OnBecameVisible()
    {
        isOnScreen = true;
    }
}
