using UnityEngine;

public class NoticePop : Parent_Pop
{
    public string m_Notice;

    public void notice_setting(string text, System.Action onClose)
    {
        m_Notice = text;
        Debug.Log("Notice: " + text);
    }
}
