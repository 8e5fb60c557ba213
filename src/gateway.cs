using UnityEngine;

// A gate between themes: its background shows the theme it opens.
public class gateway : MonoBehaviour
{
    public void gatewaybgsetting(int index)
    {
        GetComponent<UISprite>().spriteName = "gateway" + index;
    }
}
