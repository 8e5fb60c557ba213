/*
 * A popup that shows a notice text in its label and logs it.
 */
using UnityEngine;

public class NoticePop : Parent_Pop
{
    public UILabel lb_Notice;

    public void notice_setting(string text, System.Action onClose)
    {
        lb_Notice.text = text;
        Debug.Log("Notice: " + text);
    }
}
