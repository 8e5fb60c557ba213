/*
 * Runs one tile of a conveyor belt. Init reads the tile's JSON config into m_ConveyerBeltInfo,
 * picks a straight or corner sprite and rotation, and for Start and End tiles places a mask and a
 * particle at the belt's open side. A belt step goes through three calls. ConveyerBeltInItSetting
 * moves each board's item into CoveyerItem. ConveyerBeltMove then tweens items along according to
 * the tile type: Start recreates the item held on EndBoard, Mid and End pull in from the Dir_In
 * neighbour, and End also slides its own item out and destroys it. ConveyerBeltStop hides the
 * arrows. Brust always reports false.
 */
using UnityEngine;
using DG.Tweening;
using JsonFx.Json;

public class ConveyerBeltPanel : Panel
{
	public GameObject m_Mask;

	public SpriteRenderer m_Active_1_1 = null;
	public SpriteRenderer m_Active_1_2 = null;
	public SpriteRenderer m_Active_2_1 = null;

	public GameObject m_Particle = null;

	/// <summary>
	/// Filled in Init from the addInfo JSON. Type selects the move branch, and Dir_In and Dir_Out
	/// pick neighbours, offsets and rotation.
	/// </summary>
	public ConveyerBeltInfo m_ConveyerBeltInfo;

	/// <summary>
	/// Set by Init from the direction difference. SetArrow uses it to choose between the two
	/// straight arrow sprites and the single corner one.
	/// </summary>
	public bool isStraight = true;

	/// <summary>
	/// Board whose CoveyerItem the Start tile copies from. It must be assigned before
	/// ConveyerBeltMove_Start runs.
	/// </summary>
	[HideInInspector] public Board EndBoard;

	/// <summary>
	/// SetSpeedBased turns this into a speed in world units per second rather than a duration, so a
	/// longer hop takes proportionally longer.
	/// </summary>
	const float ConveyerBeltSpeed = 1.2f;
	const Ease ConveyerBeltEase = Ease.InOutQuad;

