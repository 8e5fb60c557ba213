/*
 * Gathers the game's shared enums and one app setting, with no logic. Most enums number from zero
 * in declared order, so inserting or reordering a member shifts the values of every member after
 * it. A few set a start value: Direction-style -1 is used by eActivateItem.None, and PanelSort and
 * S_TreeItemType set the value 1 on their second member. Const_AppInfo fixes the market to
 * MarKet.Google at compile time.
 */
using UnityEngine;

public enum Button_Type
{
    BLUE = 0,   GREEN = 1,  RED = 2,
}

public enum CompType
{
    Item = 0,
    Panel ,
    Etc ,
}

/// <summary>
/// APP_MarKet is a const, so code that reads it is compiled with MarKet.Google in place, and
/// changing the market needs a rebuild of that code.
/// </summary>
public static class Const_AppInfo
{

	//==========================================================================
	// 앱 정보 정의
	public const MarKet APP_MarKet = MarKet.Google;
}

public enum ConveyerBeltDir
{
    Left = 0,
    Top,
    Right,
    Bottom
}

public enum ConveyerBeltType
{
    Start = 0,
    Mid,
    End
}

public enum EtcType
{
    Focus ,
}

/// <summary>
/// None is 0, which is also the default of an unassigned FailType field.
/// </summary>
public enum FailType
{
    None = 0,
    Limit_Move,
    TimeBombOver,
    ShufflingOver
}

public enum FIND_DIR
{
    ALL = 0,
    HORIZONTAL,
    VERTICAL
}


public enum GAMESTATE
{
    Main=0,
    WorldMap ,
    ThreeMatch  ,
    CarPort,
}

public enum LineType
{
    LineX = 0,
    LineY ,
    CrossLT ,
    CrossRT ,
}

public enum LoadingType
{
    Circle = 0,
    Icon
}

public enum MarKet
{
    Google = 0,
    OneStore ,
    CultureLand ,
    Global,
    Cacao,
    Pcmo
}

public enum MatchState
{
    PrepareGame = 0,
    Playing,
    Shuffling,
    BonusTime,
    GameClear,
    GameFail
}

public enum MissionType
{
    OrderN = 0,
    OrderS,
    Wafer,
    Food,
    Bear,
    IceCream,
    Jam
}

/// <summary>
/// Last comes after Chameleon (20), so its value is 21, the number of entries before it.
/// </summary>
public enum MysteryItemType
{
    Normal = 0,
    Line,
    Bomb,
    XLine,
    Rainbow,
    Normal_Ice,
    Line_Ice,
    Bomb_Ice,
    XLine_Ice,
    Rainbow_Ice,
    Bread1,
    Bread2,
    Bread3,
    Bread4,
    Bread5,
    IceCream,
    JellyBear,
    Spiral,
    TimeBomb,
    Normal_Lolly,
    Chameleon,
    Last
}

public enum MysterySettingType
{
    Mystery_Basic = 0,
    Mystery_Easy,
    Mystery_Normal,  
    Mystery_Hard,   
    Mystery_Candy,     
    Mystery_Special , 
    Mystery_Icecream ,
    Mystery_IceCreamCreator  ,
    Mystery_Bear  ,
    Mystery_Last_Test   
}

/// <summary>
/// B_Bottom is set to 1 explicitly, which matches what it would get anyway; I_Back, I_Front and
/// B_Upper continue as 2, 3 and 4.
/// </summary>
public enum PanelSort
{
    B_Default = 0,
    B_Bottom = 1,
    I_Back,
    I_Front,
    B_Upper
}

public enum PopUpType
{
    parents = 0,
    child = 1,
}

/// <summary>
/// NONE is 0, so a fresh SQR_DIR field starts as NONE; the four straight directions come before the
/// four diagonals.
/// </summary>
public enum SQR_DIR
{
    NONE = 0,
    TOP,
    BOTTOM,
    LEFT,
    RIGHT,
    TOPRIGHT,
    TOPLEFT,
    BOTTOMLEFT,
    BOTTOMRIGHT,
}

/// <summary>
/// Line_X is set to 1, which matches its position; Last follows Key (14), so it is 15.
/// </summary>
public enum S_TreeItemType
{
    Normal = 0,
    Line_X = 1,
    Line_Y,
    Line_C,
    Bomb,
    Rainbow,
    Donut,
    Spiral,
    JellyBear,
    TimeBomb,
    Mystery,
    Chameleon,
    JellyMon ,
    Ghost ,
    Key  ,
    Last
}




/// <summary>
/// Values run Basic 0, Easy 1, Normal 2, Hard 3, Last_Test 4, even though two members share a line.
/// </summary>
public enum S_TreeSettingType
{
    Basic = 0,    Easy,
    Normal,        Hard,
    Last_Test,
}

public enum StepType
{
    Wait = 0,
    Shuffling,
    Matching,
    TimeBomb,
    IceCream,
    ConveyerBelt,
    Chameleon,
    MagicColor,
    BearJump,
    BearSpawn,
    Mission,
    Clear,
    Fail,
}

public enum TargetParticle
{
    Rainbow = 0,
    Lightning
}

public enum TokenType
{
    Comma = 0,
    Quote,
    Value
}

public enum TouchState
{
    Switching = 0,
    CashItemUse,
    JellyMonDrop,
    NotTouch
}

public enum TruckAbilityType
{
    MovePlus = 0,
    ScorePlus,
    BonusPlus
}

public enum TutorialItemType
{
    Item = 0,
    Animation,
    Panel,
    Parent
}

public enum TutorialOrderType
{
    Alpha = 0,
    Animation,
    Delete,
    Emphasis,
    Move,
    Produce,
    Rotation,
    Scale,
    Swap,
    AlphaAll
}

/// <summary>
/// None is -1, so Hammer, Bomb and Thunder keep the values 0, 1 and 2.
/// </summary>
public enum eActivateItem
{
    None = -1,
    Hammer = 0,
	Bomb,
	Thunder
}
