using UnityEngine;

public class RainbowItem : Item
{
    public GameObject Aura_Light;
}
