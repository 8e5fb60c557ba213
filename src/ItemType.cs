/// <summary>
/// Item kinds; each value also indexes MatchManager.List_ItemPrefab, starting with None at 0.
/// </summary>
public enum ItemType
{
    None = 0,
    Normal,
    Line_X,
    Line_Y,
    Line_C,
    Bomb,
    Rainbow,
    Donut,
    Spiral,
    JellyBear,
    TimeBomb,
    Mystery,
    Chameleon,
    JellyMon,
    Ghost,
    Key,
    Food,
    Default
}
