/*
 * Built once as a static instance, its constructor marks the listed kinds as blocks and derives
 * both flags for every PanelType value, so Panel.ItemExist finds an entry for each defined kind.
 */
using System.Collections.Generic;

// Per panel kind: can an item stand on it, can a mission floor (Jam, Wafer) lie under it.
public class PanelManager
{
    public static PanelManager Instance = new PanelManager();

    public Dictionary<PanelType, PanelInfo> Dic_PanelInfo = new Dictionary<PanelType, PanelInfo>();

    PanelManager()
    {
        PanelType[] blocks = {
            PanelType.Default_Empty, PanelType.Creator_Empty, PanelType.Fixed_Block, PanelType.Bread_Block,
            PanelType.IceCream_Creator, PanelType.IceCream_Block, PanelType.Cracker, PanelType.S_Tree, PanelType.MagicColor,
            PanelType.JewelTree_A, PanelType.JewelTree_B, PanelType.JewelTree_C, PanelType.JewelTree_D,
            PanelType.Cake_A, PanelType.Cake_B, PanelType.Cake_C, PanelType.Cake_D,
            PanelType.Creator_Key_TimeBomb, PanelType.Creator_Key_Food, PanelType.Creator_Key, PanelType.Creator_Sprial_TimeBomb,
            PanelType.Creator_Food_TimeBomb, PanelType.Creator_Food_Sprial, PanelType.Creator_TimeBomb, PanelType.Creator_Sprial,
            PanelType.Creator_Food };

        foreach (PanelType type in System.Enum.GetValues(typeof(PanelType)))
        {
            // A linear search per value, run only once at construction.
            bool block = System.Array.IndexOf(blocks, type) >= 0;
            // A block holds no item and no mission floor; ConveyerBelt holds an item but no
            // mission floor; any other kind, such as Jam, gets both true.
            Dic_PanelInfo[type] = new PanelInfo { ItemExist = !block, TogetherMission = !block && type != PanelType.ConveyerBelt };
        }
    }
}
