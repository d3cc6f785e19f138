/// <summary>
/// Max (9) equals the count of modes 0 to 8 and is not itself a mode.
/// </summary>
public enum UIScrollItem_Unit_ViewType
{
    None = -1,
    Party_List = 0,
    Force_List = 1,
    Special_Force_List = 2,
    Combine_List = 3,
    Collection_List = 4,
    Material_View = 5,
    Reward_View = 6,
    Friend_View = 7,
    Tour_View = 8,
    Max = 9,
    Level_income_belong = 10,	// 레벨/수입/소속 보기 (UIControl_0100_Party resizer); past Max, not counted
}
