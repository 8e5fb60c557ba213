/*
 * Implements a coloured cracker panel. Its burst succeeds only when there is no source board or
 * when the neighbouring item matches its colour. A successful burst clears Defence and plays an
 * effect and sound, the result goes to the Complete callback, and the mission hook counts the
 * panel toward Cracker orders.
 */
using Coffee.UIEffects;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class CrackerPanel : Panel
{
	private ColorType m_Color;
	private bool _ok;

	public override void Init( Board board, PanelType type, int def, int val, string addInfo ) 
	{
		base.Init(board, type, def, val, null);

		SetColorSprite( def );
	}

	public void SetColorSprite( int def )
	{
		// def is the colour id. Rnd is resolved once here to a random colour from m_AppearColor,
		// and the panel keeps that colour afterwards.
		m_Color = (ColorType)def;

		if( m_Color == ColorType.Rnd )
		{
			m_Color = MatchManager.Instance.m_AppearColor[ Random.Range( 0, MatchManager.Instance.m_AppearColor.Count ) ];
		}
			
		// Sprites are indexed by colour minus one, so colour 1 uses List_Sprite[0].
		m_SpriteRender.sprite = List_Sprite[ (int)m_Color - 1 ];
	}

	public override void Brust( Board arroundRoot, System.Action<bool, Panel> Complete ) 
	{
  		// A null arroundRoot is a direct hit and succeeds. Otherwise the neighbour's item colour
  		// must equal m_Color.
  		if( arroundRoot == null )
		{
			_ok = true;
		}
		else if( arroundRoot.m_Item == null )
		{
			Debug.LogError("아이템은 무조껀 있을꺼라고 예상했는데 어떻게 타는거지??");
			_ok = false;
		}
		else if( arroundRoot.m_Item.m_Color == m_Color )
		{
			_ok = true;
		}
		else
		{
			_ok = false;
		}

		if( _ok )
		{
			// Clears Defence in one hit, whatever its previous value.
			Defence = 0;
        
			EffectManager.Instance.CrackerEffect(m_Board.transform.position, (int)m_Color - 1);
			SoundManager.Instance.PlayEffect( "spiral_destroy" );
		}

		Complete( _ok, this );
	}

	public override void MissionApply()
	{
		MissionManager.Instance.MissionApply( gameObject, MissionType.OrderN, MissionKind.Cracker );
	}
}
