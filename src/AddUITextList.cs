/*
 * Captures the label's initial text on Awake, then re-adds it with the scroll bar reset to 0 on
 * every enable.
 */
using UnityEngine;
public class AddUITextList : MonoBehaviour
{
    private UITextList m_UITextList;
    private string m_Text = string.Empty;

    void Awake()
    {
        m_UITextList = gameObject.GetComponent<UITextList>();
        m_Text = m_UITextList.textLabel.text.ToString();
    }

    void OnEnable()
    {
        m_UITextList.scrollBar.value = 0f;
        m_UITextList.Add(m_Text);
    }
}
