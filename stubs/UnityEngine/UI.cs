// Stand-in for UnityEngine.UI (Graphic, Image, Text, Toggle) and UnityEngine.EventSystems pointer events:
// state holders; the host builds a PointerEventData itself to stand for a click.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Transform rectTransform { get { return transform; } }
        public void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
    }
}
