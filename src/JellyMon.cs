/*
 * A board piece that feeds on hits instead of being destroyed: each hit raises an eat counter and
 * plays the eat animation for its colour, and at eleven hits it shows a full look and a touch
 * effect. Tapping a full one selects it through static fields shared by all instances.
 * JellyMonDrop then tweens the selected piece to a target board, where an ability fires and a
 * fresh JellyMon is generated with a new random colour and a zero count.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JellyMon : Item
{
    public int AnimImgCnt;

    public List<Sprite> List_AnimSprite_1;
    public List<Sprite> List_AnimSprite_2;
    public List<Sprite> List_AnimSprite_3;
    public List<Sprite> List_AnimSprite_4;
    public List<Sprite> List_AnimSprite_5;
    public List<Sprite> List_AnimSprite_6;

    UI2DSpriteAnimation SpriteAnim;

    private ParticleSystem TouchEffect;

    /// <summary>
    /// m_IsFull and FullCheck both compare with &gt;=, so counts past eleven stay full.
    /// </summary>
    private const int MaxEatCnt = 11;

    /// <summary>
    /// Shared selection: the tapped instance that is waiting for JellyMonDrop, or null when none is
    /// picked.
    /// </summary>
    public static JellyMon m_BrustJellyMon = null;
    public int m_EatCnt;

    /// <summary>
    /// Shared flag that blocks taps and drops until the flight tween completes.
    /// </summary>
    public static bool JellyMon_Fly = false;

    List<List<Sprite>> List_FrameInfo = new List<List<Sprite>>();
    public static bool firstFullJellyMon = true;
    public bool m_IsFull
    {
        get
        {
            if (m_EatCnt >= MaxEatCnt)
                return true;

            return false;
        }
    }

    bool animplay = true;
    public override void Awake()
    {
        base.Awake();

        // List n-1 holds the frames for colour value n, because Animation_play indexes by
        // (int)m_Color - 1.
        List_FrameInfo.Add(List_AnimSprite_1);
        List_FrameInfo.Add(List_AnimSprite_2);
        List_FrameInfo.Add(List_AnimSprite_3);
        List_FrameInfo.Add(List_AnimSprite_4);
        List_FrameInfo.Add(List_AnimSprite_5);
        List_FrameInfo.Add(List_AnimSprite_6);

        SpriteAnim = GetComponentInChildren<UI2DSpriteAnimation>();
        TouchEffect = GetComponentInChildren<ParticleSystem>(true);
    }

    public override void Init(Board board, ItemType type, ColorType color, int val = 0, bool copy = false)
    {
        m_EatCnt = 0;
        base.Init(board, type, color, val);

        m_BrustJellyMon = null;
        TouchEffect.gameObject.SetActive(false);
    }

    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        StartCoroutine(CoroutineBrust(Complete));
    }

    public override void SetSprite(int index)
    {
        // Full pieces draw the sprite six slots further on, so index 2 draws sprite 8 when full
        // and sprite 2 otherwise; the animation frames come from list index either way.
        if (m_IsFull)
            base.SetSprite(index + 6);
        else
            base.SetSprite(index);

        SpriteAnim.frames = List_FrameInfo[index].ToArray();
    }

    // A hit feeds the jelly-mon; it stays on its board.
    public IEnumerator CoroutineBrust(System.Action Complete)
    {
        m_Board.m_ItemBrusting = false;
        EatCount();
        Animation_play();
        yield return null;
    }

    
    public void Animation_play()
    {
        animplay = true;

        SpriteAnim.frames = List_FrameInfo[((int)m_Color) - 1].ToArray();

        SpriteAnim.ResetToBeginning();
        SpriteAnim.Play();

        SoundManager.Instance.PlayEffect("jellymon_eat", false);
    }

    public void Update()
    {
        // Polls until the sprite animation component is disabled, then runs FullCheck once, so the
        // full look waits for the eat animation to end.
        if (animplay)
        {
            if (SpriteAnim.enabled == false)
            {
                animplay = false;

                FullCheck();
            }
        }
    }

    public void EatCount()
    {
        m_EatCnt++;
    }

    public void FullCheck()
    {
        if (m_EatCnt >= MaxEatCnt)
            SetFullSprite();
    }

    public void CopyJellyMon(int eatcnt)
    {
        m_EatCnt = eatcnt;
        FullCheck();
    }

    public void SetFullSprite()
    {
        SetColor(m_Color);
        TouchEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles the shared selection. With none picked, it selects this piece and sets the touch
    /// state to JellyMonDrop; with any piece picked, even another one, it cancels back to
    /// Switching.
    /// </summary>
    public override void OnMouseUp()
    {
        if (m_MatchMgr.m_MatchState != MatchState.Playing)
            return;

        if (m_MatchMgr.m_StepType != StepType.Wait)
            return;

        base.OnMouseUp();

        if (SwitchingTouch)
            return;

        if (m_IsFull == false)
            return;

        if (JellyMon_Fly == true)
            return;

        if (m_BrustJellyMon == null)
        {
            m_UIMgr.JellyMon_Select(true);
            m_MatchMgr.SetTouchState(TouchState.JellyMonDrop);
            m_BrustJellyMon = this;
        }
        else
        {
            m_UIMgr.JellyMon_Select(false);
            m_MatchMgr.SetTouchState(TouchState.Switching);
            m_BrustJellyMon = null;
        }
    }

    /// <summary>
    /// Needs m_BrustJellyMon to have been set by OnMouseUp, and refuses a target that already holds
    /// a JellyMon.
    /// </summary>
    static public void JellyMonDrop(Board bd)
    {
        if (SwitchingTouch)
            return;

        if (JellyMon_Fly == true)
            return;

        if (bd.m_Item is JellyMon)
            return;

        JellyMon_Fly = true;
        m_BrustJellyMon.TouchEffect.gameObject.SetActive(false);

        SoundManager.Instance.PlayEffect("jellymon_jump", false);

        UI_ThreeMatch.Instance.JellyMon_Select(false);

        m_BrustJellyMon.transform.position += new Vector3(0f, 0f, -1f);
        
        Vector3 _movepos = bd.transform.position + new Vector3(0f, 0f, -1f);

        // Scale rises to 2 over 0.5 s and falls back to 1 over the next 0.5 s, while the linear
        // move spans the full second, so the piece appears to jump.
        Sequence _Sequence = DOTween.Sequence();
        
        _Sequence.Insert(0, m_BrustJellyMon.transform.DOScale(2.0f, 0.5f).SetEase(Ease.OutCubic));
        _Sequence.Insert(0.5f, m_BrustJellyMon.transform.DOScale(1.0f, 0.5f).SetEase(Ease.InCubic));
        _Sequence.Insert(0, m_BrustJellyMon.transform.DOMove(_movepos, 1.0f).SetEase(Ease.Linear));

        _Sequence.OnComplete(() =>
        {
            JellyMon_Fly = false;
            MatchManager.Instance.SetTouchState(TouchState.Switching);

            if (m_BrustJellyMon.m_Board.m_IsJamBoard)
                bd.JamPanelCreate();

            ColorType _color = m_BrustJellyMon.GetColorRandom();
            // Kept in a local because the static field is cleared inside the callback. The tween
            // moves only the transform, so _jellymon.m_Board is still the starting board, and its
            // item is destroyed before the target regenerates the piece.
            JellyMon _jellymon = m_BrustJellyMon;

            m_BrustJellyMon.m_EatCnt = 0;
            m_BrustJellyMon.SetColor(_color);

            AbilityManager.Instance.Ability_JellyMon(bd, 1, () =>
            {
              _jellymon.m_Board.ItemDestroy();
              m_BrustJellyMon = null;

              bd.GenItem(ItemType.JellyMon, _color, 0, false, false, true);
            });

            
        });
    }

}
