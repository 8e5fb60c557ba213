/*
 * A layered ice cage. Each burst removes one point of Defence, refreshes the sprite and effect for
 * the remaining count, and reports success. The mission hook counts the panel toward IceCage
 * orders.
 */
using Coffee.UIEffects;
using UnityEngine;
using DG.Tweening;

public class IceCagePanel : Panel
{	
	public override void Init( Board board, PanelType type, int def, int val, string addInfo ) 
	{
		base.Init(board, type, def, val, null);

		SetSprite( Defence );
	}

	public override void Brust( Board arroundRoot, System.Action<bool, Panel> Complete ) 
	{
		// For example, Defence 2 becomes 1, and both the sprite and the effect receive 1.
		Defence--;

		SetSprite( Defence );

		EffectManager.Instance.IceCageEffect(m_Board.transform.position, Defence);
		SoundManager.Instance.PlayEffect( "ice_crush" );

        Complete( true, this );
    }

	public override void MissionApply()
	{
		MissionManager.Instance.MissionApply( gameObject, MissionType.OrderN, MissionKind.IceCage );
	}
}
