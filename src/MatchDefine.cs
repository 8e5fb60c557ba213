public class MatchDefine
{
    #region 기본 룰
    public const int MaxX = 9; // 최대 9
    public const int MaxY = 9; // 최대 9
    public const int MaxColor = 6; // 최대 6
    public const float BoardWidth = 0.72f; // 오브젝트 너비
    public const float BoardHeight = 0.72f; // 오브젝트 높이
    #endregion
}
