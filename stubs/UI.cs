// A plain stand-in for the Unity engine's UI parts: UnityEngine.UI, TextMesh Pro and the UI
// Extensions' NicerOutline. Not those packages; only what src/ calls.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }
}

namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : Behaviour
    {
        public Color effectColor;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Color outlineColor;
        public float lineSpacing;
    }
}
