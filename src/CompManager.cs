/*
 * Keeps a registry of comps, filled by Comp.Awake and by Make, and each Get method searches it
 * twice: first for the exact values, then for any comp of that kind to serve as a template. A made
 * comp is registered at once, so a later identical request returns it instead of making another.
 * Destory_Comp destroys the hidden root with the made comps and empties the registry; after that
 * only comps that register again are found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Hands out the comps the editor paints cells with: a palette comp when one matches, else a copy of
// the palette comp of that kind with the asked values, kept under a hidden root until Destory_Comp.
public static class CompManager
{
    /// <summary>
    /// Palette comps and made comps together; entries whose objects were destroyed are pruned on
    /// each search.
    /// </summary>
    static List<Comp> m_ListComp = new List<Comp>();
    static GameObject m_Root;

    public static void Regist(Comp comp)
    {
        // Contains keeps a comp from being listed twice when Regist is called for it more than
        // once.
        if (!m_ListComp.Contains(comp))
            m_ListComp.Add(comp);
    }

    static T Find<T>(System.Predicate<T> match) where T : Comp
    {
        // Unity's == null is also true for destroyed objects, so comps whose objects are gone drop
        // out before matching.
        m_ListComp.RemoveAll(c => c == null);
        foreach (Comp c in m_ListComp)
            if (c is T && match((T)c))
                return (T)c;
        return null;
    }

    /// <summary>
    /// Creates a bare object of type T under the root, and the caller sets its kind values; with a
    /// template it shares the template's Image, without one it gets a new Image of its own.
    /// </summary>
    static T Make<T>(T template, string name) where T : Comp
    {
        if (m_Root == null)
        {
            m_Root = new GameObject("CompManager");
            // Under an inactive root the added comp does not run Awake, so it never registers
            // itself or resets m_CompType, which is why the Get methods set m_CompType by hand.
            m_Root.SetActive(false);
        }
        GameObject go = new GameObject(name);
        go.transform.parent = m_Root.transform;
        T comp = go.AddComponent<T>();
        comp.m_Image = template != null ? template.m_Image : go.AddComponent<Image>();
        Regist(comp);
        return comp;
    }

    public static PanelComp GetPanelComp(PanelType type, int? def = null, int val = 0)
    {
        // A null def matches any defence; for example GetPanelComp(t, null, 2) returns the first
        // comp of type t whose Value is 2.
        PanelComp comp = Find<PanelComp>(c => c.m_PanelType == type && (def == null || c.Defence == def) && c.Value == val);
        if (comp != null)
            return comp;
        PanelComp template = Find<PanelComp>(c => c.m_PanelType == type);
        comp = Make(template, type.ToString());
        comp.m_CompType = CompType.Panel;
        comp.m_PanelType = type;
        // An absent def takes the template's defence, or 0 when there is no comp of that type to
        // copy.
        comp.Defence = def ?? (template != null ? template.Defence : 0);
        comp.Value = val;
        return comp;
    }

    // An empty cell (ItemType.None) has no item comp.
    public static ItemComp GetItemComp(ItemType type, ColorType color)
    {
        if (type == ItemType.None)
            return null;
        ItemComp comp = Find<ItemComp>(c => c.m_ItemType == type && c.m_ColorType == color);
        if (comp != null)
            return comp;
        // The made comp is named after the type and colour, for example Normal_RED.
        comp = Make(Find<ItemComp>(c => c.m_ItemType == type), type + "_" + color);
        comp.m_CompType = CompType.Item;
        comp.m_ItemType = type;
        comp.m_ColorType = color;
        return comp;
    }

    public static EtcComp GetEtcComp(EtcType type)
    {
        EtcComp comp = Find<EtcComp>(c => c.m_EtcType == type);
        if (comp != null)
            return comp;
        // Etc comps are always made without a template, so each gets a fresh Image.
        comp = Make<EtcComp>(null, type.ToString());
        comp.m_CompType = CompType.Etc;
        comp.m_EtcType = type;
        return comp;
    }

    public static void Destory_Comp()
    {
        if (m_Root != null)
            Object.Destroy(m_Root);
        m_Root = null;
        m_ListComp.Clear();
    }
}
