/*
 * Draws one goal entry on the match screen. SetInfo stores the MissionInfo, picks the icon through
 * GetMissionSpriteName, and fills the count label through SetLabel. It also places the entry by
 * how many goals are shown and by its index among them. SetLabel swaps the count label for a check
 * mark once a plain count reaches zero. Jam goals show a percentage instead of a count.
 */
using UnityEngine;

public class GoalItem : MonoBehaviour
{
    public Vector3  m_LocalPos ;
    public UISprite m_Sprite ;
    public UILabel  m_Label ;
    public UISprite m_Check ;

    public MissionInfo  m_Info ;

    /// <summary>
    /// index is this entry's position among the shown goals and totalcnt is how many goals are
    /// shown. Both only affect placement.
    /// </summary>
    public void SetInfo( MissionInfo info , int index, int totalcnt)
    {
        m_Info = info ;

        SetSprite( m_Info.kind ) ;

        m_Label.gameObject.SetActive( true ) ;
        m_Check.gameObject.SetActive( false ) ;

        // Jam progress is the cleared share of the jam count held by MissionManager. For example,
        // Jam_RemainCnt 20 and info.count 5 give (20-5)*100/20 = 75, shown as "75%". Integer
        // division drops any fraction, so 20 and 7 give 65.
        if (info.kind == MissionKind.Jam)
        {
            SetLabel((MissionManager.Instance.Jam_RemainCnt - info.count)  * 100 / MissionManager.Instance.Jam_RemainCnt, true);
        }
        else
        {
            SetLabel( info.count  , false) ;
        }

        // Start from the entry's own stored position. Any totalcnt other than 1, 2 or 3 keeps this
        // spot.
        transform.localPosition = m_LocalPos;

        // A single goal sits centred at (0,4,0). Two goals keep their x and share y = 4.
        if(totalcnt == 1)
        {
            transform.localPosition = new Vector3(0f, 4f, 0f);
        }
        else if(totalcnt == 2)
        {
            transform.localPosition = new Vector3(m_LocalPos.x, 4f, 0f);
        }
        else if (totalcnt == 3)
        {
            if(index == 0)
            {
                transform.localPosition = new Vector3(0f, m_LocalPos.y, 0f);
            }
            else if (index == 1)
            {
                transform.localPosition = UI_ThreeMatch.Instance.m_ListGoalItem[2].m_LocalPos;
            }
            else if (index == 2)
            {
                transform.localPosition = UI_ThreeMatch.Instance.m_ListGoalItem[3].m_LocalPos;
            }
        }
    }

    public void SetSprite( MissionKind kind )
    {
        m_Sprite.spriteName = GetMissionSpriteName( kind ) ;
    }

    /// <summary>
    /// Zero or less with per false hides the label and shows the check mark. Percentage values
    /// always stay as text, even at 0, which becomes "0%".
    /// </summary>
    public void SetLabel( int num, bool per )
    {
        if ( num <= 0 && false == per )
        {
            m_Label.gameObject.SetActive( false ) ;
            m_Check.gameObject.SetActive( true ) ;
        }
        else
        {
            m_Label.gameObject.SetActive( true ) ;
            m_Check.gameObject.SetActive( false ) ;

            if (per)
            {
                m_Label.text = num.ToString() + "%";
            }
            else
            {
                m_Label.text = num.ToString();
            }
        }
    }

    /// <summary>
    /// Maps each mission kind to a sprite name in the atlas. The switch has no fall-through, so
    /// each kind gets exactly one name.
    /// </summary>
    public static string GetMissionSpriteName( MissionKind kind )
    {
        string spritename = string.Empty ;

        switch( kind )
        {
            case MissionKind.Red:           spritename = "item_01" ;        break ;
            case MissionKind.Yellow:        spritename = "item_02" ;        break ;
            case MissionKind.Green:         spritename = "item_03" ;        break ;
            case MissionKind.Blue:          spritename = "item_04" ;        break ;
            case MissionKind.Purple:        spritename = "item_05" ;        break ;
            case MissionKind.Orange:        spritename = "item_06" ;        break ;
            case MissionKind.Donut:         spritename = "item_donut" ;     break ;
            case MissionKind.Spiral:        spritename = "item_spiral" ;    break ;
            case MissionKind.Bread :        spritename = "panel_bread_01" ; break ;
            case MissionKind.LollyCage :    spritename = "panel_lolly_cage_01" ; break ;
            case MissionKind.IceCage:       spritename = "panel_ice_cage_01"; break ;
            case MissionKind.Cracker:       spritename = "panel_cracker_rnd" ; break;
            case MissionKind.Bottle:        spritename = "panel_bottle_01"; break;
            case MissionKind.Line :         spritename = "Mission_L" ;      break ;
            case MissionKind.Line_Line:     spritename = "Mission_LL" ;     break ;
            case MissionKind.Cross_Line:    spritename = "Mission_LC" ;     break ;
            case MissionKind.Bomb_Line:     spritename = "Mission_LB" ;     break ;
            case MissionKind.Rainbow_Line:  spritename = "Mission_LR" ;     break ;
            case MissionKind.Cross:         spritename = "Mission_C" ;      break ;
            case MissionKind.Cross_Cross:   spritename = "Mission_CC" ;     break ;
            case MissionKind.Bomb_Cross:    spritename = "Mission_BC" ;     break ;
            case MissionKind.Rainbow_Cross: spritename = "Mission_CR" ;     break ;
            case MissionKind.Bomb:          spritename = "Mission_B" ;      break ;
            case MissionKind.Bomb_Bomb:     spritename = "Mission_BB" ;     break ;
            case MissionKind.Rainbow_Bomb:  spritename = "Mission_BR" ;     break ;
            case MissionKind.Rainbow:       spritename = "item_rainbow" ;   break ;
            case MissionKind.Rainbow_Rainbow: spritename = "Mission_RR" ;   break ;
            case MissionKind.TimeBomb:      spritename = "Mission_TimeBomb" ;   break ;
            case MissionKind.Wafer:         spritename = "panel_wafer_01" ;   break ;
            case MissionKind.StrawberryCake: spritename = "Food_01" ;   break ;
            case MissionKind.ChocolatePiece: spritename = "Food_02" ;   break ;
            case MissionKind.MintCake:      spritename = "Food_03" ;   break ;
            case MissionKind.Parfait:       spritename = "Food_04" ;   break ;
            case MissionKind.WhiteCake:     spritename = "Food_05" ;   break ;
            case MissionKind.Hamburger:     spritename = "Food_06" ;   break ;
            case MissionKind.Bear:          spritename = "Mission_Bear";   break;
            case MissionKind.IceCream:      spritename = "panel_icecream_01"; break;
            case MissionKind.Jam:           spritename = "panel_jam"; break;
            case MissionKind.S_Tree:        spritename = "panel_s_tree_03"; break;

            // Kinds not listed give an empty sprite name.
            default :
                spritename = string.Empty;
                break;
        }

        return spritename ;
    }
}
