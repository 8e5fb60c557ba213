public static class CreatorPanelExtensions
{
    static readonly string[] Names = { "Key", "Sprial", "TimeBomb" };
    static readonly ItemType[] Kinds = { ItemType.Key, ItemType.Spiral, ItemType.TimeBomb };

    // What a creator gives next: the first kind its Creator_* name names that the field holds none of, else a normal item.
    public static ItemType NextItem(this CreatorPanel creator)
    {
        string name = creator.m_PanelType.ToString();
        for (int i = 0; i < Kinds.Length; i++)
            if (name.Contains(Names[i]) && !MatchManager.Instance.m_ListBoard.Exists(b => b.m_Item != null && b.m_Item.m_ItemType == Kinds[i]))
                return Kinds[i];
        return ItemType.Normal;
    }
}
