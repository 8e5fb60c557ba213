/*
 * Builds the tutorial editor scene from a TutorialManager, an ObjectPool and a
 * TutorialEditorManager whose TutorialInfo receives two pages. Each page is a clone of tm.PaseObj
 * holding clones of tm's item prefabs, placed on the cell grid and given TutorialOrder components
 * with an ID, a step index and a time. SwapAndMatch adds the hand, swap and match sequence that
 * both pages share. tm's prefabs (PaseObj, Items, Panels, AnimationItems) are read only after
 * TutorialPieces(tm) has run. Once both pages exist, a final pass sorts every order into its
 * page's sections by step.
 */
using UnityEngine;

// The tutorial editor scene: stage 1's tutorial as its author laid it out (pages, pieces and orders), previewed
// at Start; TutorialEditorManager.SaveTutorial writes it to Resources/Tutorial/1.
public static partial class Scenes
{
    static void BuildTutorialEditor()
    {
        GameObject tmGo = Root("TutorialManager");
        tmGo.AddComponent<TutorialInfo>();
        TutorialManager tm = tmGo.AddComponent<TutorialManager>();
        TutorialPieces(tm);
        tm.Text = Add<UILabel>("Text", tmGo);
        tm.TextMini = Add<UILabel>("TextMini", tmGo);
        Root("ObjectPool").AddComponent<ObjectPool>();

        GameObject go = Root("TutorialEditorManager");
        TutorialEditorManager ed = go.AddComponent<TutorialEditorManager>();
        ed.TutorialManager = tm;
        // This is the component on the manager's prefab itself, not on a page clone.
        ed.PaseObj = tm.PaseObj.GetComponent<TutorialPase>();
        ed.Particles = tm.Particles;
        ed.Stage = 1;
        ed.PanelY = 4;
        ed.RootObj = Obj("Tutorial", go);
        // InfoToBeCreated and the TutorialInfo on RootObj are the same object, and EditorPase
        // appends each page to its Pases.
        TutorialInfo info = ed.InfoToBeCreated = ed.RootObj.AddComponent<TutorialInfo>();
        info.m_TextTableIndex.AddRange(new[] { 300, 301 });
        // The first colours that fall in after the first page's move (stage 1 draws YELLOW to PURPLE).
        info.List_Seed = new System.Collections.Generic.List<ColorType> { ColorType.BLUE, ColorType.PURPLE, ColorType.YELLOW };

        // Page 1, stage 1's bottom left corner: the red candy swaps with the blue one below it and three reds burst.
        TutorialPase p = EditorPase(ed, tm, 0, 0, 8, 1, 8, 2, 8, 2, 7);
        // Page 0 uses low IDs, and r3 at (2,7) sits just above b at (2,8).
        TutorialItem r1 = Piece(p, tm.Items[0], 1, 0, 0, 8, ColorType.RED), r2 = Piece(p, tm.Items[0], 2, 0, 1, 8, ColorType.RED);
        TutorialItem b = Piece(p, tm.Items[0], 3, 0, 2, 8, ColorType.BLUE), r3 = Piece(p, tm.Items[0], 4, 0, 2, 7, ColorType.RED);
        // r3 swaps onto b, and r2 is the match centre with r1 and r3 as its targets.
        TutorialMatching match = SwapAndMatch(p, tm, r3, b, r2, r1, r3);
        // Flagged isNotUseOrder, the section pass skips this delete, so it is held only as the
        // match's NextOrder.
        match.NextOrder = Order<TutorialDelete>(r2, 106, 2, 0.3f);
        match.NextOrder.isNotUseOrder = true;
        Order<TutorialEmphasis>(b, 107, 3, 1f);

        // Page 2: four greens line up and leave a line item that sparkles.
        p = EditorPase(ed, tm, 1, 2, 4, 3, 4, 4, 4, 5, 4, 4, 5);
        // Page 1 IDs start at 1000, the same PaseIndex * 1000 base that SwapAndMatch and
        // EditorPase use (hand 1099, orders 1101 to 1105, cover 1999).
        TutorialItem g1 = Piece(p, tm.Items[0], 1001, 0, 2, 4, ColorType.GREEN), g2 = Piece(p, tm.Items[0], 1002, 0, 3, 4, ColorType.GREEN);
        TutorialItem y = Piece(p, tm.Items[0], 1003, 0, 4, 4, ColorType.YELLOW), g3 = Piece(p, tm.Items[0], 1004, 0, 5, 4, ColorType.GREEN);
        TutorialItem g4 = Piece(p, tm.Items[0], 1005, 0, 4, 5, ColorType.GREEN);
        // g4 at (4,5) moves onto y at (4,4), and g4 is also the centre, with g1, g2 and g3
        // bursting into it.
        SwapAndMatch(p, tm, g4, y, g4, g1, g2, g3);
        Order<TutorialDelete>(g4, 1106, 3, 0.3f);
        // The line item is the Items[2] prefab with ItemsIndex 2, placed on the cell where the
        // match centred.
        TutorialItem line = Piece(p, tm.Items[2], 1007, 2, 4, 4, ColorType.GREEN);
        Order<TutorialProduce>(line, 1107, 3, 0.3f);
        // It pulses back and forth from scale 1.39 during step 4.
        TutorialScale scale = Order<TutorialScale>(line, 1108, 4, 0.6f);
        scale.isPingPong = true;
        scale.StartScale = 1.39f;
        TutorialItem sparkle = Piece(p, tm.AnimationItems[0], 1008, 0, 4, 4, ColorType.GREEN);
        Order<TutorialProduce>(sparkle, 1109, 4, 0.6f);
        Order<TutorialAnimating>(sparkle, 1110, 4, 0.6f);

        // Example: an order with Order 3 on a page that has sections 0 and 1 first adds sections 2
        // and 3, each with OrderIndex equal to its position. Inactive children are searched too.
        foreach (TutorialPase pase in ed.TutorialPases)
            foreach (TutorialOrder o in pase.GetComponentsInChildren<TutorialOrder>(true))
                if (!o.isNotUseOrder)
                {
                    while (pase.SectionrList.Count <= o.Order) pase.SectionrList.Add(new TutorialSection { OrderIndex = pase.SectionrList.Count });
                    pase.SectionrList[o.Order].OrderList.Add(o);
                }
    }

