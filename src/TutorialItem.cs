/*
 * Base component for objects placed in a tutorial scene, with TutorialItemInfo as its saved form.
 * Init applies a saved record: position, sorting order, colour, and one TutorialOrder component
 * per saved order, found by its type name. GetInfo builds the record back from the live object.
 * Setting Color refreshes the shown sprite from List_KindSprite and, unless there is exactly one
 * order, pushes the colour to the attached orders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TutorialItemInfo
{
    public int ID;
    public TutorialItemType Type;

    public int ItemIndex;
    public float X;
    public float Y;

    public int[] ParticlesIndex;
    public int SpriteOrder;

    public ColorType Color = ColorType.RED;

    public List<TutorialOrderInfo> TutorialOrders = new List<TutorialOrderInfo>();
}

public class TutorialItem : MonoBehaviour
{
    [HideInInspector] public int ID;
    [HideInInspector] public SpriteRenderer m_SpriteRenderer;
    public Sprite[] List_KindSprite;
    [HideInInspector] public int[] ParticlesIndex;
    public int ItemsIndex;
    protected Sprite m_Image;

    [HideInInspector] public List<TutorialOrder> TutorialOrders = new List<TutorialOrder>();

    [HideInInspector] public ColorType m_Color = ColorType.RED;


    public SpriteRenderer SpriteRenderer
    {
        get
        {
            if (m_SpriteRenderer == null)
            {
                m_SpriteRenderer = GetComponent<SpriteRenderer>();
            }
            return m_SpriteRenderer;
        }
    }

    public virtual ColorType Color
    {
        get
        {
            return m_Color;
        }
        set
        {
            m_Color = value;
            SetColor(Color);
        }
    }

    public Sprite Image
    {
        get { return m_Image; }
        set
        {
            m_Image = value;
            if (SpriteRenderer != null)
            {
                SpriteRenderer.sprite = value;
            }

        }
    }
    /// <summary>
    /// Runs as a coroutine, so the new sprites and colour take effect one frame after the call.
    /// </summary>
    public void SetList_KindSprite(Sprite[] sprites)
    {
        StartCoroutine(SetSprite(sprites));
    }

    protected IEnumerator SetSprite(Sprite[] sprites)
    {
        List_KindSprite = new Sprite[sprites.Length];

        yield return null;

        List_KindSprite = sprites;
        // More than two sprites means a coloured set, so None is replaced by RED and any other
        // colour is kept. Two or fewer sprites force None.
        if(sprites.Length > 2)
        {
            if(Color == ColorType.None)  Color = ColorType.RED;    
        }
        else
        {
            Color = ColorType.None;
        }
        
        SetColor(Color);
    }

    public virtual void SetColor(ColorType color)
    {
        // A single order keeps its own colour; zero or several orders all receive the new one.
        if (TutorialOrders != null && TutorialOrders.Count != 1)
        {
            for (int i = 0; i < TutorialOrders.Count; i++)
            {
                TutorialOrders[i].Color = color;
            }
        }


        // A colour value of 2 shows List_KindSprite[1]. None shows the only sprite when the array
        // holds exactly one.
        if (color == ColorType.None && List_KindSprite.Length == 1) { SetSprite(0); }
        else {SetSprite((int)color - 1);}
    }

    protected virtual void SetSprite(int index)
    {
        // Out-of-range indices, including the -1 that a colour value of 0 gives, change nothing.
        if(List_KindSprite.Length > index && index > -1)
        {
            SpriteRenderer.sprite = List_KindSprite[index];
        }
    }

    public void Init(TutorialItemInfo info)
    {
        ID = info.ID;
        ItemsIndex = info.ItemIndex;

        transform.localPosition = new Vector3(info.X, info.Y, 0);

        for (int i = 0; i < info.TutorialOrders.Count; i++)
        {
            var order = info.TutorialOrders[i];
            // The saved Type string is the runtime class name written by GetOrderInfo, resolved
            // here to add a component of that class.
            TutorialOrder to = (TutorialOrder)gameObject.AddComponent(System.Type.GetType(order.Type));
            to.Init(order);
            TutorialOrders.Add(to);
        }

        if (SpriteRenderer != null) SpriteRenderer.sortingOrder = info.SpriteOrder;
        // Set after the orders are added so that the Color setter can pass the colour on to them.
        Color = info.Color;
        ParticlesIndex = info.ParticlesIndex;

        TimeBombInit(info);
    }

    void TimeBombInit(TutorialItemInfo info)
    {
        // Gives a child TextMeshPro the item's sorting order so the text draws in step with the
        // sprite.
        var bombText = GetComponentInChildren<TextMeshPro>();

        if(bombText != null)
        {
            GetComponentInChildren<TextMeshPro>().sortingOrder = info.SpriteOrder;
        }
    }


    public void FindNextOrder()
    {
        foreach (TutorialOrder it in TutorialOrders)
        {
            it.FindNextOrder();
        }
    }

    public virtual TutorialItemInfo GetInfo()
    {
        TutorialItemInfo info = new TutorialItemInfo();
        info.Color = Color;
        info.ID = ID;
        info.ItemIndex = ItemsIndex;
        info.X = transform.localPosition.x; info.Y = transform.localPosition.y;
        info.Type = TutorialItemType.Item;
        info.ParticlesIndex = ParticlesIndex;
        if (SpriteRenderer != null) 
            info.SpriteOrder = SpriteRenderer.sortingOrder;

        // Rebuilds the list from the components actually attached, so orders added or removed in
        // the editor are saved.
        TutorialOrders.Clear();
        TutorialOrders.AddRange(GetComponents<TutorialOrder>());
        for (int i = 0; i < TutorialOrders.Count; i++)
        {
            TutorialOrder tOrder = TutorialOrders[i];
            if (tOrder != null)
            {
                info.TutorialOrders.Add(tOrder.GetOrderInfo());
            }

        }

        return info;
    }

}
