using UnityEngine;

public class UIBlock : MonoBehaviour
{
    public UISprite Top_spr;
    public UISprite Bottom_spr;

    private void OnEnable()
    {
        float hei = Top_spr.localSize.y;
        float hei2 = Bottom_spr.localSize.y;

        float top_width = MatchManager.Instance.GameField.transform.position.y + 0.36f - (0.72f * MatchManager.Instance.TopEmptyCnt);
        float bottom_width = MatchManager.Instance.GameField.transform.position.y + 0.36f - 6.4800005f + (0.72f * MatchManager.Instance.BottomEmptyCnt);

        Vector3 pos = GameManager.Instance.MatchCamera.WorldToScreenPoint(new Vector3(0f, top_width, 0f));
        Vector3 screeenpos = new Vector3(0f, GameManager.Instance.UICamera.ScreenToWorldPoint(pos).y, 0f);
        Top_spr.transform.position = screeenpos;
        Top_spr.transform.localPosition += new Vector3(0f, hei / 2f, 0f);

        pos = GameManager.Instance.MatchCamera.WorldToScreenPoint(new Vector3(0f, bottom_width, 0f));
        screeenpos = new Vector3(0f, GameManager.Instance.UICamera.ScreenToWorldPoint(pos).y, 0f);
        Bottom_spr.transform.position = screeenpos;
        Bottom_spr.transform.localPosition += new Vector3(0f, -hei2 / 2f, 0f);


    }
}
