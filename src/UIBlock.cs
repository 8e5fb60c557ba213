/*
 * Lines up two UI bars with the top and bottom edges of the play area. The edge heights come from
 * the match field's world y, fixed offsets, and the empty row counts times
 * MatchDefine.BoardHeight. Each height passes from the match camera to screen space and then into
 * UI camera world space.
 */
using UnityEngine;

public class UIBlock : MonoBehaviour
{
    public UISprite Top_spr;
    public UISprite Bottom_spr;

    private void OnEnable()
    {
        float top_height = Top_spr.localSize.y;
        float bottom_height = Bottom_spr.localSize.y;

        // More empty top rows move the top edge down by BoardHeight each, and more empty bottom
        // rows move the bottom edge up.
        float top_y = MatchManager.Instance.GameField.transform.position.y + 0.36f - (MatchDefine.BoardHeight * MatchManager.Instance.TopEmptyCnt);
        float bottom_y = MatchManager.Instance.GameField.transform.position.y + 0.36f - 6.4800005f + (MatchDefine.BoardHeight * MatchManager.Instance.BottomEmptyCnt);

        Vector3 pos = GameManager.Instance.MatchCamera.WorldToScreenPoint(new Vector3(0f, top_y, 0f));
        // Only y carries over, so both bars are placed at x = 0.
        Vector3 screeenpos = new Vector3(0f, GameManager.Instance.UICamera.ScreenToWorldPoint(pos).y, 0f);
        Top_spr.transform.position = screeenpos;
        // The top bar is pushed up by half its height so its lower edge sits on the computed line.
        // The bottom bar is pushed down by half its height so its upper edge sits on its line.
        Top_spr.transform.localPosition += new Vector3(0f, top_height / 2f, 0f);

        pos = GameManager.Instance.MatchCamera.WorldToScreenPoint(new Vector3(0f, bottom_y, 0f));
        screeenpos = new Vector3(0f, GameManager.Instance.UICamera.ScreenToWorldPoint(pos).y, 0f);
        Bottom_spr.transform.position = screeenpos;
        Bottom_spr.transform.localPosition += new Vector3(0f, -bottom_height / 2f, 0f);


    }
}
