/*
 * A jam panel whose Create plays the jam effect and sound and reports a Jam mission. Init sets the
 * sprite from Defence.
 */
using UnityEngine;
using DG.Tweening;

public class JamPanel : Panel
{	
	public override void Init( Board board, PanelType type, int def, int val, string addInfo ) 
	{
		base.Init(board, type, def, val, null);

		SetSprite( Defence );
	}

	public override void Create()
	{
		EffectManager.Instance.JamEffect(m_Board.transform.position);
		SoundManager.Instance.PlayEffect( "icecream_grows" );
		// Creating a jam panel counts toward the mission right away.
		MissionApply();
	}

	public override void MissionApply()
	{
		MissionManager.Instance.MissionApply( gameObject, MissionType.Jam, MissionKind.Jam );
	}
}