	public void SetArrow( bool onoff )
	{
		if( isStraight )
		{
			m_Active_1_1.gameObject.SetActive( onoff );
			m_Active_1_2.gameObject.SetActive( onoff );
		}
		else
		{
			m_Active_2_1.gameObject.SetActive( onoff );
		}
	}
	public override void Init( Board board, PanelType type, int def, int val, string addInfo )
	{
		// The base receives null for addInfo, and this class parses the string itself below.
		base.Init(board, type, def, val, null);

		m_Active_1_1.gameObject.SetActive( false );
		m_Active_1_2.gameObject.SetActive( false );
		m_Active_2_1.gameObject.SetActive( false );

		m_ConveyerBeltInfo = JsonReader.Deserialize<ConveyerBeltInfo>( addInfo );

		// A difference of 2 is treated as a straight run and any other value as a corner. For
		// example, Dir_In 0 and Dir_Out 2 give 2, which is straight.
		int dirDiff = Mathf.Abs( (int)m_ConveyerBeltInfo.Dir_In - (int)m_ConveyerBeltInfo.Dir_Out );

		if( dirDiff == 2)
		{		
			isStraight = true;
			m_SpriteRender.sprite = List_Sprite[0];
			// Each direction step is a quarter turn, so a Dir_In value of 1 gives z = -90.
			m_SpriteRender.transform.localEulerAngles = new Vector3( 0f, 0f, (int)m_ConveyerBeltInfo.Dir_In * -90 );			
		}
		else
		{
			isStraight = false;
			m_SpriteRender.sprite = List_Sprite[1];
			// Corners bend one of two ways. When Dir_In follows Dir_Out, the corner sprite is only
			// rotated. Otherwise it is flipped 180 degrees about X and rotated the opposite way
			// (Dir_In * 90) to mirror it.
			if( m_ConveyerBeltInfo.Dir_Out.Next() == m_ConveyerBeltInfo.Dir_In )
			{
				m_SpriteRender.transform.localEulerAngles = new Vector3( 0f, 0f, (int)m_ConveyerBeltInfo.Dir_In * -90 );
			}
			else
			{
				m_SpriteRender.transform.localEulerAngles = new Vector3( 180f, 0f, (int)m_ConveyerBeltInfo.Dir_In * 90 );
			}
		}

		// Shifts the mask by -0.36 on X and Y, the same distance the particle is placed from the
		// cell centre below.
		Vector3 offset = new Vector3( -0.36f, -0.36f, 0f );

		if( m_ConveyerBeltInfo.Type == ConveyerBeltType.Start || m_ConveyerBeltInfo.Type == ConveyerBeltType.End)
		{
			m_Mask.SetActive( true );

			// Start tiles use the side items enter from, and End tiles the side they leave
			// through. The mask goes one whole cell beyond that side, at z 0.1 for Left and Top
			// and z 0.15 for Right and Bottom.
			ConveyerBeltDir dir = ( m_ConveyerBeltInfo.Type == ConveyerBeltType.Start) ? m_ConveyerBeltInfo.Dir_In : m_ConveyerBeltInfo.Dir_Out;

			if( dir == ConveyerBeltDir.Left )
			{
				m_Mask.transform.position = m_Board.GetBoardPos() + offset + new Vector3( -MatchDefine.BoardWidth, 0f, 0.1f );
			}
			else if( dir == ConveyerBeltDir.Top )
			{
				m_Mask.transform.position = m_Board.GetBoardPos() + offset + new Vector3( 0f, MatchDefine.BoardHeight, 0.1f );
			}
			else if( dir == ConveyerBeltDir.Right )
			{
				m_Mask.transform.position = m_Board.GetBoardPos() + offset + new Vector3( MatchDefine.BoardWidth, 0f, 0.15f );
			}
			else if( dir == ConveyerBeltDir.Bottom )
			{
				m_Mask.transform.position = m_Board.GetBoardPos() + offset + new Vector3( 0f, -MatchDefine.BoardHeight, 0.15f );
			}
		}
		else
		{
			m_Mask.SetActive( false );
		}

		if( m_ConveyerBeltInfo.Type == ConveyerBeltType.Start || m_ConveyerBeltInfo.Type == ConveyerBeltType.End)
		{
			m_Particle.SetActive( true );

			// Uses the same side choice as the mask. The particle sits 0.36 from the centre on
			// that edge at z -0.2, with a rotation of 0, 180, 270 or 90 depending on the side.
			ConveyerBeltDir dir = ( m_ConveyerBeltInfo.Type == ConveyerBeltType.Start) ? m_ConveyerBeltInfo.Dir_In : m_ConveyerBeltInfo.Dir_Out;

			if( dir == ConveyerBeltDir.Left )
			{
				m_Particle.transform.position = m_Board.GetBoardPos() + new Vector3( -0.36f, 0f, -0.2f );
				m_Particle.transform.eulerAngles = new Vector3( 0f, 0f, 0f );
			}
			else if( dir == ConveyerBeltDir.Right )
			{
				m_Particle.transform.position = m_Board.GetBoardPos() + new Vector3( 0.36f, 0f, -0.2f );
				m_Particle.transform.eulerAngles = new Vector3( 0f, 0f, 180f );
			}
			else if( dir == ConveyerBeltDir.Top )
			{
				m_Particle.transform.position = m_Board.GetBoardPos() + new Vector3( 0f, 0.36f, -0.2f );
				m_Particle.transform.eulerAngles = new Vector3( 0f, 0f, 270f );
			}
			else if( dir == ConveyerBeltDir.Bottom )
			{
				m_Particle.transform.position = m_Board.GetBoardPos() + new Vector3( 0f, -0.36f, -0.2f );
				m_Particle.transform.eulerAngles = new Vector3( 0f, 0f, 90f );
			}
		}
		else
		{
			m_Particle.SetActive( false );
		}
	}

	public override void Brust( Board arroundRoot, System.Action<bool, Panel> Complete ) 
	{
		// The belt tile is not removed by bursts.
		Complete( false, this );
	}

	public void ConveyerBeltInItSetting()
	{
		// Moves the item into CoveyerItem and empties m_Item. The move methods read their
		// neighbours' CoveyerItem, so running this on every belt tile first bases each move on the
		// items held before the step, not on ones that have already moved in.
		m_Board.CoveyerItem = m_Board.m_Item;
		m_Board.m_Item = null;

		SetArrow( true );
	}

