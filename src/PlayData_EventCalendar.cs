using System;
using UnityEngine;

// 구조체나 Class를 정의합니다.


/// <summary>
/// 이벤트 달력 새로 초기화 되는 정보// 이건 그냥 참고로 써라.
/// </summary>
[Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Calendar_Container
{
    /// <summary>
    /// The index that calendar items refer to through Calendar_Container_Index.
    /// </summary>
    public int Idx = -1;
}
    /// <summary>
    /// 달력 보상
    /// </summary>
    [Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Calendar_Item
{
    /// <summary>
    /// Holds the Idx of the parent container, not a list position. -1 means there is no parent.
    /// </summary>
    public int Calendar_Container_Index = -1; // PlayData_Calendar_Container 에서 부모 포인터 접근
    public Item_Type Type = Item_Type.None;
    public Reward_Payment_Type Payment_Type = Reward_Payment_Type.None;
    public int Item_Index = -1;
    public int Item_Count;
    /// <summary>
    /// -1 means this item gives no VIP bonus.
    /// </summary>
    public int Vip_Bonus = -1;
}

    [Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Vip_Exp
    {
      public int Vip_Index = -1;
      public int Exp = -1;
      public int Enable = -1;
}

[Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_VipReward_Item
{
    public int Vip_Index = -1;
    public Item_Type Type = Item_Type.None;
    public Reward_Payment_Type Payment_Type = Reward_Payment_Type.None;
    public int Item_Index = -1;
    public int Item_Count;
}

/// <summary>
/// One bonus per entry for a given VIP level. The Get_VIP_*_Bonus properties in PlayData_Game use
/// the first entry matching level and type.
/// </summary>
[Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Vip_Info
{
    public int Vip_Index = -1;
    public Item_Type Type = Item_Type.None;
    public int Item_Count;
}

/// <summary>
/// 초대 가능 보상
/// </summary>
[Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Invitation_Reward
{
    public int Index = -1;
    /// <summary>
    /// The number of invitations needed to earn this reward.
    /// </summary>
    public int Invitation_Count;
    public Item_Type Type = Item_Type.None;
    public int Item_Index = -1;
    public int Item_Count;
}
