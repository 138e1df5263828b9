// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the components and members the
// scripts use. Nothing is drawn; a click is the host invoking a Button's onClick.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public Material material { get; set; }
    }

    public class Image : Graphic
    {
        public enum Type { Simple }

        public Sprite sprite { get; set; }

        public Type type { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color pressedColor;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white, pressedColor = new Color(0.78f, 0.78f, 0.78f) };
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// Both scroll flags start false in this stub, whereas Unity's ScrollRect starts with both
        /// true.
        /// </summary>
        public bool horizontal { get; set; }

        public bool vertical { get; set; }

        public RectTransform viewport { get; set; }

        public RectTransform content { get; set; }
    }

    public class Mask : MonoBehaviour
    {
        /// <summary>
        /// Starts false here, whereas Unity's Mask shows its graphic by default.
        /// </summary>
        public bool showMaskGraphic { get; set; }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize }

        public enum ScreenMatchMode { MatchWidthOrHeight }

        public ScaleMode uiScaleMode { get; set; }

        public Vector2 referenceResolution { get; set; }

        public ScreenMatchMode screenMatchMode { get; set; }

        public float matchWidthOrHeight { get; set; }
    }
}
