// Stand-in for TextMeshPro's TMPro.TextMeshPro: a text component with a colour (from Graphic) and a sorting order.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.UI.Graphic
    {
        public int sortingOrder;
    }
}
