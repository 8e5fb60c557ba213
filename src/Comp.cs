using UnityEngine;
using UnityEngine.UI;

// A palette entry of the stage editor (item, panel or etc); clicking it selects it for painting.
public class Comp : MonoBehaviour
{
    public CompType m_CompType;
    public Image m_Image;

    void Awake()
    {
        m_CompType = this is ItemComp ? CompType.Item : this is PanelComp ? CompType.Panel : CompType.Etc;
        if (m_Image == null)
            m_Image = GetComponent<Image>();
        CompManager.Regist(this);
    }

    public void Select()
    {
        EditorManager.Instance.SelectComp = this;
    }
}
