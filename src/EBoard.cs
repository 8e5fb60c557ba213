/*
 * Represents one cell of the stage editor's grid. It stacks up to five panel layers (D, M, B, F,
 * W), an item and a focus mark, shows each one with its own Image, and copies the cell into the
 * stage copy CCS through SaveCopyData. Pointer events send clicks and drags to SetPanel, SetItem
 * or SetEtc, or to their Delete counterparts, depending on the kind of component selected in
 * EditorManager. The static isDown, isLeftDown and List_EBoard are shared by every cell, so a
 * press that starts on one cell keeps painting as the pointer enters others. When the button is
 * released, the cells visited are chained into a conveyor belt. Init and Reset must both run
 * before a cell saves, because SaveCopyData writes CCS at INDEX.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EBoard : MonoBehaviour
{
    /// <summary>
    /// Each Image draws one layer of the cell, and the methods below usually switch its enabled
    /// flag together with the matching component field. Default_Empty is the exception: it is
    /// stored in m_DpanelComp while DPanel_Img stays hidden.
    /// </summary>
    public Image DPanel_Img;
    public Image MPanel_Img;
    public Image BPanel_Img;
    /// <summary>
    /// Second image on the B layer. In the code shown, only ConveyerBeltUpdate turns it on, to mark
    /// a belt's open start or end with ConveyerBelt3; Reset and DeletePanel switch it off.
    /// </summary>
    public Image BPanel_Img_Sub;
    public Image Item_Img;
    public Image FPanel_Img;
    public Image WPanel_Img;
    /// <summary>
    /// Shows m_WPanelValue, and is only enabled for Warp_In and Warp_Out panels.
    /// </summary>
    public Text WPanel_Text;

    /// <summary>
    /// Background sprites picked by INDEX parity, so consecutive indices alternate between D_Panel1
    /// and D_Panel2.
    /// </summary>
    public Sprite D_Panel1;
    public Sprite D_Panel2;

    /// <summary>
    /// Focus mark placed by SetEtc. Reset leaves it untouched.
    /// </summary>
    public Image Etc_Img;
    // DPanel 보드판( DPanel 오버레이에 표시 됌 )
    [HideInInspector]
    public PanelComp m_DpanelComp;
    [HideInInspector]
    public PanelComp m_MPanelComp;
    [HideInInspector]
    public PanelComp m_BPanelComp;
    [HideInInspector]
    public ItemComp m_ItemComp;
    [HideInInspector]
    public PanelComp m_FPanelComp;
    [HideInInspector]
    public PanelComp m_WPanelComp;

    /// <summary>
    /// Number attached to a warp-type W panel. SetPanel seeds it from the component's Value, Update
    /// changes it with the wheel while isControl is set (never going below 0), and SaveCopyData
    /// writes it to PanelData.value.
    /// </summary>
    private int m_WPanelValue;

    /// <summary>
    /// ConveyerBelt1 is used when the in and out directions differ by 2 in enum value, and
    /// ConveyerBelt2 otherwise. ConveyerBelt3 goes on the sub image at a chain's open end.
    /// </summary>
    public Sprite ConveyerBelt1;
    public Sprite ConveyerBelt2;
    public Sprite ConveyerBelt3;

    /// <summary>
    /// Shared by all cells: the cells visited during the current left-button press, in the order
    /// they were first visited. ConveyerBeltSetting reads this order as the belt path, and
    /// pointer-up clears it.
    /// </summary>
    public static List<EBoard> List_EBoard;
   
    /// <summary>
    /// Role and in/out directions of this cell's belt piece. A new instance replaces it whenever a
    /// ConveyerBelt is placed, and SaveCopyData serializes it into PanelData.addData.
    /// </summary>
    public ConveyerBeltInfo m_ConveyerBeltInfo = new ConveyerBeltInfo();

    /// <summary>
    /// Grid coordinates set by Init. INDEX is the flat position X + Y * MatchDefine.MaxX, used for
    /// the CCS arrays and for neighbour lookups.
    /// </summary>
    [HideInInspector]
    public int X;
    [HideInInspector]
    public int Y;
    [HideInInspector]
    public int INDEX;
    [HideInInspector]
    public Item m_Item;
    [HideInInspector]
    public EditorManager Edit_Mgr;
    [HideInInspector]
    public Stage CCS; // currents of  copy stagedata

    /// <summary>
    /// Raw wheel reading for the current frame; it is only used inside one Update.
    /// </summary>
    private float AxiScrollWheel;

    /// <summary>
    /// Shared press state for drag painting. isDown is true from a pointer-down to a pointer-up on
    /// any cell, and isLeftDown records which button started the press, so cells entered later
    /// repeat the same action.
    /// </summary>
    public static bool isDown;
    public static bool isLeftDown = true;
    /// <summary>
    /// Set by pointer enter and exit. Update only reads the wheel while the pointer is over this
    /// cell.
    /// </summary>
    public bool MouseOver;

    /// <summary>
    /// Cached here because SaveCopyData calls TextInfoUpdate on it; the rest of the class goes
    /// through EditorManager.Instance directly.
    /// </summary>
    public void Start()
    {
        Edit_Mgr = EditorManager.Instance;
    }

    /// <summary>
    /// Wheel editing for the hovered cell. With isControl set, it changes the number on a Warp_In
    /// or Warp_Out layer; otherwise it turns the open side of a conveyor Start or End piece and
    /// leaves Mid pieces alone. A zero reading returns early, so idle frames save nothing.
    /// </summary>
    void Update()
    {
        if (MouseOver)
        {
            AxiScrollWheel = Input.GetAxisRaw("Mouse ScrollWheel");
            if (AxiScrollWheel == 0) return;
            if (EditorManager.Instance.isControl)
            {
                if (m_WPanelComp != null)
                {
                    switch (m_WPanelComp.m_PanelType)
                    {
                        case PanelType.Warp_In:
                        case PanelType.Warp_Out:
                            if (AxiScrollWheel < 0)
                            {
                                // Scrolling down lowers the number but stops at 0; scrolling up
                                // has no upper limit.
                                if (m_WPanelValue > 0)
                                    m_WPanelValue--;
                            }
                            else if (AxiScrollWheel > 0)
                            {
                                m_WPanelValue++;
                            }
                            WPanel_Text.text = m_WPanelValue.ToString();
                            // Saves at once so the new number reaches CCS.panels[INDEX] as
                            // PanelData.value.
                            SaveCopyData();
                            break;
                    }
                }
            }
            else
            {
                if (m_BPanelComp != null)
                {
                    switch (m_BPanelComp.m_PanelType)
                    {
                        case PanelType.ConveyerBelt:
                            if (m_ConveyerBeltInfo.Type == ConveyerBeltType.Start)
                            {
                                if (AxiScrollWheel < 0)
                                {
                                    // On a Start piece the wheel turns the incoming side, because
                                    // the outgoing side points at the next cell of the chain. End
                                    // pieces do the reverse below, turning Dir_Out.
                                    m_ConveyerBeltInfo.Dir_In = m_ConveyerBeltInfo.Dir_In.Next();
                                }
                                else if (AxiScrollWheel > 0)
                                {
                                    m_ConveyerBeltInfo.Dir_In = m_ConveyerBeltInfo.Dir_In.Before();
                                }
                                // Redraws the piece, may merge it with a matching End piece, and
                                // saves, because save defaults to true.
                                ConveyerBeltUpdate();
                            }
                            else if (m_ConveyerBeltInfo.Type == ConveyerBeltType.End)
                            {
                                if (AxiScrollWheel < 0)
                                {
                                    m_ConveyerBeltInfo.Dir_Out = m_ConveyerBeltInfo.Dir_Out.Next();
                                }
                                else if (AxiScrollWheel > 0)
                                {
                                    m_ConveyerBeltInfo.Dir_Out = m_ConveyerBeltInfo.Dir_Out.Before();
                                }
                                ConveyerBeltUpdate();
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the coordinates and derives INDEX; for example X = 2 and Y = 3 give INDEX = 2 + 3 *
    /// MaxX.
    /// </summary>
    public void Init(int x, int y)
    {
        X = x;
        Y = y;
        INDEX = X + (Y * MatchDefine.MaxX);
    }

    /// <summary>
    /// Binds CCS to the editor's current stage copy and hides every layer without writing to CCS,
    /// so the stage data keeps its old contents until the next save. Etc_Img and m_WPanelValue are
    /// left as they were.
    /// </summary>
    public void Reset()
    {
        CCS = EditorManager.Instance.CSD;
        m_ItemComp = null;
        Item_Img.enabled = false;
        m_DpanelComp = null;
        DPanel_Img.enabled = false;
        m_MPanelComp = null;
        MPanel_Img.enabled = false;
        m_BPanelComp = null;
        BPanel_Img.enabled = false;
        BPanel_Img_Sub.enabled = false;
        m_FPanelComp = null;
        FPanel_Img.enabled = false;
        m_WPanelComp = null;
        WPanel_Img.enabled = false;
        WPanel_Text.enabled = false;
    }

    /// <summary>
    /// 미션에 해당 되지 않는 판떼기 배치 체크
    /// </summary>
    /// <returns></returns>
    public bool CheckBoardMission() 
    {
        // Counts the occupied layers and returns false at the first one whose panel info has
        // TogetherMission false. It also returns false when no layer is occupied. The D layer's
        // type is looked up directly, while the other layers are skipped when their type has no
        // entry in Dic_PanelInfo.
        int count =0;
        if (m_DpanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo[m_DpanelComp.m_PanelType].TogetherMission == false) return false;
        }
        if (m_MPanelComp != null)
        {
            count++;
            if ( PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_MPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_MPanelComp.m_PanelType].TogetherMission == false) return false;
        }
        if (m_BPanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_BPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_BPanelComp.m_PanelType].TogetherMission == false) return false;
        }
        if (m_FPanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_FPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_FPanelComp.m_PanelType].TogetherMission == false) return false;
        }
        if (m_WPanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_WPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_WPanelComp.m_PanelType].TogetherMission == false) return false;
        }
        if (count == 0) return false;
        return true;
    }

    /// <summary>
    /// 아이템 배치 가능 체크 현재 보드판에 해당 ( 대량 설치시 필요 할 것)
    /// </summary>
    /// <returns></returns>
    public bool CheckPossbleItem(PanelComp _comp)
    {
        // Judges only the given component: null passes, otherwise its type's ItemExist decides.
        // SetPanel and DeletePanel call it with the incoming component, not with the cell's
        // current layers.
        if (_comp != null && PanelManager.Instance.Dic_PanelInfo[_comp.m_PanelType].ItemExist == false) return false;
        return true;
    }

    /// <summary>
    /// 아이템 배치 가능 체크
    /// </summary>
    /// <returns></returns>
    public bool CheckPossbleItem()
    {
        // Same pattern as CheckBoardMission but for ItemExist: every occupied layer must allow an
        // item, and an empty cell returns false. SetItem depends on this, so an item can only go
        // on a cell that already has at least one layer.
        int count = 0;
        if (m_DpanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo[m_DpanelComp.m_PanelType].ItemExist == false) return false;
        }
        if (m_MPanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_MPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_MPanelComp.m_PanelType].ItemExist == false) return false;
        }
        if (m_BPanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_BPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_BPanelComp.m_PanelType].ItemExist == false) return false;
        }
        if (m_FPanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_FPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_FPanelComp.m_PanelType].ItemExist == false) return false;
        }
        if (m_WPanelComp != null)
        {
            count++;
            if (PanelManager.Instance.Dic_PanelInfo.ContainsKey(m_WPanelComp.m_PanelType) && PanelManager.Instance.Dic_PanelInfo[m_WPanelComp.m_PanelType].ItemExist == false) return false;
        }
        if (count == 0) return false;
        return true;
    }

    /// <summary>
    /// Together mission 체크
    /// </summary>
    /// <param name="_comp"></param>
    /// <returns></returns>
    public bool CheckPossbleTogetherMission(PanelComp _comp)
    {
        // Like the one-component CheckPossbleItem, but for TogetherMission. SetPanel uses it to
        // drop an existing M panel when the new panel cannot share the cell with one.
        if (_comp != null && PanelManager.Instance.Dic_PanelInfo[_comp.m_PanelType].TogetherMission == false) return false;
        return true;
    }

    /// <summary>
    /// Click placement. Cake_A and JewelTree_A first place themselves, then put their B, C and D
    /// parts on the boards at INDEX + 1, INDEX + 9 and INDEX + 10, all with A's Defence. The +1 and
    /// +10 parts are skipped when X is 8, and any part is skipped where GetEBoard returns null.
    /// Every other type is placed as selected.
    /// </summary>
    public void SetPanel_Click(PanelComp pcomp) 
    {
        PanelType selectType = ((PanelComp)EditorManager.Instance.SelectComp).m_PanelType;
        switch (selectType)
        {
            case PanelType.Cake_A:
                SetPanel(pcomp);
                EBoard A1_Eboard = X == 8 ? null : EditorManager.Instance.GetEBoard(INDEX+1);
                if (A1_Eboard != null)
                    A1_Eboard.SetPanel(CompManager.GetPanelComp(PanelType.Cake_B, pcomp.Defence));
                A1_Eboard = EditorManager.Instance.GetEBoard(INDEX + 9);
                if (A1_Eboard != null)
                    A1_Eboard.SetPanel(CompManager.GetPanelComp(PanelType.Cake_C, pcomp.Defence));
                A1_Eboard = X == 8 ? null : EditorManager.Instance.GetEBoard(INDEX + 10);
                if (A1_Eboard != null)
                    A1_Eboard.SetPanel(CompManager.GetPanelComp(PanelType.Cake_D, pcomp.Defence));
                break;
            case PanelType.JewelTree_A:
                SetPanel(pcomp);
                EBoard A2_Eboard = X == 8 ? null : EditorManager.Instance.GetEBoard(INDEX + 1);
                if (A2_Eboard != null)
                    A2_Eboard.SetPanel(CompManager.GetPanelComp(PanelType.JewelTree_B, pcomp.Defence));
                A2_Eboard = EditorManager.Instance.GetEBoard(INDEX + 9);
                if (A2_Eboard != null)
                    A2_Eboard.SetPanel(CompManager.GetPanelComp(PanelType.JewelTree_C, pcomp.Defence));
                A2_Eboard = X == 8 ? null : EditorManager.Instance.GetEBoard(INDEX + 10);
                if (A2_Eboard != null)
                    A2_Eboard.SetPanel(CompManager.GetPanelComp(PanelType.JewelTree_D, pcomp.Defence));
                break;
            default:
                SetPanel((PanelComp)EditorManager.Instance.SelectComp);
                break;
        }
    }

    /// <summary>
    /// Places pcomp on the layer its type belongs to and saves unless save is false. The steps run
    /// in a fixed order: the incoming type may first evict the item and the M panel, then a
    /// Default_Full background is forced in, and finally the type's case fills its layer and clears
    /// any layers that conflict. Types not listed in the switch still get the background and the
    /// save, but no layer.
    /// </summary>
    public void SetPanel(PanelComp pcomp,bool save=true)
    {
        // Together Mission check 하나라도 충족 하지 않는것이 존재 하면 기존에 설치되 있던 임시블럭이나 미션판을 제거
        if (!CheckPossbleItem(pcomp))
        {
            m_ItemComp = null;
            Item_Img.enabled = false;
        }
        if (!CheckPossbleTogetherMission(pcomp))
        {
            m_MPanelComp = null;
            MPanel_Img.enabled = false;
        }

        #region 조건에 관계없이 추가되는 판
        //배경판 없는 곳이면 배경판 설치 ( 단 임시로 생성한 경우 제외 )
        if (pcomp.m_PanelType != PanelType.Default_Full
        && pcomp.m_PanelType != PanelType.Default_Empty
        && pcomp.m_PanelType != PanelType.Creator_Empty)
        {
            // Replaces a missing background and also a Default_Empty or Creator_Empty one, so
            // placing any other panel on an empty cell turns it into a normal cell. Unlike the
            // Default_Full case below, no item is created here.
            if (m_DpanelComp == null || m_DpanelComp.m_PanelType != PanelType.Default_Full)
            {
                m_DpanelComp = CompManager.GetPanelComp(PanelType.Default_Full);
                // Even INDEX uses D_Panel1 and odd uses D_Panel2; for example INDEX 10 gets
                // D_Panel1 and 11 gets D_Panel2.
                if (INDEX % 2 == 0)
                    DPanel_Img.sprite = D_Panel1;
                else
                    DPanel_Img.sprite = D_Panel2;
                DPanel_Img.color = m_DpanelComp.m_Image.color;
                DPanel_Img.enabled = true;
            }
        }
        #endregion
        switch (pcomp.m_PanelType)
        {
            #region  배경판
            case PanelType.Default_Full:
                m_DpanelComp = pcomp;
                if (INDEX % 2 == 0)
                    DPanel_Img.sprite = D_Panel1;
                else
                    DPanel_Img.sprite = D_Panel2;
                DPanel_Img.color = pcomp.m_Image.color;
                DPanel_Img.enabled = true;
                // 배경 판 설치시 아이템 생성
                SetItem(CompManager.GetItemComp(ItemType.Normal, ColorType.Rnd),false);
                break;
            // Clears every layer and the item, then keeps the Empty component with its image
            // hidden, so the saved list records Default_Empty rather than nothing.
            case PanelType.Default_Empty:
                m_DpanelComp = null; DPanel_Img.enabled = false;
                m_MPanelComp = null; MPanel_Img.enabled = false;
                m_BPanelComp = null; BPanel_Img.enabled = false;
                m_FPanelComp = null; FPanel_Img.enabled = false;
                m_WPanelComp = null; WPanel_Img.enabled = false;
                m_ItemComp = null; Item_Img.enabled = false;
                m_DpanelComp = pcomp;
                DPanel_Img.enabled = false;
                break;
            // Same as Default_Empty, except that the Creator_Empty sprite and color are shown on
            // the D image.
            case PanelType.Creator_Empty:
                m_DpanelComp = null; DPanel_Img.enabled = false;
                m_MPanelComp = null; MPanel_Img.enabled = false;
                m_BPanelComp = null; BPanel_Img.enabled = false;
                m_FPanelComp = null; FPanel_Img.enabled = false;
                m_WPanelComp = null; WPanel_Img.enabled = false;
                m_ItemComp = null; Item_Img.enabled = false;
                m_DpanelComp = pcomp;
                DPanel_Img.sprite = pcomp.m_Image.sprite;
                DPanel_Img.color = pcomp.m_Image.color;
                DPanel_Img.enabled = true;
                break;
            #endregion

            #region 미션판 보드
            case PanelType.Jam:
            case PanelType.Wafer_floor:
                // Placed only when every occupied layer accepts a together mission. The background
                // forced in above makes the count at least one, so the layers' panel info decides.
                if (CheckBoardMission())
                {
                    m_MPanelComp = pcomp;
                    MPanel_Img.sprite = pcomp.m_Image.sprite;
                    MPanel_Img.color = pcomp.m_Image.color;
                    MPanel_Img.enabled = true;
                }
                break;
            #endregion

            #region 빙고판
            case PanelType.Fixed_Block:
            case PanelType.Bread_Block:
            case PanelType.IceCream_Creator:
            case PanelType.IceCream_Block:
            case PanelType.ConveyerBelt:
            case PanelType.Cracker:
            case PanelType.S_Tree:
            case PanelType.MagicColor:
            case PanelType.Ring:
                m_BPanelComp = pcomp;
                BPanel_Img.sprite = pcomp.m_Image.sprite;
                BPanel_Img.color = pcomp.m_Image.color;
                BPanel_Img.enabled = true;
                // Clears any rotation left on this image by an earlier conveyor piece.
                BPanel_Img.transform.localEulerAngles = Vector3.zero;
                switch (m_BPanelComp.m_PanelType)
                {
                    case PanelType.ConveyerBelt:
                        // A fresh ConveyerBeltInfo discards the old chain data;
                        // ConveyerBeltSetting assigns the real role and directions on pointer-up.
                        if (m_ConveyerBeltInfo != null)
                            m_ConveyerBeltInfo = null;
                        m_ConveyerBeltInfo = new ConveyerBeltInfo();
                        break;
                    case PanelType.MagicColor:
                        // MagicColor cannot share the cell with an M panel, so the mission layer
                        // is cleared.
                        m_MPanelComp = null;
                        MPanel_Img.enabled = false;
                        break;
                }
                break;
            #endregion

            #region 형제 판
            case PanelType.JewelTree_A:
            case PanelType.JewelTree_B:
            case PanelType.JewelTree_C:
            case PanelType.JewelTree_D:
                // JewelTree parts take the whole cell above the background: M, B, F, W and the
                // item are all cleared before the part goes on the B layer.
                m_MPanelComp = null; MPanel_Img.enabled = false;
                m_BPanelComp = null; BPanel_Img.enabled = false;
                m_FPanelComp = null; FPanel_Img.enabled = false;
                m_WPanelComp = null; WPanel_Img.enabled = false;
                m_ItemComp = null; Item_Img.enabled = false;
                m_BPanelComp = pcomp;
                BPanel_Img.sprite = pcomp.m_Image.sprite;
                BPanel_Img.color = pcomp.m_Image.color;
                BPanel_Img.enabled = true;
                BPanel_Img.transform.localEulerAngles = Vector3.zero;
                break;

            case PanelType.Cake_A:
            case PanelType.Cake_B:
            case PanelType.Cake_C:
            case PanelType.Cake_D:
                // Cake parts clear B, F, W and the item but, unlike JewelTree, keep an M panel.
                m_BPanelComp = null; BPanel_Img.enabled = false;
                m_FPanelComp = null; FPanel_Img.enabled = false;
                m_WPanelComp = null; WPanel_Img.enabled = false;
                m_ItemComp = null; Item_Img.enabled = false;
                m_BPanelComp = pcomp;
                BPanel_Img.sprite = pcomp.m_Image.sprite;
                BPanel_Img.color = pcomp.m_Image.color;
                BPanel_Img.enabled = true;
                BPanel_Img.transform.localEulerAngles = Vector3.zero;
                break;
            #endregion
            #region 전면 판
            case PanelType.Bottle_Cage:
            case PanelType.Ice_Cage:
            case PanelType.Lolly_Cage:
                m_FPanelComp = pcomp;
                FPanel_Img.sprite = pcomp.m_Image.sprite;
                FPanel_Img.color = pcomp.m_Image.color;
                FPanel_Img.enabled = true;
                break;
            #endregion
            #region 전면 판
            case PanelType.Creator_Key_TimeBomb:
            case PanelType.Creator_Key_Food:
            case PanelType.Creator_Key:
            case PanelType.Creator_Sprial_TimeBomb:
            case PanelType.Creator_Food_TimeBomb:
            case PanelType.Creator_Food_Sprial:
            case PanelType.Creator_TimeBomb:
            case PanelType.Creator_Sprial:
            case PanelType.Creator_Food:
                // Creator types clear every layer above the background and the item, then sit on
                // the F layer.
                m_MPanelComp = null; MPanel_Img.enabled = false;
                m_BPanelComp = null; BPanel_Img.enabled = false;
                m_FPanelComp = null; FPanel_Img.enabled = false;
                m_WPanelComp = null; WPanel_Img.enabled = false;
                m_ItemComp = null; Item_Img.enabled = false;
                m_FPanelComp = pcomp;
                FPanel_Img.sprite = pcomp.m_Image.sprite;
                FPanel_Img.color = pcomp.m_Image.color;
                FPanel_Img.enabled = true;
                break;
            #endregion
            #region 워프판
            // 워프 판
            case PanelType.JellyBearStart:
            case PanelType.FoodArrive:
            case PanelType.Warp_Out:
            case PanelType.Warp_In:
                // Warp-type panels take the W layer and copy their value from the component. The
                // icon starts at 40,-40 and then moves: Warp_In, FoodArrive and JellyBearStart go
                // to y -70, and Warp_Out goes to y -10. Only the two warp types show the number.
                m_WPanelComp = pcomp;
                m_WPanelValue = pcomp.Value;
                WPanel_Img.sprite = pcomp.m_Image.sprite;
                WPanel_Img.color = pcomp.m_Image.color;
                WPanel_Img.enabled = true;
                WPanel_Text.enabled = false;
                WPanel_Img.rectTransform.localPosition = new Vector3(40, -40, 0);
                if (pcomp.m_PanelType == PanelType.Warp_In)
                {
                    WPanel_Img.rectTransform.localPosition = new Vector3(40, -70, 0);
                    WPanel_Text.text = m_WPanelValue.ToString();
                    WPanel_Text.enabled = true;
                }
                else if (pcomp.m_PanelType == PanelType.Warp_Out)
                {
                    WPanel_Img.rectTransform.localPosition = new Vector3(40, -10, 0);
                    WPanel_Text.text = m_WPanelValue.ToString();
                    WPanel_Text.enabled = true;
                }
                else if (pcomp.m_PanelType == PanelType.FoodArrive)
                {
                    WPanel_Img.rectTransform.localPosition = new Vector3(40, -70, 0);
                }
                else if (pcomp.m_PanelType == PanelType.JellyBearStart)
                {
                    WPanel_Img.rectTransform.localPosition = new Vector3(40, -70, 0);
                }
                // Sizes the icon to its sprite's native size rather than keeping the previous rect
                // size.
                WPanel_Img.SetNativeSize();
                break;
                #endregion
        }

        if ( save )
            SaveCopyData();
    }

    /// <summary>
    /// Removes the layer that pcomp's type belongs to, whatever specific type is on it, so a
    /// right-click with Jam selected also removes a Wafer_floor. When that layer is already empty,
    /// a case just breaks, but the item check and the save after the switch still run.
    /// </summary>
    public void DeletePanel(PanelComp pcomp)
    {      
        switch (pcomp.m_PanelType)
        {
            #region  배경판
            // Deleting the background empties the cell completely and puts Default_Empty in its
            // place. That SetPanel call saves by itself, and this method saves again at the end.
            case PanelType.Default_Full:
                m_DpanelComp = null; DPanel_Img.enabled = false;
                m_MPanelComp = null; MPanel_Img.enabled = false;
                m_BPanelComp = null; BPanel_Img.enabled = false;
                m_FPanelComp = null; FPanel_Img.enabled = false;
                m_WPanelComp = null; WPanel_Img.enabled = false;
                m_ItemComp = null; Item_Img.enabled = false;
                SetPanel(CompManager.GetPanelComp(PanelType.Default_Empty));
                break;
            // Right-clicking with an empty type selected restores a Default_Full background, which
            // also creates a random Normal item.
            case PanelType.Default_Empty:
            case PanelType.Creator_Empty:
                SetPanel(CompManager.GetPanelComp(PanelType.Default_Full));
                break;
            #endregion
            #region 미션판 보드
            case PanelType.Jam:
            case PanelType.Wafer_floor:
                if (m_MPanelComp == null) break;
                m_MPanelComp = null;
                MPanel_Img.enabled = false;
                break;
            #endregion
            #region 빙고판
            case PanelType.Fixed_Block:
            case PanelType.Bread_Block:
            case PanelType.IceCream_Creator:
            case PanelType.IceCream_Block:
            case PanelType.ConveyerBelt:
            case PanelType.Cracker:
            case PanelType.S_Tree:
            case PanelType.MagicColor:
            case PanelType.Ring:
            case PanelType.JewelTree_A:
            case PanelType.JewelTree_B:
            case PanelType.JewelTree_C:
            case PanelType.JewelTree_D:
                if (m_BPanelComp == null) break;
                m_BPanelComp = null;
                BPanel_Img.enabled = false;
                BPanel_Img_Sub.enabled = false;
                break;
            #endregion
            #region 형제 판떼기
            case PanelType.Cake_A:
            case PanelType.Cake_B:
            case PanelType.Cake_C:
            case PanelType.Cake_D:
                if (m_BPanelComp == null) break;
                m_BPanelComp = null;
                BPanel_Img.enabled = false;
                BPanel_Img_Sub.enabled = false;
                break;
            #endregion
            #region 전면 판
            case PanelType.Bottle_Cage:
            case PanelType.Ice_Cage:
            case PanelType.Lolly_Cage:
                if (m_FPanelComp == null) break;
                m_FPanelComp = null;
                FPanel_Img.enabled = false;
                break;
            #endregion
            #region 전면 판떼기
            case PanelType.Creator_Key_TimeBomb:
            case PanelType.Creator_Key_Food:
            case PanelType.Creator_Key:
            case PanelType.Creator_Sprial_TimeBomb:
            case PanelType.Creator_Food_TimeBomb:
            case PanelType.Creator_Food_Sprial:
            case PanelType.Creator_TimeBomb:
            case PanelType.Creator_Sprial:
            case PanelType.Creator_Food:
                if (m_FPanelComp == null) break;
                m_FPanelComp = null;
                FPanel_Img.enabled = false;
                break;
            #endregion
            #region 워프판
            // 워프 판
            case PanelType.JellyBearStart:
            case PanelType.FoodArrive:
            case PanelType.Warp_Out:
            case PanelType.Warp_In:
                if (m_WPanelComp == null) break;
                m_WPanelComp = null;
                WPanel_Img.enabled = false;
                WPanel_Text.enabled = false;
                break;
                #endregion
        }
        // If the removed type did not allow items, a random Normal item is put back, provided
        // SetItem finds an occupied cell whose layers all allow it. save is false because
        // SaveCopyData follows.
        if (!CheckPossbleItem(pcomp) )
        {
            SetItem(CompManager.GetItemComp(ItemType.Normal, ColorType.Rnd), false);
        }
        SaveCopyData();
    }

    /// <summary>
    /// Sets the item only when icomp is non-null and CheckPossbleItem passes, replacing any item
    /// already there. Otherwise nothing changes and nothing is saved.
    /// </summary>
    public void SetItem(ItemComp icomp,bool save=true)
    {
        if (icomp != null && CheckPossbleItem())
        {
            m_ItemComp = icomp;
            Item_Img.sprite = icomp.m_Image.sprite;
            Item_Img.color = icomp.m_Image.color;
            Item_Img.enabled = true;

            if (save)
                SaveCopyData();
        }
    }

    /// <summary>
    /// Removes the cell's current item, whichever item type is selected. An empty cell returns at
    /// once without saving.
    /// </summary>
    public void DeleteItem(ItemComp icomp)
    {
        if (m_ItemComp == null) return;
        m_ItemComp = null;
        Item_Img.enabled = false;

        // 배경판이 있으면 무조건 아이템이 있어야 하므로 아이템이 최후까지 삭제가 되면 Normal 아이템 생성
        if (!EditorManager.Instance.isControl)
        {
            SetItem(CompManager.GetItemComp(ItemType.Normal, ColorType.Rnd),true);
        }
        else
            SaveCopyData();
    }

    public void SaveCopyData() // 에디터에 배치된 모든 판떼기 및 아이템 데이터를 편집중인 Stage 객체(CCS)에 저장
    {
        // Rebuilds this cell's entry from scratch. The list is cleared, one PanelData is appended
        // for each occupied layer in the fixed order D, M, B, F, W, and then the item and color
        // arrays are written.
        CCS.panels[INDEX].listinfo.Clear();
        // Every layer gets its own PanelData instance, so the entries in the list never share
        // fields.
        PanelData pd = new PanelData();
        if ( m_DpanelComp != null)
        {
            pd.paneltype = m_DpanelComp.m_PanelType;
            pd.defence = m_DpanelComp.Defence;
            CCS.panels[INDEX].listinfo.Add(pd);
        }
        if (m_MPanelComp != null)
        {
            pd = new PanelData();
            pd.paneltype = m_MPanelComp.m_PanelType;
            pd.defence = m_MPanelComp.Defence;
            CCS.panels[INDEX].listinfo.Add(pd);
        }
        if (m_BPanelComp != null)
        {
            pd = new PanelData();
            pd.paneltype = m_BPanelComp.m_PanelType;
            pd.defence = m_BPanelComp.Defence;
            switch (m_BPanelComp.m_PanelType)
            {
                case PanelType.ConveyerBelt:
                    // Only conveyor belts carry extra data: the whole ConveyerBeltInfo as a JsonFx
                    // string.
                    pd.addData = JsonFx.Json.JsonWriter.Serialize(m_ConveyerBeltInfo);
                    break;
            }
            CCS.panels[INDEX].listinfo.Add(pd);
        }
        if (m_FPanelComp != null)
        {
            pd = new PanelData();
            pd.paneltype = m_FPanelComp.m_PanelType;
            pd.defence = m_FPanelComp.Defence;
            CCS.panels[INDEX].listinfo.Add(pd);
        }
        if (m_WPanelComp != null)
        {
            pd = new PanelData();
            pd.paneltype = m_WPanelComp.m_PanelType;
            pd.defence = m_WPanelComp.Defence;
            // Only the W layer stores a value, and it comes from m_WPanelValue rather than from
            // the component.
            pd.value = m_WPanelValue;
            CCS.panels[INDEX].listinfo.Add(pd);
        }
        
        // Both arrays are reset to None first, so a cell without an item overwrites whatever was
        // stored before.
        CCS.items[INDEX] = ItemType.None;
        CCS.colors[INDEX] = ColorType.None;
        if (m_ItemComp != null)
        {
            CCS.items[INDEX] = m_ItemComp.m_ItemType;
            CCS.colors[INDEX] = m_ItemComp.m_ColorType;
        }

        // Refreshes the editor's info text after every save.
        Edit_Mgr.TextInfoUpdate();
    }
    
    // 좌클릭 우클릭
    public void ListEboard_Add()
    {
        // The list is created on first use and shared by all cells. A cell already in it keeps its
        // first position, so re-entering a cell during a drag does not reorder the chain.
        if (List_EBoard == null)
            List_EBoard = new List<EBoard>();
        if (!List_EBoard.Contains(this))
            List_EBoard.Add(this);
    }

    /// <summary>
    /// Only empties the list; the list object itself is kept for the next press.
    /// </summary>
    public void ListEboard_Clear()
    {
        if (List_EBoard != null) List_EBoard.Clear();
    }

    // ConveyerBelt : 드래그한 보드들의 컨베이어 벨트 방향 자동 설정
    public void ConveyerBeltSetting()
    {
        // Runs only while a ConveyerBelt panel is selected; otherwise EventPointerUp just clears
        // the drag list.
        if (EditorManager.Instance.SelectComp == null) return;
        if (EditorManager.Instance.SelectComp.m_CompType != CompType.Panel) return;
        if (((PanelComp)EditorManager.Instance.SelectComp).m_PanelType != PanelType.ConveyerBelt) return;

        // A chain needs at least two cells. Each piece's in side faces the previous cell and its
        // out side faces the next, the first cell's open in side defaults to Left, and the last
        // cell's open out side defaults to Right. Every piece stores the first cell's INDEX as
        // WaropIndex, which is how ConveyerBeltUpdate pairs a chain's Start and End. For example,
        // cells A, B and C dragged to the right give A Start (in Left, out Right), B Mid (in Left,
        // out Right) and C End (in Left, out Right).
        if (List_EBoard != null && List_EBoard.Count > 1)
        {
            for (int i = 0; i < List_EBoard.Count; i++)
            {
                if (i == 0)
                {
                    List_EBoard[0].m_ConveyerBeltInfo.Type = ConveyerBeltType.Start;
                    List_EBoard[0].m_ConveyerBeltInfo.Dir_In = ConveyerBeltDir.Left;
                    List_EBoard[0].m_ConveyerBeltInfo.Dir_Out = GeDirOtherBoard(List_EBoard[0].INDEX, List_EBoard[1].INDEX);
                    List_EBoard[0].m_ConveyerBeltInfo.WaropIndex = List_EBoard[0].INDEX;
                }
                else if (i == List_EBoard.Count-1)
                {
                    List_EBoard[i].m_ConveyerBeltInfo.Type = ConveyerBeltType.End;
                    List_EBoard[i].m_ConveyerBeltInfo.Dir_In = GeDirOtherBoard(List_EBoard[i].INDEX, List_EBoard[i-1].INDEX);
                    List_EBoard[i].m_ConveyerBeltInfo.Dir_Out = ConveyerBeltDir.Right;
                    List_EBoard[i].m_ConveyerBeltInfo.WaropIndex = List_EBoard[0].INDEX;
                }
                else
                {
                    List_EBoard[i].m_ConveyerBeltInfo.Type = ConveyerBeltType.Mid;
                    List_EBoard[i].m_ConveyerBeltInfo.Dir_In = GeDirOtherBoard(List_EBoard[i].INDEX, List_EBoard[i - 1].INDEX);
                    List_EBoard[i].m_ConveyerBeltInfo.Dir_Out = GeDirOtherBoard(List_EBoard[i].INDEX,  List_EBoard[i + 1].INDEX);
                    List_EBoard[i].m_ConveyerBeltInfo.WaropIndex = List_EBoard[0].INDEX;
                }
                // Each piece is redrawn and saved as soon as its own info is set. The End's
                // update, on the last iteration, is where a chain that ends next to its Start can
                // close into a loop.
                List_EBoard[i].ConveyerBeltUpdate();
            }
        }
    }
    /// <summary>
    /// target index 기준 other index 방향을 구함
    /// </summary>
    /// <param name="c_index"> target index</param>
    /// <param name="o_index"> other index</param>
    /// <returns></returns>
    public ConveyerBeltDir GeDirOtherBoard(int c_index, int o_index)
    {
        // Direction from c to o, comparing columns before rows. Any column difference gives Left
        // or Right even when the rows also differ, a smaller row on o gives Top, and equal
        // positions fall through to Bottom. For example, c at column 3 row 2 and o at column 4 row
        // 5 gives Right.
        ConveyerBeltDir dir = ConveyerBeltDir.Left;
        int c_x = c_index % MatchDefine.MaxX;
        int c_y = c_index / MatchDefine.MaxX;
        int o_x = o_index % MatchDefine.MaxX;
        int o_y = o_index / MatchDefine.MaxX;

        if ( c_x > o_x )        dir = ConveyerBeltDir.Left;
        else if( c_x < o_x )    dir = ConveyerBeltDir.Right;
        else if( c_y > o_y )   dir = ConveyerBeltDir.Top;
        else                  dir = ConveyerBeltDir.Bottom;

        return dir;
    }

    /// <summary>
    /// Redraws the conveyor piece from m_ConveyerBeltInfo, merges a Start with its End when they
    /// close a loop, shows or hides the open-end marker, and saves unless save is false.
    /// </summary>
    public void ConveyerBeltUpdate(bool save=true)
    {
        // The absolute difference of the two enum values picks the sprite: 2 gives ConveyerBelt1,
        // anything else ConveyerBelt2. Rotation is -90 degrees times Dir_In's numeric value, so a
        // value of 3 gives -270. When Dir_Out.Next() does not land on Dir_In, ConveyerBelt2 is
        // instead flipped 180 on X and turned +90 per step.
        int result = Mathf.Abs(m_ConveyerBeltInfo.Dir_In - m_ConveyerBeltInfo.Dir_Out);
        if (result == 2)
        {
            BPanel_Img.sprite = ConveyerBelt1;
            BPanel_Img.transform.localEulerAngles = new Vector3(0, 0, -90 * (int)m_ConveyerBeltInfo.Dir_In);
        }
        else
        {
            BPanel_Img.sprite = ConveyerBelt2;
            if (m_ConveyerBeltInfo.Dir_Out.Next() == m_ConveyerBeltInfo.Dir_In)
            {
                BPanel_Img.transform.localEulerAngles = new Vector3(0, 0, -90 * (int)m_ConveyerBeltInfo.Dir_In);
            }
            else
            {
                BPanel_Img.transform.localEulerAngles = new Vector3(180, 0, 90 * (int)m_ConveyerBeltInfo.Dir_In);
            }
        }

        // 시작 / 끝 블럭이 연속적으로 할당될 경우 시작과 끝이 서로 합체가 되면서 중간블럭으로 전환 됩니다
        if (m_ConveyerBeltInfo.Type == ConveyerBeltType.Start)
        {
            // Finds the first End of the same chain among all editor cells. The two merge only
            // when they are orthogonally adjacent and each open side points at the other. Example:
            // a Start at column 4 row 2 with Dir_In Left and an End at column 3 row 2 with Dir_Out
            // Right give GetArroundDir values Left and Right, so both become Mid.
            EBoard sameEBoard = EditorManager.Instance.m_ListEBoard.Find((EBoard find)=> find.m_ConveyerBeltInfo.Type == ConveyerBeltType.End && find.m_ConveyerBeltInfo.WaropIndex == m_ConveyerBeltInfo.WaropIndex);
            if (sameEBoard != null && IsArroundBoard(INDEX , sameEBoard.INDEX))
            {
                if (m_ConveyerBeltInfo.Dir_In == GetArroundDir(INDEX, sameEBoard.INDEX) &&
                    sameEBoard.m_ConveyerBeltInfo.Dir_Out == GetArroundDir(sameEBoard.INDEX, INDEX))
                {
                    m_ConveyerBeltInfo.Type = ConveyerBeltType.Mid;
                    sameEBoard.m_ConveyerBeltInfo.Type = ConveyerBeltType.Mid;
                    // The partner is already Mid when it is redrawn, so its own update skips the
                    // pairing search and does not call back here.
                    sameEBoard.ConveyerBeltUpdate();
                }
            }
        }
        else if (m_ConveyerBeltInfo.Type == ConveyerBeltType.End)
        {
            // Mirror case seen from the End, with the adjacency and direction tests swapped to
            // match.
            EBoard sameEBoard = EditorManager.Instance.m_ListEBoard.Find((EBoard find) => find.m_ConveyerBeltInfo.Type == ConveyerBeltType.Start && find.m_ConveyerBeltInfo.WaropIndex == m_ConveyerBeltInfo.WaropIndex);
            if (sameEBoard != null && IsArroundBoard(sameEBoard.INDEX, INDEX))
            {
                if (sameEBoard.m_ConveyerBeltInfo.Dir_In == GetArroundDir(sameEBoard.INDEX, INDEX) &&
                    m_ConveyerBeltInfo.Dir_Out == GetArroundDir(INDEX, sameEBoard.INDEX))
                {
                    sameEBoard.m_ConveyerBeltInfo.Type = ConveyerBeltType.Mid;
                    sameEBoard.ConveyerBeltUpdate();
                    m_ConveyerBeltInfo.Type = ConveyerBeltType.Mid;
                }
            }
        }

        // Only open ends show the ConveyerBelt3 marker, placed on the open side: Dir_In for a
        // Start and Dir_Out for an End. Left and Right shift x to 10 or 70 and turn it 90 degrees;
        // Top and Bottom shift y to -10 or -70, all around 40,-40.
        if (m_ConveyerBeltInfo.Type == ConveyerBeltType.Start || m_ConveyerBeltInfo.Type == ConveyerBeltType.End)
        {
            BPanel_Img_Sub.sprite = ConveyerBelt3;
            BPanel_Img_Sub.enabled = true;
            BPanel_Img_Sub.SetNativeSize();
            ConveyerBeltDir cDir;
            if (m_ConveyerBeltInfo.Type == ConveyerBeltType.Start)
                cDir = m_ConveyerBeltInfo.Dir_In;
            else
                cDir = m_ConveyerBeltInfo.Dir_Out;

            if (cDir == ConveyerBeltDir.Left)
            {
                BPanel_Img_Sub.transform.localEulerAngles = new Vector3(0, 0, 90);
                BPanel_Img_Sub.transform.localPosition = new Vector3(10, -40, 0);
            }
            else if (cDir == ConveyerBeltDir.Right)
            {
                BPanel_Img_Sub.transform.localEulerAngles = new Vector3(0, 0, 90);
                BPanel_Img_Sub.transform.localPosition = new Vector3(70, -40, 0);
            }
            else if (cDir == ConveyerBeltDir.Top)
            {
                BPanel_Img_Sub.transform.localEulerAngles = new Vector3(0, 0, 0);
                BPanel_Img_Sub.transform.localPosition = new Vector3(40, -10, 0);
            }
            else if (cDir == ConveyerBeltDir.Bottom)
            {
                BPanel_Img_Sub.transform.localEulerAngles = new Vector3(0, 0, 0);
                BPanel_Img_Sub.transform.localPosition = new Vector3(40, -70, 0);
            }
        }
        else
        {
            BPanel_Img_Sub.enabled = false;
        }

        if (save)
            SaveCopyData();
    }

    /// <summary>
    /// True only for orthogonal neighbours one step apart. Working in columns and rows keeps
    /// row-wrap pairs apart: the last cell of one row and the first of the next differ by 1 in
    /// INDEX but by MaxX - 1 in column.
    /// </summary>
    public bool IsArroundBoard(int c_index, int o_index)
    {
        int c_x = c_index % MatchDefine.MaxX;
        int c_y = c_index / MatchDefine.MaxX;
        int o_x = o_index % MatchDefine.MaxX;
        int o_y = o_index / MatchDefine.MaxX;

        int diff_x = Mathf.Abs(c_x - o_x);
        int diff_y = Mathf.Abs(c_y - o_y);
        if (diff_x == 1 && diff_y == 0) return true;
        if (diff_x == 0 && diff_y == 1) return true;
        return false;
    }

    /// <summary>
    /// Assumes the two cells are adjacent. A column difference of 1 means o is to the left (Left),
    /// -1 gives Right, a row difference of 1 gives Top, and every other case, including a row
    /// difference of -1, returns Bottom.
    /// </summary>
    public ConveyerBeltDir GetArroundDir(int c_index, int o_index)
    {
        int c_x = c_index % MatchDefine.MaxX;
        int c_y = c_index / MatchDefine.MaxX;
        int o_x = o_index % MatchDefine.MaxX;
        int o_y = o_index / MatchDefine.MaxX;

        int diff_x = c_x - o_x;
        int diff_y = c_y - o_y;
        if (diff_x == 1) return ConveyerBeltDir.Left;
        else if (diff_x == -1) return ConveyerBeltDir.Right;
        else if (diff_y == 1) return ConveyerBeltDir.Top;
        return ConveyerBeltDir.Bottom;
    }

    /// <summary>
    /// Starts a press on this cell. A left press adds the cell to the drag list before applying the
    /// selection, a right press applies the matching delete, and any other button only sets isDown.
    /// </summary>
    public void EventPointerDown(BaseEventData data)
    {
        isDown = true;
        PointerEventData pointerData = data as PointerEventData;
        GameObject pressedObject = pointerData.pointerPress;
        if (pointerData.button == PointerEventData.InputButton.Left)
        {
            isLeftDown = true;
            ListEboard_Add();
            OnLeftSingleDown(pressedObject);
        }
        else if (pointerData.button == PointerEventData.InputButton.Right)
        {
            isLeftDown = false;
            OnRightSingleDown(pressedObject);

        }
    }

    /// <summary>
    /// Applies the editor selection according to its CompType: items go through SetItem, panels
    /// through SetPanel_Click, and anything else is cast to EtcComp. Nothing happens when there is
    /// no selection.
    /// </summary>
    public void OnLeftSingleDown(GameObject pressedObject)
    {
        if (EditorManager.Instance.SelectComp != null)
        {
            if (EditorManager.Instance.SelectComp.m_CompType == CompType.Item)
            {
                SetItem((ItemComp)EditorManager.Instance.SelectComp);
            }
            else if (EditorManager.Instance.SelectComp.m_CompType == CompType.Panel)
            {
                SetPanel_Click((PanelComp)EditorManager.Instance.SelectComp);
            }
            else
            {
                SetEtc((EtcComp)EditorManager.Instance.SelectComp);
            }
        }
    }

    /// <summary>
    /// Right-button mirror of OnLeftSingleDown: deletes the selected kind of component from this
    /// cell.
    /// </summary>
    public void OnRightSingleDown(GameObject pressedObject)
    {
        if (EditorManager.Instance.SelectComp != null)
        {
            if (EditorManager.Instance.SelectComp.m_CompType == CompType.Item)
            {
                DeleteItem((ItemComp)EditorManager.Instance.SelectComp);
            }
            else if (EditorManager.Instance.SelectComp.m_CompType == CompType.Panel)
            {
                DeletePanel((PanelComp)EditorManager.Instance.SelectComp);
            }
            else
            {
                DeleteEtc((EtcComp)EditorManager.Instance.SelectComp);
            }
        }
    }

    /// <summary>
    /// Ends any drag and runs on whichever cell receives the release. The conveyor setup must run
    /// before the list is cleared, because it reads the cells that were visited.
    /// </summary>
    public void EventPointerUp(BaseEventData data)
    {
        isDown = false;
        ConveyerBeltSetting();
        ListEboard_Clear();
    }

    /// <summary>
    /// Drag painting: entering a cell while a press is active repeats that press's action here.
    /// Only left drags are recorded in List_EBoard, so right drags never build a conveyor chain.
    /// </summary>
    public void EventPointerEnter(BaseEventData data)
    {
        MouseOver = true;
        if (EditorManager.Instance.SelectComp != null && isDown)
        {
            if (isLeftDown)
            {
                ListEboard_Add();
                //드래고하면서 좌클릭이냐 우클릭이냐
                OnLeftSingleDown(null);
            }
            else
            {
                OnRightSingleDown(null);
            }
        }
    }

    public void EventPointerExit(BaseEventData data)
    {
        MouseOver = false;
    }
    
    // 초점 입히기
    public void SetEtc(EtcComp ecomp)
    {
        // Handles only Focus: shows its sprite and adds INDEX to CCS.focus, skipping duplicates.
        // This writes CCS directly without calling SaveCopyData, so the info text is not
        // refreshed.
        EtcType entcType = ecomp.m_EtcType;
        switch (entcType)
        {
            case EtcType.Focus:
                Etc_Img.sprite = ecomp.m_Image.sprite;
                Etc_Img.enabled = true;
                if (!CCS.focus.Contains(INDEX))
                    CCS.focus.Add(INDEX);
                break;
        }
    }
    
    /// <summary>
    /// Hides the focus mark and removes INDEX from CCS.focus. The Contains check skips an index
    /// that is not in the list.
    /// </summary>
    public void DeleteEtc(EtcComp ecomp)
    {
        EtcType entcType = ecomp.m_EtcType;
        switch (entcType)
        {
            case EtcType.Focus:
                Etc_Img.enabled = false;
                if (CCS.focus.Contains(INDEX))
                    CCS.focus.Remove(INDEX);
                break;
        }
    }
}
