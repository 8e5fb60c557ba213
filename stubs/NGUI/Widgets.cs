// Stand-in for NGUI's widgets and containers (global namespace): UIWidget, UISprite, UILabel, UIPanel, UIRoot,
// UIProgressBar, UITextList, plus the project's UIMask; plain state holders on the GameObject.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Center, Bottom }

    public Color color = new Color(1f, 1f, 1f, 1f);
    public int width = 100, height = 100, depth;
    public Pivot rawPivot = Pivot.Center;
    public UIPanel panel;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    // Rounds the local position to whole units and the scale to +-1, as NGUI does for a widget with no atlas size.
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition, s = transform.localScale;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        transform.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }

    public void RemoveFromPanel() { panel = null; }

    // Finds the nearest UIPanel up the hierarchy, adding one to the topmost object when there is none.
    public UIPanel CreatePanel()
    {
        if (panel != null) return panel;
        Transform top = transform;
        for (Transform t = transform; t != null && panel == null; t = t.parent)
        {
            panel = t.GetComponent<UIPanel>();
            top = t;
        }
        if (panel == null) panel = top.gameObject.AddComponent<UIPanel>();
        return panel;
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public bool grayScale;

    public void GrayScale(bool gray) { grayScale = gray; }
}

public class UILabel : UIWidget
{
    public string text = "";
}

// Not a stock NGUI type: a masking quad whose depth places it in front of its panel.
public class UIMask : MonoBehaviour
{
    public int depth;
}

public class UIPanel : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
    public bool fitWidth, fitHeight;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

// Keeps the added paragraphs (at most 100) and shows them in textLabel, one a line.
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public UIProgressBar scrollBar;
    public readonly List<string> paragraphs = new List<string>();

    public void Add(string text)
    {
        paragraphs.Add(text);
        if (paragraphs.Count > 100) paragraphs.RemoveAt(0);
        if (textLabel != null) textLabel.text = string.Join("\n", paragraphs);
    }
}
