using UnityEngine;

// the super sale icon's animation switch (WorldMapUI.supersaleAnimation)
public class SpecialAni : MonoBehaviour
{
    public bool special_ani;
}
