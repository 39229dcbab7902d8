// Stand-in for Unity's UI components (UnityEngine.UI) and TextMesh Pro's TextMeshPro.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