    // The hand shows, drags mover onto other, and the line bursts into center; orders 0 to 2 of the page.
    static TutorialMatching SwapAndMatch(TutorialPase p, TutorialManager tm, TutorialItem mover, TutorialItem other, TutorialItem center, params TutorialItem[] line)
    {
        // Page 0 gives hand 99 and orders 101 to 105, and page 1 gives 1099 and 1101 to 1105.
        int id = p.PaseIndex * 1000;
        // The hand is created at Cell(0,0) and then moved onto the mover, with sortingOrder 10 to
        // draw it above the candies.
        TutorialItem hand = Piece(p, tm.Items[1], id + 99, 1, 0, 0, ColorType.None);
        hand.transform.localPosition = mover.transform.localPosition;
        hand.SpriteRenderer.sortingOrder = 10;
        // Step 0 fades the hand in from alpha 0 to 100.
        TutorialAlpha show = Order<TutorialAlpha>(hand, id + 101, 0, 0.5f);
        show.StartAlpha = 0;
        show.EndAlpha = 100;
        // In step 1 the swap and the hand's move both head to other over 0.5 seconds.
        Order<TutorialSwap>(mover, id + 102, 1, 0.5f).Target = other.transform;
        Order<TutorialMove>(hand, id + 103, 1, 0.5f).Target = other.transform;
        TutorialMatching match = Order<TutorialMatching>(center, id + 104, 2, 0.5f);
        foreach (TutorialItem i in line) match.TargetObject.Add(i.gameObject);
        match.ParticleIndex = 1;
        // This second alpha order on the hand runs in step 2, with its alpha values left at their
        // defaults.
        Order<TutorialAlpha>(hand, id + 105, 2, 0.5f);
        return match;
    }

    static TutorialPase EditorPase(TutorialEditorManager ed, TutorialManager tm, int index, params int[] cells)
    {
        TutorialPase p = Object.Instantiate(tm.PaseObj, ed.RootObj.transform).GetComponent<TutorialPase>();
        p.name = "Pase" + index;
        p.PaseIndex = index;
        // Cell(-4,-4) gives (-4 * BoardWidth, 4 * BoardHeight, 0).
        p.transform.localPosition = Cell(-4, -4);
        // cells are read as x,y pairs, so page 1's ten numbers give (2,4), (3,4), (4,4), (5,4) and
        // (4,5). SetBorder runs only after all points are added.
        for (int i = 0; i < cells.Length; i += 2) p.Points.Add(new Point { x = cells[i], y = cells[i + 1] });
        p.SetBorder();
        ed.TutorialPases.Add(p);
        ed.InfoToBeCreated.Pases.Add(p);
        // The cover is a clone of Panels[0] with ID index * 1000 + 999, e.g. 999 on page 0.
        TutorialItem cover = Object.Instantiate(tm.Panels[0].gameObject, p.PanelDefaultRoot.transform).GetComponent<TutorialItem>();
        cover.ID = index * 1000 + 999;
        cover.Color = ColorType.None;
        p.Items.Add(cover);
        return p;
    }

    static TutorialItem Piece(TutorialPase p, TutorialItem prefab, int id, int itemIndex, int x, int y, ColorType color)
    {
        TutorialItem item = Object.Instantiate(prefab.gameObject, p.ItemRoot.transform).GetComponent<TutorialItem>();
        // The name is the prefab name plus the ID.
        item.name = prefab.name + id;
        item.ID = id;
        item.ItemsIndex = itemIndex;
        item.Color = color;
        item.transform.localPosition = Cell(x, y);
        p.Items.Add(item);
        return item;
    }

    static T Order<T>(TutorialItem item, int id, int order, float time) where T : TutorialOrder
    {
        // Orders are added as components on the item's own GameObject, so one item can carry
        // several, like the hand's alpha and move.
        T o = item.gameObject.AddComponent<T>();
        o.ID = id;
        o.Order = order;
        o.Time = time;
        return o;
    }

    static Vector3 Cell(int x, int y)
    {
        // y is negated so rows grow downward: Cell(2,7) is (2 * BoardWidth, -7 * BoardHeight, 0).
        return new Vector3(x * MatchDefine.BoardWidth, -y * MatchDefine.BoardHeight, 0);
    }
}