	public void ConveyerBeltStop()
	{
		SetArrow( false );
	}

	public void ConveyerBeltMove( System.Action Complete )
	{
		// A Type other than Start, Mid or End matches no case, and Complete is not called.
		switch( m_ConveyerBeltInfo.Type )
		{
		case ConveyerBeltType.Start:
			ConveyerBeltMove_Start( Complete );
			break;
		case ConveyerBeltType.Mid:
			ConveyerBeltMove_Mid( Complete );
			break;
		case ConveyerBeltType.End:
			ConveyerBeltMove_End( Complete );
			break;
		}
	}

	public void ConveyerBeltMove_Start( System.Action Complete )
	{
		// If EndBoard holds nothing, there is nothing to bring in, so the callback fires at once.
		if( EndBoard.CoveyerItem == null )
		{
			Complete();
			return;
		}

		// A new item is generated with the same type, colour and value instead of reusing the
		// object, and a JellyMon also carries over its eat count.
		m_Board.GenItem( EndBoard.CoveyerItem.m_ItemType, EndBoard.CoveyerItem.m_Color, EndBoard.CoveyerItem.m_Value, false, false, true );
		switch (EndBoard.CoveyerItem.m_ItemType) {
			case ItemType.JellyMon :
				((JellyMon)m_Board.m_Item).CopyJellyMon( ((JellyMon)EndBoard.CoveyerItem).m_EatCnt );

				break;
		}

		float end_z = 0f;

		// The new item starts one cell away on the Dir_In side. end_z is 0.06 for Left and Top and
		// 0.11 for Right and Bottom, 0.04 less than the mask's z on the same side.
		switch( m_ConveyerBeltInfo.Dir_In )
		{
		case ConveyerBeltDir.Left:
			end_z = 0.06f;
			m_Board.m_Item.transform.position = m_Board.GetBoardPos() + new Vector3( -MatchDefine.BoardWidth, 0f, end_z );
			break;
		case ConveyerBeltDir.Top:
			end_z = 0.06f;
			m_Board.m_Item.transform.position = m_Board.GetBoardPos() + new Vector3( 0f, MatchDefine.BoardHeight,end_z );
			break;
		case ConveyerBeltDir.Right:
			end_z = 0.11f;
			m_Board.m_Item.transform.position = m_Board.GetBoardPos() + new Vector3( MatchDefine.BoardWidth, 0f, end_z );
			break;
		case ConveyerBeltDir.Bottom:
			end_z = 0.11f;
			m_Board.m_Item.transform.position = m_Board.GetBoardPos() + new Vector3( 0f, -MatchDefine.BoardHeight, end_z );
			break;
		}

		Vector3 dst = m_Board.GetBoardPos() + new Vector3( 0f, 0f, end_z );

		Tween tween = m_Board.m_Item.transform.DOMove( dst, ConveyerBeltSpeed ).SetSpeedBased().SetEase( ConveyerBeltEase );
		tween.OnComplete ( 
			() =>
			{
				// Snaps the item to the exact board position, dropping end_z to z 0, and flags the
				// board for a match check before signalling completion.
				m_Board.m_Item.transform.position = m_Board.GetBoardPos();
				m_Board.m_MatchingCheck = true;
				
				Complete();
			}
		);
	}

	public void ConveyerBeltMove_Mid( System.Action Complete )
	{
		Board board = null;

		if( m_ConveyerBeltInfo.Dir_In == ConveyerBeltDir.Left )
		{
			board = m_Board[ SQR_DIR.LEFT ];
		}
		else if( m_ConveyerBeltInfo.Dir_In == ConveyerBeltDir.Right )
		{
			board = m_Board[ SQR_DIR.RIGHT ];
		}
		else if( m_ConveyerBeltInfo.Dir_In == ConveyerBeltDir.Top )
		{
			board = m_Board[ SQR_DIR.TOP ];
		}
		else
		{
			board = m_Board[ SQR_DIR.BOTTOM ];
		}

		// The neighbour on the Dir_In side hands over its stored item, and the item's m_Board is
		// repointed so the item belongs to this board.
		if( board.CoveyerItem != null )
		{
			m_Board.m_Item = board.CoveyerItem;
			m_Board.m_Item.m_Board = m_Board;
		}
		else
		{
			// With no incoming item, the method finishes immediately and leaves m_Item as it is.
			Complete();
			return;
		}

		Vector3 dst = m_Board.GetBoardPos();

		Tween tween = m_Board.m_Item.transform.DOMove( dst, ConveyerBeltSpeed ).SetSpeedBased().SetEase( ConveyerBeltEase );
		tween.OnComplete( 
			() =>
			{
				m_Board.m_Item.transform.position = m_Board.GetBoardPos();
				m_Board.m_MatchingCheck = true;
				
				Complete();
			}
		);
	}

