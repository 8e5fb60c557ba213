/*
 * A plain floor tile that never bursts and picks one of two sprites from its cell position.
 */
using UnityEngine;
using DG.Tweening;

public class DefaultPanel : Panel
{
	public override void Init( Board board, PanelType type, int def, int val, string addInfo ) 
	{
		base.Init(board, type, def, val, null);

		SetSprite( def );
	}

    public override void Brust( Board arroundRoot, System.Action<bool, Panel> Complete ) 
	{
        Complete.Invoke( false, this );
    }

	public override void SetSprite( int def )
	{
		if( m_SpriteRender == null )
		{
			return;
		}

		// The parity of the row-major cell index Y*MaxX+X picks the sprite. For example, X=1 and
		// Y=0 give 1, which is odd, so List_Sprite[1] is used.
		if( ( m_Board.Y * MatchDefine.MaxX + m_Board.X ) % 2 == 0 )
		{
			m_SpriteRender.sprite = List_Sprite[0];
		}
		else
		{
			m_SpriteRender.sprite = List_Sprite[1];
		}
	}
}
