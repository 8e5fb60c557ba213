using UnityEngine;

// One piece of a 2x2 cake (Cake_A top left, B top right, C bottom left, D bottom right). The pieces share their
// Defence: a hit on any lowers all four; at 0 the cake goes and its ability bursts the rings around it. While
// that runs (IsCakeAbility) cakes take no hits.
public class CakePanel : Panel
{
    public static bool IsCakeAbility = false;

    static readonly SQR_DIR[] ToA = { SQR_DIR.NONE, SQR_DIR.LEFT, SQR_DIR.TOP, SQR_DIR.TOPLEFT };
    static readonly SQR_DIR[] FromA = { SQR_DIR.NONE, SQR_DIR.RIGHT, SQR_DIR.BOTTOM, SQR_DIR.BOTTOMRIGHT };

    public override void Brust(Board arroundRoot, System.Action<bool, Panel> Complete)
    {
        if (IsCakeAbility)
        {
            Complete(false, this);
            return;
        }
        Board root = m_Board[ToA[m_PanelType - PanelType.Cake_A]];
        for (int i = 0; i < 4; i++)
        {
            Board b = root[FromA[i]];
            CakePanel piece = b == null ? null : b.GetPanel<CakePanel>();
            if (piece == null || piece.m_PanelType != PanelType.Cake_A + i)
                continue;
            piece.Defence--;
            piece.SetSprite(piece.Defence);
            if (piece != this && piece.Defence <= 0)
            {
                b.m_ListPanel.Remove(piece);
                Destroy(piece.gameObject);
            }
        }
        EffectManager.Instance.CakeEffect(root.transform.position + new Vector3(0.36f, -0.36f), System.Math.Max(Defence, 0));
        if (Defence <= 0)
            AbilityManager.Instance.Ability_CakePanel(root, null);
        Complete(true, this);
    }
}
