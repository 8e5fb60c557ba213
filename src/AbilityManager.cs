/*
 * Runs the board effects of special items, item combinations and purchased tools as Unity
 * coroutines on one scene-wide instance. Each public Ability_ method only starts a matching Co_
 * coroutine, which plays effects and sound and then bursts boards, either all at once, in timed
 * waves, or step by step along a direction through the shared Shot_Dir and BigShot_Dir walkers.
 * Combination abilities read the swapped pair from the static Item.Swap_A and Item.Swap_B, so they
 * depend on those being set by the swap that triggered them. Many coroutines raise
 * MatchManager.SpecialEffect while they run and clear it at their end, and several hand control
 * back through a complete callback partway through. Hammer, CrossBomb and ColorThunder are
 * returned as IEnumerator, so the caller has to start them itself.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AbilityManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach this component only after it has woken.
	/// </summary>
	public static AbilityManager Instance;
	/// <summary>
	/// Cached in Start from MatchManager.Instance; abilities started before Start would find this
	/// null.
	/// </summary>
	public MatchManager m_MatchMgr;
	public EffectManager m_EffectMgr;
	
	/// <summary>
	/// Gap in seconds between successive boards or waves in the line and bomb bursts.
	/// </summary>
	private const float SerialBrustDelay = 0.08f;
	/// <summary>
	/// Extra gap added to SerialBrustDelay in the bonus cross stagger, giving 0.11 seconds per
	/// step.
	/// </summary>
	private float BC_adddelay = 0.03f;
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		m_MatchMgr = MatchManager.Instance;
		m_EffectMgr = EffectManager.Instance;
	}

	public void Ability_LineX(Board board)
	{
		StartCoroutine(Co_Ability_LineX(board));
	}
	/// <summary>
	/// Plays the horizontal line effect and fires two walkers left and right from the neighbours;
	/// the centre board itself is not burst here.
	/// </summary>
	IEnumerator Co_Ability_LineX(Board board)
	{
		LineEffect lineEffect = m_EffectMgr.GetLineEffect();
		// With no item on the board the effects fall back to ColorType.None instead of reading
		// m_Item.
		lineEffect.LineXEffect(board.transform.position, board.IsItemExist == false ? ColorType.None : board.m_Item.m_Color);
		lineEffect.LineShotEffect(board.IsItemExist == false ? ColorType.None : board.m_Item.m_Color, LineType.LineX, false);
		SoundManager.Instance.PlayEffect("line", false);
		// The board indexer gives the neighbour in that direction; Shot_Dir does nothing if it is
		// null, so a line at the grid edge just skips that side.
		StartCoroutine(Shot_Dir(board[SQR_DIR.LEFT], SQR_DIR.LEFT, board.m_IsJamBoard));
		StartCoroutine(Shot_Dir(board[SQR_DIR.RIGHT], SQR_DIR.RIGHT, board.m_IsJamBoard));
		yield return null;
	}

	public void Ability_LineY(Board board)
	{
		StartCoroutine(Co_Ability_LineY(board));
	}
	IEnumerator Co_Ability_LineY(Board board)
	{
		LineEffect lineEffect = m_EffectMgr.GetLineEffect();
		lineEffect.LineYEffect(board.transform.position, board.IsItemExist == false ? ColorType.None : board.m_Item.m_Color);
		lineEffect.LineShotEffect(board.IsItemExist == false ? ColorType.None : board.m_Item.m_Color, LineType.LineY, false);
		SoundManager.Instance.PlayEffect("line");
		StartCoroutine(Shot_Dir(board[SQR_DIR.TOP], SQR_DIR.TOP, board.m_IsJamBoard));
		StartCoroutine(Shot_Dir(board[SQR_DIR.BOTTOM], SQR_DIR.BOTTOM, board.m_IsJamBoard));
		yield return null;
	}

	/// <summary>
	/// Walks the boards that GetBoardDir returns from the given start, bursting one every
	/// SerialBrustDelay seconds. A board holding a SpiralItem or carrying an S_TreePanel is burst
	/// and then stops the walk, so the line never passes it. The jam flag is threaded through
	/// JamPanelCreateCountinue, whose return value decides the flag for the next board.
	/// </summary>
	IEnumerator Shot_Dir(Board board, SQR_DIR dir, bool jam)
	{
		if (board != null)
		{
			List<Board> _list = board.GetBoardDir(dir);
			for (int n = 0; n < _list.Count; ++n)
			{
				_list[n].Brust();
				if (_list[n].m_Item is SpiralItem) break;
				if (_list[n].GetPanel<S_TreePanel>() != null) break;
				jam = _list[n].JamPanelCreateCountinue(jam);
				yield return new WaitForSeconds(SerialBrustDelay);
			}
		}
	}
	/*anim_line*/
	public void Ability_LineLine(ColorType color)
	{
		StartCoroutine(Co_Ability_LineLine(color));
	}
	/// <summary>
	/// Bursts both swapped items as a combination, then fires a horizontal and a vertical line from
	/// Swap_B's board.
	/// </summary>
	IEnumerator Co_Ability_LineLine(ColorType color)
	{
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		A.CombineBrust(ItemType.None);
		B.CombineBrust(ItemType.None);
		Ability_LineX(B);
		Ability_LineY(B);
		yield return null;
	}

	public void Ability_Cross(Board board)
	{
		StartCoroutine(Co_Ability_Cross(board));
	}
	/// <summary>
	/// Same pattern as the straight lines, but four walkers go out along the diagonals from the
	/// diagonal neighbours.
	/// </summary>
	IEnumerator Co_Ability_Cross(Board board)
	{
		LineEffect lineEffect = m_EffectMgr.GetLineEffect();
		lineEffect.LineCEffect(board.transform.position, board.IsItemExist == false ? ColorType.None : board.m_Item.m_Color);
		lineEffect.LineShotEffect(board.IsItemExist == false ? ColorType.None : board.m_Item.m_Color, LineType.CrossLT, false);
		SoundManager.Instance.PlayEffect("line");
		List<Board> LT_List = board.GetBoardDir(SQR_DIR.TOPLEFT);
		List<Board> RT_List = board.GetBoardDir(SQR_DIR.TOPRIGHT);
		List<Board> LB_List = board.GetBoardDir(SQR_DIR.BOTTOMLEFT);
		List<Board> RB_List = board.GetBoardDir(SQR_DIR.BOTTOMRIGHT);
		StartCoroutine(Shot_Dir(board[SQR_DIR.TOPLEFT], SQR_DIR.TOPLEFT, board.m_IsJamBoard));
		StartCoroutine(Shot_Dir(board[SQR_DIR.TOPRIGHT], SQR_DIR.TOPRIGHT, board.m_IsJamBoard));
		StartCoroutine(Shot_Dir(board[SQR_DIR.BOTTOMLEFT], SQR_DIR.BOTTOMLEFT, board.m_IsJamBoard));
		StartCoroutine(Shot_Dir(board[SQR_DIR.BOTTOMRIGHT], SQR_DIR.BOTTOMRIGHT, board.m_IsJamBoard));
		yield return null;
	}

	public void Ability_CrossLine(ColorType color)
	{
		StartCoroutine(Co_Ability_CrossLine(color));
	}
	/// <summary>
	/// Combination that fires all three line kinds from Swap_B's board, giving eight directions at
	/// once.
	/// </summary>
	IEnumerator Co_Ability_CrossLine(ColorType color)
	{
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		A.CombineBrust(ItemType.None);
		B.CombineBrust(ItemType.None);
		Ability_LineX(B);
		Ability_LineY(B);
		Ability_Cross(B);
		yield return null;
	}

	public void Ability_Bomb(Board board, int range, Action complete)
	{
		StartCoroutine(Co_Ability_Bomb(board, range, complete));
	}
	/// <summary>
	/// Flashes the bomb item, waits 0.3 seconds, shows the explosion, waits another 0.3, then
	/// shakes and calls complete before any surrounding board has burst.
	/// </summary>
	IEnumerator Co_Ability_Bomb(Board board, int range, Action complete)
	{
		m_EffectMgr.SignEffect(board.m_Item.m_SpriteRender, 0.5f);
		yield return new WaitForSeconds(0.3f);
		m_EffectMgr.BombEffect(board.transform.position);
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(Co_Shake());
		SoundManager.Instance.PlayEffect("bomb");
		complete();

		// Collects GetBoardAround for 1 up to range before bursting anything, so the groups are
		// fixed up front; with range 2 the two groups burst about 0.08 seconds apart.
		List<List<Board>> _list = new List<List<Board>>();
		for (int i = 0; i < range; ++i)
		{
			List<Board> board_list = board.GetBoardAround(i+1);
			_list.Add(board_list);
		}

		for (int i = 0; i < _list.Count; ++i)
		{
			for (int j = 0; j < _list[i].Count; ++j)
			{
				_list[i][j].Brust();
				if (board.m_IsJamBoard)
				{
					_list[i][j].JamPanelCreate();
				}
			}
			yield return new WaitForSeconds(SerialBrustDelay);
		}
	}

	/// <summary>
	/// Jitters every item sprite by one shared random offset per frame for six frames, then on the
	/// seventh pass puts all of them back to local x and y zero, keeping z.
	/// </summary>
	IEnumerator Co_Shake(float power = 0.05f)
	{
		int i = 0;

		while (true)
		{
			if (i == 6)
			{
				for (int n = 0, n_Max = MatchManager.Instance.m_ListBoard.Count; n < n_Max; ++n)
				{
					if (MatchManager.Instance.m_ListBoard[n].m_Item != null)
						MatchManager.Instance.m_ListBoard[n].m_Item.m_SpriteRender.transform.localPosition = new Vector3(0f, 0f, MatchManager.Instance.m_ListBoard[n].m_Item.m_SpriteRender.transform.localPosition.z);
				}
				yield break;
			}
			else
			{
				// Each axis gets a magnitude between 0.02 and power and a random sign; with the
				// default power of 0.05 an offset lies within 0.02 to 0.05 either way.
				float x = UnityEngine.Random.Range(0, 2) != 0 ? -UnityEngine.Random.Range(0.02f, power) : UnityEngine.Random.Range(0.02f, power);
				float y = UnityEngine.Random.Range(0, 2) != 0 ? -UnityEngine.Random.Range(0.02f, power) : UnityEngine.Random.Range(0.02f, power);
				for (int n = 0, n_Max = MatchManager.Instance.m_ListBoard.Count; n < n_Max; ++n)
				{
					if (MatchManager.Instance.m_ListBoard[n].m_Item != null)
						MatchManager.Instance.m_ListBoard[n].m_Item.m_SpriteRender.transform.localPosition = new Vector3(x, y, MatchManager.Instance.m_ListBoard[n].m_Item.m_SpriteRender.transform.localPosition.z);
				}
				i++;
				yield return null;
			}
		}
	}

	/*anim_bomb*/
	public void Ability_BombLine(ColorType color, Action complete)
	{
		StartCoroutine(Co_Ability_BombLine(color, complete));
	}
	/// <summary>
	/// Bomb plus line combination: after about 1.44 seconds of build-up it draws three horizontal
	/// and three vertical line effects around Swap_B's board, then sends three parallel big shots
	/// in each of the four straight directions.
	/// </summary>
	IEnumerator Co_Ability_BombLine(ColorType color, Action complete)
	{
		m_MatchMgr.SpecialEffect = true;
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		EffectManager.Instance.ItemChangeEffect(B.transform.position);
		yield return new WaitForSeconds(0.4f);

		LineEffect lineEffect = m_EffectMgr.GetLineEffect();
		lineEffect.CombineBrust_Sprite(B.transform.position, color);
		yield return new WaitForSeconds(1.04f);

		if (B[SQR_DIR.TOP] != null)
			EffectManager.Instance.GetLineEffect().LineXEffect(B[SQR_DIR.TOP].transform.position, ColorType.BLUE);
		// B is dereferenced on the lines before this, so this check always passes here.
		if (B != null)
			EffectManager.Instance.GetLineEffect().LineXEffect(B.transform.position, ColorType.BLUE);
		if (B[SQR_DIR.BOTTOM] != null)
			EffectManager.Instance.GetLineEffect().LineXEffect(B[SQR_DIR.BOTTOM].transform.position, ColorType.BLUE);

		if (B[SQR_DIR.LEFT] != null)
			EffectManager.Instance.GetLineEffect().LineYEffect(B[SQR_DIR.LEFT].transform.position, ColorType.BLUE);
		if (B != null)
			EffectManager.Instance.GetLineEffect().LineYEffect(B.transform.position, ColorType.BLUE);
		if (B[SQR_DIR.RIGHT] != null)
			EffectManager.Instance.GetLineEffect().LineYEffect(B[SQR_DIR.RIGHT].transform.position, ColorType.BLUE);
		lineEffect.LineShotBigEffect(B.transform.position, color, LineType.LineX);
		lineEffect.LineShotBigEffect(B.transform.position, color, LineType.LineY);
		A.CombineBrust(ItemType.None);
		B.CombineBrust(ItemType.None);

		// Called before the twelve walkers are started, so the caller regains control while the
		// shots are still travelling.
		complete();

		// The three walkers per direction start from the neighbours on either side and the one
		// ahead, so each direction clears a band three boards wide.
		StartCoroutine(BigShot_Dir(B[SQR_DIR.LEFT], SQR_DIR.TOP, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.TOP], SQR_DIR.TOP, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.RIGHT], SQR_DIR.TOP, B.m_IsJamBoard));
		
		StartCoroutine(BigShot_Dir(B[SQR_DIR.LEFT], SQR_DIR.BOTTOM, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.BOTTOM], SQR_DIR.BOTTOM, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.RIGHT], SQR_DIR.BOTTOM, B.m_IsJamBoard));

		StartCoroutine(BigShot_Dir(B[SQR_DIR.TOP], SQR_DIR.RIGHT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.RIGHT], SQR_DIR.RIGHT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.BOTTOM], SQR_DIR.RIGHT, B.m_IsJamBoard));
		
		StartCoroutine(BigShot_Dir(B[SQR_DIR.TOP], SQR_DIR.LEFT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.LEFT], SQR_DIR.LEFT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.BOTTOM], SQR_DIR.LEFT, B.m_IsJamBoard));

		// SpecialEffect is cleared after a fixed 0.5 seconds rather than when the walkers finish,
		// so long shots can still be bursting afterwards.
		yield return new WaitForSeconds(0.5f);
		m_MatchMgr.SpecialEffect = false;
		yield return null;
	}

	/// <summary>
	/// Same walk and stop rules as Shot_Dir, but the pause after the first board depends on
	/// direction: 0.06 seconds for diagonals and zero for straight lines, then SerialBrustDelay for
	/// later boards. Directions outside these eight do nothing.
	/// </summary>
	IEnumerator BigShot_Dir(Board board, SQR_DIR dir, bool jam)
	{
		if (board != null)
		{
			List<Board> _list = board.GetBoardDir(dir);
			switch (dir)
			{
				case SQR_DIR.TOPRIGHT:
				case SQR_DIR.TOPLEFT:
				case SQR_DIR.BOTTOMLEFT:
				case SQR_DIR.BOTTOMRIGHT:
					if (_list.Count > 0)
					{
						for (int n = 0; n < _list.Count; ++n)
						{
							_list[n].Brust();
							if (_list[n].m_Item is SpiralItem) break;
							if (_list[n].GetPanel<S_TreePanel>() != null) break;
							jam = _list[n].JamPanelCreateCountinue(jam);
							yield return new WaitForSeconds(n == 0 ? 0.06f : SerialBrustDelay);
						}
					}
					break;
				case SQR_DIR.TOP:
				case SQR_DIR.BOTTOM:
				case SQR_DIR.LEFT:
				case SQR_DIR.RIGHT:
					if (_list.Count > 0)
					{
						for (int n = 0; n < _list.Count; ++n)
						{
							_list[n].Brust();
							if (_list[n].m_Item is SpiralItem) break;
							if (_list[n].GetPanel<S_TreePanel>() != null) break;
							jam = _list[n].JamPanelCreateCountinue(jam);
							yield return new WaitForSeconds(n == 0 ? 0.0f : SerialBrustDelay);
						}
					}
					break;
				default:
					break;
			}
		}
	}

	public void Ability_BombCross(ColorType color, Action complete)
	{
		StartCoroutine(Co_Ability_BombCross(color, complete));
	}
	/// <summary>
	/// Diagonal counterpart of the bomb plus line combination: three cross line effects down the
	/// centre column, then three parallel big shots along each diagonal, started from the two
	/// orthogonal neighbours and the diagonal neighbour.
	/// </summary>
	IEnumerator Co_Ability_BombCross(ColorType color, Action complete)
	{
		m_MatchMgr.SpecialEffect = true;
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		EffectManager.Instance.ItemChangeEffect(B.transform.position);
		yield return new WaitForSeconds(0.4f);

		LineEffect lineEffect = m_EffectMgr.GetLineEffect();
		// The extra true argument selects the cross variant of the combination sprite effect.
		lineEffect.CombineBrust_Sprite(B.transform.position, color, true);
		yield return new WaitForSeconds(1.04f);

		if (B[SQR_DIR.TOP] != null)
			EffectManager.Instance.GetLineEffect().LineCEffect(B[SQR_DIR.TOP].transform.position, ColorType.BLUE);
		if (B != null)
			EffectManager.Instance.GetLineEffect().LineCEffect(B.transform.position, ColorType.BLUE);
		if (B[SQR_DIR.BOTTOM] != null)
			EffectManager.Instance.GetLineEffect().LineCEffect(B[SQR_DIR.BOTTOM].transform.position, ColorType.BLUE);
		lineEffect.LineShotBigEffect(B.transform.position, color, LineType.CrossLT);
		lineEffect.LineShotBigEffect(B.transform.position, color, LineType.CrossRT);
		A.CombineBrust(ItemType.None);
		B.CombineBrust(ItemType.None);

		complete();

		StartCoroutine(BigShot_Dir(B[SQR_DIR.TOP], SQR_DIR.TOPLEFT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.LEFT], SQR_DIR.TOPLEFT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.TOPLEFT], SQR_DIR.TOPLEFT, B.m_IsJamBoard));

		StartCoroutine(BigShot_Dir(B[SQR_DIR.BOTTOM], SQR_DIR.BOTTOMRIGHT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.RIGHT], SQR_DIR.BOTTOMRIGHT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.BOTTOMRIGHT], SQR_DIR.BOTTOMRIGHT, B.m_IsJamBoard));

		StartCoroutine(BigShot_Dir(B[SQR_DIR.TOP], SQR_DIR.TOPRIGHT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.RIGHT], SQR_DIR.TOPRIGHT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.TOPRIGHT], SQR_DIR.TOPRIGHT, B.m_IsJamBoard));

		StartCoroutine(BigShot_Dir(B[SQR_DIR.BOTTOM], SQR_DIR.BOTTOMLEFT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.LEFT], SQR_DIR.BOTTOMLEFT, B.m_IsJamBoard));
		StartCoroutine(BigShot_Dir(B[SQR_DIR.BOTTOMLEFT], SQR_DIR.BOTTOMLEFT, B.m_IsJamBoard));

		yield return new WaitForSeconds(0.5f);
		m_MatchMgr.SpecialEffect = false;
		yield return null;
	}

	public void Ability_BombBomb(Board board, int range, Action complete)
	{
		StartCoroutine(Co_Ability_BombBomb(board, range, complete));
	}
	/// <summary>
	/// Enlarges Swap_A's item and brings it forward, then after 0.9 seconds of flash and big
	/// explosion bursts Swap_B's board as a combination and calls complete before the rings.
	/// </summary>
	IEnumerator Co_Ability_BombBomb(Board board, int range, Action complete)
	{
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		Item.Swap_A.transform.position += new Vector3(0, 0, -1);
		Item.Swap_A.transform.DOScale(2.5f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		m_EffectMgr.SignEffect(Item.Swap_A.m_SpriteRender, 0.5f);
		yield return new WaitForSeconds(0.3f);
		m_EffectMgr.BombBigEffect(B.transform.position);
		yield return new WaitForSeconds(0.3f);
		SoundManager.Instance.PlayEffect("bomb");
		B.CombineBrust(ItemType.None);
		complete();

		List<List<Board>> _list = new List<List<Board>>();
		for (int i = 0; i < range; ++i)
		{
			// Groups are taken around Swap_B's board, not around the board argument, and burst 0.1
			// seconds apart instead of SerialBrustDelay.
			List<Board> board_list = B.GetBoardAround(i + 1);
			_list.Add(board_list);
		}

		for (int i = 0; i < _list.Count; ++i)
		{
			for (int j = 0; j < _list[i].Count; ++j)
			{
				_list[i][j].Brust();
				if (B.m_IsJamBoard)
				{
					_list[i][j].JamPanelCreate();
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/*anim_Rainbow*/
	public void Ability_Rainbow(Board board, Action complete)
	{
		// Picks the target colour at random from the colours currently appearing on the board.
		ColorType color = ColorType.None;
		color = MatchManager.Instance.m_AppearColor[UnityEngine.Random.Range(0, MatchManager.Instance.m_AppearColor.Count)];
		StartCoroutine(Co_Ability_RainBowColorBrust(board, color, complete));
	}
	/// <summary>
	/// When a rainbow is swapped with a normal item, the target colour is the colour of whichever
	/// swapped board is not the rainbow's own.
	/// </summary>
	public void Ability_RainbowNormal(Board board, Action complete)
	{
		ColorType color = ColorType.None;
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		if (board.Equals(A) == false)
		{
			A = Item.Swap_B.m_Board;
			B = Item.Swap_A.m_Board;
		}
		color = B.m_Item.m_Color;
		StartCoroutine(Co_Ability_RainBowColorBrust(board, color, complete));
	}
	/// <summary>
	/// Spins the rainbow sprite in an endless loop, grows it and its aura and pulls both forward in
	/// z, then after 0.5 seconds bursts every board of the target colour that is not already
	/// bursting, drawing a rainbow beam from the rainbow item to each one.
	/// </summary>
	IEnumerator Co_Ability_RainBowColorBrust(Board board, ColorType color, Action complete)
	{
		SoundManager.Instance.PlayEffect("line_ready");
		RainbowItem focusItem = (RainbowItem)board.m_Item;

		focusItem.m_SpriteRender.transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
		focusItem.transform.DOScale(1.5f, 1);
		focusItem.m_SpriteRender.transform.localPosition = new Vector3(0, 0, -2.5f);

		focusItem.Aura_Light.transform.DOScale(1.5f, 1);
		focusItem.Aura_Light.transform.localPosition = new Vector3(0, 0, -2.4f);
		yield return new WaitForSeconds(0.5f);

		SoundManager.Instance.PlayEffect("lightning");

		Board temp = null;
		for (int i = 0; i < MatchManager.Instance.m_ListBoard.Count; ++i)
		{
			temp = MatchManager.Instance.m_ListBoard[i];
			// Skipping boards already marked m_ItemBrusting keeps one item from being burst twice
			// by this sweep.
			if (temp.m_Item != null && temp.m_Item.m_Color == color && temp.m_ItemBrusting == false)
			{
				if (temp.IsNowItemBrust == true)
				{
					//anim
					temp.m_Item.transform.DOScale(1.3f, 0.8f);
					temp.m_Item.transform.DOShakePosition(0.8f, 0.05f, 10, 90, false, true);
					//anim
				}
				// Passes 1 as the second Brust argument, which lines up with the one-second wait
				// after the loop.
				temp.Brust(false, 1);
				RainbowEffect rainbowEffect = EffectManager.Instance.GetRainbowEffect();
				rainbowEffect.SetInfo(board.m_Item.gameObject, temp.m_Item.gameObject, Vector3.Distance(board.transform.position, temp.transform.position), -2, -2);

				if (board.m_IsJamBoard)
				{
					temp.JamPanelCreate(0.1f);
				}
			}
		}

		// Waits one second before the closing bomb sound, shake and complete, letting the beams
		// play out.
		yield return new WaitForSeconds(1);

		SoundManager.Instance.PlayEffect("bomb");
		StartCoroutine(Co_Shake());
		// Stops the aura's scale tween before hiding it, so no tween keeps driving the inactive
		// object.
		focusItem.Aura_Light.transform.DOKill();
		focusItem.Aura_Light.gameObject.SetActive(false);
		complete();
	}

	public void Ability_RainbowLine(Board board)
	{
		StartCoroutine(Co_Ability_RainBowChangeItem(board, ItemType.Line_X, 0.8f));
	}

	public void Ability_RainbowCross(Board board)
	{
		StartCoroutine(Co_Ability_RainBowChangeItem(board, ItemType.Line_C, 0.8f));
	}

	public void Ability_RainbowBomb(Board board)
	{
		StartCoroutine(Co_Ability_RainBowChangeItem(board, ItemType.Bomb, 0.5f));
	}
	/// <summary>
	/// Turns every non-bursting item with the partner's colour into the given special type, one
	/// every 0.07 seconds, then bursts all the converted items with a staggered second argument.
	/// </summary>
	IEnumerator Co_Ability_RainBowChangeItem(Board board, ItemType type, float delay)
	{
		m_MatchMgr.SpecialEffect = true;
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		if (board.Equals(A) == false)
		{
			A = Item.Swap_B.m_Board;
			B = Item.Swap_A.m_Board;
		}
		List<Item> changeitem_list = new List<Item>();
		for (int i = 0; i < MatchManager.Instance.m_ListBoard.Count; ++i)
		{
			Board temp = MatchManager.Instance.m_ListBoard[i];
			if (temp.m_Item != null && temp.m_ItemBrusting == false && temp.m_Item.m_Color == B.m_Item.m_Color)
			{
				// Normal items and items already of the requested type qualify; for lines,
				// existing vertical lines also qualify.
				if (temp.m_Item is NormalItem || temp.m_Item.m_ItemType == type || (type == ItemType.Line_X && temp.m_Item.m_ItemType == ItemType.Line_Y))
				{
					SoundManager.Instance.PlayEffect("tm");
					// Each converted line randomly becomes horizontal or vertical, so a line
					// combination produces a mix of both.
					if (type == ItemType.Line_X)
						temp.GenItem(UnityEngine.Random.Range(0, 2) != 0 ? ItemType.Line_X : ItemType.Line_Y, temp.m_Item.m_Color);
					else
						temp.GenItem(type, temp.m_Item.m_Color);
					EffectManager.Instance.ItemChangeEffect(temp.transform.position);
					// Taken after GenItem, so the list holds the newly generated items, not the
					// old ones.
					changeitem_list.Add(temp.m_Item);
					if (Item.Swap_B.m_Board.m_IsJamBoard)
					{
						temp.JamPanelCreate();
					}
					yield return new WaitForSeconds(0.07f);
				}
			}
		}
		// The second Brust argument grows by 0.05 per item: with four items it is 0, 0.05, 0.10
		// and 0.15.
		for (int i=0;i<changeitem_list.Count;++i)
		{
			changeitem_list[i].m_Board.Brust(false, i*0.05f);
		}
		// Cleared as soon as the bursts are issued, not after they finish.
		m_MatchMgr.SpecialEffect = false;
		yield return null;
	}

	public void Ability_RainbowRainbow(Board board, Action complete)
	{
		StartCoroutine(Co_Ability_RainbowRainbow(board, complete));
	}
	/// <summary>
	/// Double rainbow: plays the same build-up as the double bomb, adds the big rainbow burst
	/// effect, calls complete if given, bursts both swapped items, then clears eight groups around
	/// Swap_B's board 0.1 seconds apart.
	/// </summary>
	IEnumerator Co_Ability_RainbowRainbow(Board board, Action complete)
	{
		m_MatchMgr.SpecialEffect = true;
		Board A = Item.Swap_A.m_Board;
		Board B = Item.Swap_B.m_Board;
		// Orders A and B so that A is the board passed in, as in the other rainbow combinations.
		if (board.Equals(A) == false)
		{
			A = Item.Swap_B.m_Board;
			B = Item.Swap_A.m_Board;
		}

		Item.Swap_A.transform.position += new Vector3(0, 0, -1);
		Item.Swap_A.transform.DOScale(2.5f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		m_EffectMgr.SignEffect(Item.Swap_A.m_SpriteRender, 0.5f);
		yield return new WaitForSeconds(0.3f);
		m_EffectMgr.BombBigEffect(B.transform.position);
		yield return new WaitForSeconds(0.3f);
		EffectManager.Instance.RainbowBigBrustEffect(B.transform.position);
		if (complete != null)
			complete();

		A.CombineBrust(ItemType.None);
		B.CombineBrust(ItemType.None);

		List<List<Board>> _list = new List<List<Board>>();
		for (int i = 0; i < 8; ++i)
		{
			List<Board> board_list = Item.Swap_B.m_Board.GetBoardAround(i + 1);
			_list.Add(board_list);
		}

		for (int i = 0; i < _list.Count; ++i)
		{
			for (int j = 0; j < _list[i].Count; ++j)
			{
				_list[i][j].Brust();
				if (Item.Swap_B.m_Board.m_IsJamBoard)
				{
					_list[i][j].JamPanelCreate();
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		m_MatchMgr.SpecialEffect = false;
		yield return null;
	}

	/*Cross_Normal*/
	public void Ability_BonusCross(Board board)
	{
		StartCoroutine(Co_Ability_BonusCross(board));
	}
	/// <summary>
	/// Fires a short cross that reaches at most two boards along each diagonal, scheduling their
	/// bursts through the Brust delay argument instead of waiting inside the coroutine.
	/// </summary>
	IEnumerator Co_Ability_BonusCross(Board board)
	{
		LineEffect lineEffect = m_EffectMgr.GetLineEffect();
		lineEffect.LineCEffect(board.transform.position, board.m_Item.m_Color, true);
		lineEffect.LineShotEffect(board.m_Item.m_Color, LineType.CrossLT, true);
		SoundManager.Instance.PlayEffect("line");
		List<Board> LT_List = board.GetBoardDir(SQR_DIR.TOPLEFT, 2);
		List<Board> RT_List = board.GetBoardDir(SQR_DIR.TOPRIGHT, 2);
		List<Board> LB_List = board.GetBoardDir(SQR_DIR.BOTTOMLEFT, 2);
		List<Board> RB_List = board.GetBoardDir(SQR_DIR.BOTTOMRIGHT, 2);
		
		for (int i = 0; i < LT_List.Count; ++i)
		{
			// Step i gets (0.08 + 0.03) * i, so the first board in each diagonal goes at 0 and the
			// second at 0.11.
			LT_List[i].Brust(true, (SerialBrustDelay + BC_adddelay) * i);
		}
		for (int i = 0; i < RT_List.Count; ++i)
		{
			RT_List[i].Brust(true, (SerialBrustDelay + BC_adddelay) * i);
		}
		for (int i = 0; i < LB_List.Count; ++i)
		{
			LB_List[i].Brust(true, (SerialBrustDelay + BC_adddelay) * i);
		}
		for (int i = 0; i < RB_List.Count; ++i)
		{
			RB_List[i].Brust(true, (SerialBrustDelay + BC_adddelay) * i);
		}
		yield return null;
	}

	/*Bomb_Normal*/
	public void Ability_BonusBomb(Board board, int range)
	{
		StartCoroutine(Co_Ability_BonusBomb(board, range));
	}
	/// <summary>
	/// Small bomb bonus: after a 0.3 second explosion effect and a lighter shake, it bursts only
	/// the four orthogonal neighbours that exist.
	/// </summary>
	IEnumerator Co_Ability_BonusBomb(Board board, int range)
	{
		m_EffectMgr.BombEffect(board.transform.position);
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(Co_Shake(0.03f));
		SoundManager.Instance.PlayEffect("bomb");
		if (board[SQR_DIR.TOP] != null)
			board[SQR_DIR.TOP].Brust();
		if (board[SQR_DIR.BOTTOM] != null)
			board[SQR_DIR.BOTTOM].Brust();
		if (board[SQR_DIR.LEFT] != null)
			board[SQR_DIR.LEFT].Brust();
		if (board[SQR_DIR.RIGHT] != null)
			board[SQR_DIR.RIGHT].Brust();
	}

	/*using_item*/
	public IEnumerator Hammer(Board board, Action complete)
	{
		m_EffectMgr.CashItemEffect(board.transform.position);
		SoundManager.Instance.PlayEffect("bomb");
		StartCoroutine(Co_Shake(0.02f));
		board.Brust(false);
		m_MatchMgr.ComboPlus();
		yield return null;
	}

	/// <summary>
	/// Cross bomb tool: bursts the chosen board and fires full horizontal and vertical lines from
	/// it.
	/// </summary>
	public IEnumerator CrossBomb(Board board, Action complete)
	{
		m_EffectMgr.CashItemEffect(board.transform.position);
		SoundManager.Instance.PlayEffect("bomb");
		StartCoroutine(Co_Shake());
		board.Brust(false);
		Ability_LineX(board);
		Ability_LineY(board);
		m_MatchMgr.ComboPlus();
		yield return null;
	}

	/// <summary>
	/// Colour thunder tool: bursts every board whose item shares the chosen board's colour, which
	/// includes the chosen board itself when it is in the board list, with a beam to each.
	/// </summary>
	public IEnumerator ColorThunder(Board board, Action complete)
	{
		m_EffectMgr.CashItemEffect(board.transform.position);
		SoundManager.Instance.PlayEffect("lightning");

		Board temp = null;
		for (int i = 0; i < MatchManager.Instance.m_ListBoard.Count; ++i)
		{
			temp = MatchManager.Instance.m_ListBoard[i];
			if (temp.m_Item != null && temp.m_Item.m_Color == board.m_Item.m_Color)
			{
				temp.Brust(false, 1);
				RainbowEffect rainbowEffect = EffectManager.Instance.GetRainbowEffect();
				rainbowEffect.SetInfo(board.m_Item.gameObject, temp.m_Item.gameObject, Vector3.Distance(board.transform.position, temp.transform.position), -2, -2);
				if (board.m_IsJamBoard)
				{
					temp.JamPanelCreate(0.1f);
				}
			}
		}
		m_MatchMgr.ComboPlus();
		yield return null;
	}

	public void Ability_CakePanel(Board board, Action complete)
	{
		StartCoroutine(Co_Ability_CakePanel(board, complete));
	}
	/// <summary>
	/// Bursts seven groups from GetBoardAround2X2 0.15 seconds apart, about 1.05 seconds in all,
	/// skipping boards that belong to a cake. CakePanel.IsCakeAbility stays raised for that whole
	/// span and is lowered only at the end.
	/// </summary>
	IEnumerator Co_Ability_CakePanel(Board board, Action complete)
	{
		m_MatchMgr.SpecialEffect = true;
		// The explosion is drawn at a fixed offset from the board's position rather than at its
		// centre.
		m_EffectMgr.BombBigEffect(board.transform.position + new Vector3(0.36f, -0.36f));
		yield return new WaitForSeconds(0.3f);
		if (complete != null)
			complete();
		CakePanel.IsCakeAbility = true;
		List<List<Board>> _list = new List<List<Board>>();
		for (int i = 0; i < 7; ++i)
		{
			List<Board> board_list = board.GetBoardAround2X2(i + 1);
			_list.Add(board_list);
		}

		for (int i = 0; i < _list.Count; ++i)
		{
			for (int j = 0; j < _list[i].Count; ++j)
			{
				if (_list[i][j].m_IsCakeBoard == true)
					continue;
				_list[i][j].Brust();
				if (board.m_IsJamBoard)
				{

					_list[i][j].JamPanelCreate();
				}
			}
			yield return new WaitForSeconds(0.15f);
		}
		m_MatchMgr.SpecialEffect = false;
		CakePanel.IsCakeAbility = false;
		yield return null;
	}

	public void Ability_JellyMon(Board board, int range, Action complete)
	{
		StartCoroutine(Co_Ability_JellyMon(board, range, complete));
	}
	/// <summary>
	/// Clears range groups around the board. If the board already has a next item, complete runs at
	/// once; otherwise the board is given JellyMon as its next item, burst, and complete waits
	/// until its burst has ended.
	/// </summary>
	IEnumerator Co_Ability_JellyMon(Board board, int range, Action complete)
	{
		m_MatchMgr.SpecialEffect = true;
		m_EffectMgr.SmokeEffect(board.transform.position);
		StartCoroutine(Co_Shake());
		SoundManager.Instance.PlayEffect("bomb");

		List<List<Board>> _list = new List<List<Board>>();
		for (int i = 0; i < range; ++i)
		{
			List<Board> board_list = board.GetBoardAround(i + 1);
			_list.Add(board_list);
		}

		if (board.IsItemHaveNextItem)
		{
			complete();
			for (int i = 0; i < _list.Count; ++i)
			{
				for (int j = 0; j < _list[i].Count; ++j)
				{
					_list[i][j].Brust();
					if (board.m_IsJamBoard)
					{
						_list[i][j].JamPanelCreate();
					}
				}
			}
		}
		else
		{
			board.m_NextItemType = ItemType.JellyMon;
			board.Brust();
			for (int i = 0; i < _list.Count; ++i)
			{
				for (int j = 0; j < _list[i].Count; ++j)
				{
					_list[i][j].Brust();
					if (board.m_IsJamBoard)
					{
						_list[i][j].JamPanelCreate();
					}
				}
			}
			// Polls one frame at a time until the board's own burst finishes, so complete runs
			// only after the replacement item is in place.
			while (board.m_ItemBrusting)
			{
				yield return null;
			}
			complete();
		}

		// Forces the match manager back into the matching step if it has moved elsewhere
		// meanwhile.
		if (m_MatchMgr.m_StepType != StepType.Matching)
		{
			m_MatchMgr.SetStep(StepType.Matching);
		}
		m_MatchMgr.SpecialEffect = false;
	}

	public void Ability_Ghost(Board board,Action complete, bool iscombine)
	{
		StartCoroutine(Co_Ability_Ghost(board, complete, iscombine));
	}
	/// <summary>
	/// Ghost ability: optionally bursts the swap partner, enlarges the ghost, then turns up to
	/// three random normal items into bombs of a random colour, links each to the ghost with an
	/// effect, and bursts them.
	/// </summary>
	IEnumerator Co_Ability_Ghost(Board board, Action complete, bool iscombine)
	{
		m_MatchMgr.SpecialEffect = true;
		if (iscombine == true)
		{
			Board B = Item.Swap_B.m_Board;
			// The partner is whichever swapped board is not the ghost's board.
			if(Item.Swap_B.m_Board.Equals(board))
			{
				B = Item.Swap_A.m_Board;
			}
			B.Brust(false, 0, true, true);
		}
		GhostItem ghost = (GhostItem)board.m_Item;
		ghost.SetBrustSprite();
		// Resets the focus when it holds a ghost, so the ghost being used is not left in it.
		if (MatchManager.Instance.FocusContainsItem<GhostItem>())
		{
			MatchManager.Instance.FocusInit();
		}
		// Moves the ghost 2.5 units forward in z so it draws above the board while it grows.
		ghost.transform.position += new Vector3(0,0,-2.5f);
		ghost.transform.DOScale(2.0f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		ghost.Animation_play();

		Board temp = null;
		List<Board> normalItem_Board = new List<Board>();//노말아이템들의 보드목록
		List<Board> void_Board=new List<Board>();//폭발할 보드목록
		for (int i = 0; i < MatchManager.Instance.m_ListBoard.Count; ++i)
		{
			temp = MatchManager.Instance.m_ListBoard[i];
			if (temp.m_Item is NormalItem)
			{
				normalItem_Board.Add(temp);
			}
		}

		int randomIndex;
		if (normalItem_Board.Count > 3)//보드의 노말아이템이 3개 초과일땐 무작위 3개
		{
			// The loop ends because every board appears only once in normalItem_Board, so more
			// than three entries always give three distinct picks.
			while (void_Board.Count < 3)
			{
				randomIndex = UnityEngine.Random.Range(0, normalItem_Board.Count);
				if (!void_Board.Contains(normalItem_Board[randomIndex]))
				{
					void_Board.Add(normalItem_Board[randomIndex]);
				}
			}
		}
		else
		{
			// With three or fewer candidates every normal item is used; this assigns the same list
			// rather than a copy.
			void_Board = normalItem_Board;
		}
		for (int i = 0; i < void_Board.Count; ++i)
		{
			void_Board[i].GenItem(ItemType.Bomb, ColorType.Rnd);
			if (board.m_IsJamBoard)
			{
				void_Board[i].JamPanelCreate();
			}
			GhostEffect ghostEffect = EffectManager.Instance.GetGhostEffect();
			ghostEffect.SetInfo(ghost.gameObject, void_Board[i].m_Item.gameObject, Vector3.Distance(ghost.transform.position, void_Board[i].m_Item.transform.position), 0.5f, -2);
		}
		// Bursts run in a separate pass so every bomb and beam exists before any burst starts.
		for (int i = 0; i < void_Board.Count; ++i)
		{
			void_Board[i].Brust(false, 0.5f);
		}

		// One-second pause before complete and clearing SpecialEffect, covering the ghost beams
		// and bursts.
		yield return new WaitForSeconds(1);

		if (complete != null)
			complete();
		m_MatchMgr.SpecialEffect = false;
	}
}
