/*
 * Extends a tutorial item with six sprite-animation frame sets, one per sprite slot, and keeps the
 * playing animation on the same slot as the static sprite. AllAnimations exports the sets as
 * arrays, and SetAnimation rebuilds them from such a list over two frames before the colour
 * chooses a slot. The SetSprite override hands the chosen set to the lazily cached
 * UI2DSpriteAnimation component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAnimation : TutorialItem
{
    [HideInInspector] public UI2DSpriteAnimation m_UI2DSpriteAnimation;
    private List<Sprite> m_Animation = new List<Sprite>();

    public List<Sprite> List_Animation_1;
    [HideInInspector] public List<Sprite> List_Animation_2;
    [HideInInspector] public List<Sprite> List_Animation_3;
    [HideInInspector] public List<Sprite> List_Animation_4;
    [HideInInspector] public List<Sprite> List_Animation_5;
    [HideInInspector] public List<Sprite> List_Animation_6;
    
    public List<Sprite> Animation
    {
        set
        {
            m_Animation = value;
            // The list is copied into the component's frame array, so later edits to the list do
            // not reach the running animation.
            UI2DSpriteAnimation.frames = value.ToArray();
        }
    }


    [HideInInspector]
    public List<Sprite[]> AllAnimations
    {
        get 
        {
            List<Sprite[]> li = new List<Sprite[]>();
            li.Add(List_Animation_1.ToArray());
            li.Add(List_Animation_2.ToArray());
            li.Add(List_Animation_3.ToArray());
            li.Add(List_Animation_4.ToArray());
            li.Add(List_Animation_5.ToArray());
            li.Add(List_Animation_6.ToArray());
            return li; 
        }
             
        
    }

    public UI2DSpriteAnimation UI2DSpriteAnimation
    {
        get
        {
            if (m_UI2DSpriteAnimation == null)
            {
                m_UI2DSpriteAnimation = GetComponent<UI2DSpriteAnimation>();
            }
            return m_UI2DSpriteAnimation;
        }
    }

    /// <summary>
    /// Expects at least six arrays, where indices 0 to 5 fill slots 1 to 6; any extra entries are
    /// ignored.
    /// </summary>
    public void SetAnimation(List<Sprite[]> List_Animations) 
    {
        StartCoroutine(CoroutineSetAnimation(List_Animations));
    }


    public IEnumerator CoroutineSetAnimation(List<Sprite[]> List_Animations) 
    {
        List_Animation_1.Clear();
        List_Animation_2.Clear();
        List_Animation_3.Clear();
        List_Animation_4.Clear();
        List_Animation_5.Clear();
        List_Animation_6.Clear();

        List_Animation_1 = null;
        List_Animation_2 = null;
        List_Animation_3 = null;
        List_Animation_4 = null;
        List_Animation_5 = null;
        List_Animation_6 = null;

        // The new lists are built one frame later, after the old ones have been cleared and
        // dropped.
        yield return null;

        List_Animation_1 = new List<Sprite>(List_Animations[0]);
        List_Animation_2 = new List<Sprite>(List_Animations[1]);
        List_Animation_3 = new List<Sprite>(List_Animations[2]);
        List_Animation_4 = new List<Sprite>(List_Animations[3]);
        List_Animation_5 = new List<Sprite>(List_Animations[4]);
        List_Animation_6 = new List<Sprite>(List_Animations[5]);

        // A colourless item with a single kind sprite uses slot 0. Otherwise the colour value
        // minus one picks the slot, so a value of 3 selects List_Animation_3.
        if (Color == ColorType.None && List_KindSprite.Length == 1) { SetSprite(0); }
        else { SetSprite((int)Color - 1); }
    }

    protected override void SetSprite(int index)
    {
        base.SetSprite(index);
        // Indices outside 0 to 5 leave the current animation frames unchanged.
        switch (index)
        {
            case 0:
                Animation = List_Animation_1;
                break;
            case 1:
                Animation = List_Animation_2;
                break;
            case 2:
                Animation = List_Animation_3;
                break;
            case 3:
                Animation = List_Animation_4;
                break;
            case 4:
                Animation = List_Animation_5;
                break;
            case 5:
                Animation = List_Animation_6;
                break;
        }
    }

    public override TutorialItemInfo GetInfo()
    {
        TutorialItemInfo info = base.GetInfo();
        info.Type = TutorialItemType.Animation;
        return info;
    }
}