	public void ConveyerBeltMove_End( System.Action Complete )
	{
		float end_z = 0f;

		// Uses the same z split as Start (0.06 for Left and Top, 0.11 otherwise), but chosen by
		// Dir_Out and applied to both the incoming and the outgoing item.
		if( m_ConveyerBeltInfo.Dir_Out == ConveyerBeltDir.Left || m_ConveyerBeltInfo.Dir_Out == ConveyerBeltDir.Top )
		{
			end_z = 0.06f;
		}
		else
		{
			end_z = 0.11f;
		}

		Board board = null;

		if( m_ConveyerBeltInfo.Dir_In == ConveyerBeltDir.Left )
		{
			board = m_Board[ SQR_DIR.LEFT ];
		}
		else if( m_ConveyerBeltInfo.Dir_In == ConveyerBeltDir.Right )
		{
			board = m_Board[ SQR_DIR.RIGHT ];
		}
		else if( m_ConveyerBeltInfo.Dir_In == ConveyerBeltDir.Top )
		{
			board = m_Board[ SQR_DIR.TOP ];
		}
		else
		{
			board = m_Board[ SQR_DIR.BOTTOM ];
		}

		// The incoming item moves in as in Mid, but its OnComplete does not call Complete. The
		// callback is tied only to the outgoing item below.
		if( board.CoveyerItem != null )
		{
			m_Board.m_Item = board.CoveyerItem;
			m_Board.m_Item.m_Board = m_Board;

			m_Board.m_Item.transform.position += new Vector3( 0f, 0f, end_z );

			Vector3 dst = m_Board.GetBoardPos() + new Vector3( 0f, 0f, end_z );;

			Tween tween = m_Board.m_Item.transform.DOMove( dst, ConveyerBeltSpeed ).SetSpeedBased().SetEase( ConveyerBeltEase );
			tween.OnComplete( 
				() =>
				{
					m_Board.m_Item.transform.position = m_Board.GetBoardPos();
					m_Board.m_MatchingCheck = true;
				}
			);
		}

		// The tile's own stored item slides one cell out on the Dir_Out side and is destroyed when
		// the tween ends, after which Complete runs. With no stored item, Complete runs at once.
		if( m_Board.CoveyerItem != null )
		{
			Vector3 dst = Vector3.zero;
			switch( m_ConveyerBeltInfo.Dir_Out )
			{
			case ConveyerBeltDir.Left:
				dst = m_Board.GetBoardPos() + new Vector3( -MatchDefine.BoardWidth, 0f, end_z );
				break;
			case ConveyerBeltDir.Top:
				dst = m_Board.GetBoardPos() + new Vector3( 0f, MatchDefine.BoardHeight, end_z );
				break;
			case ConveyerBeltDir.Right:
				dst = m_Board.GetBoardPos() + new Vector3( MatchDefine.BoardWidth, 0f, end_z );
				break;
			case ConveyerBeltDir.Bottom:
				dst = m_Board.GetBoardPos() + new Vector3( 0f, -MatchDefine.BoardHeight, end_z );
				break;
			}
			
			m_Board.CoveyerItem.transform.position += new Vector3( 0f, 0f, end_z );

			Tween tween = m_Board.CoveyerItem.transform.DOMove( dst, ConveyerBeltSpeed ).SetSpeedBased().SetEase( ConveyerBeltEase );
			tween.OnComplete( 
				() =>
				{
					m_Board.CoveyerItem.Destroy();
					
					Complete();
				}
			);
		}
		else
		{
			Complete();
		}
	}
}
