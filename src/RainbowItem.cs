using UnityEngine;

public class RainbowItem : NormalItem
{
    public GameObject Aura_Light;
}
