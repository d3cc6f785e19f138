public enum Item_Type : int
{
	None = -1,
	
	// 재화	
	Gold,	
	/// <summary>
	/// Cash through Money take implicit values 1 to 7, Hero_Exp takes 8 and IconStar 9; Hero jumps
	/// to 10. Manager_Icon draws every type up to IconStar as item_type_icon_{type*10}.
	/// </summary>
	Cash,	
	Energy,	
	Ticket,	
	Honor,	
	VIP_Exp,	
	Item,		
	Money,	
	
	// 게임 아이템
	Hero_Exp,	
	IconStar,	// 별 아이콘 (9)
	/// <summary>
	/// The explicit jumps split the ids into groups: 10 for heroes, 20 for guild items, 31 for
	/// gacha, 80 for content unlocks, 101 for free cash and 201 for VIP benefits.
	/// </summary>
	Hero = 10,	
	EquipItem,
	
	// 길드 아이템
	Guild_Order,	// 길드 열정 증가
	/// <summary>
	/// Hero_Inventory_Expand follows as 21 and Item_Inventory_Expand as 22.
	/// </summary>
	GuildActionPotion = 20, // 우리들 아이템
	
	// 그냥 인벤
	Hero_Inventory_Expand,	// 영웅수 확장
	Item_Inventory_Expand,	// 아이템수 확장
	
	// 뽑기물품	
	Hero_Gacha = 31,	
	EquipItem_Gacha,	
	
	// 오픈 컨텐츠	
	Open_World = 80,	
	Open_Level,	
	
	
	
	// 무료 아이템은 볼일이 없잖아~~
	FreeCash = 101,

	
	
	// VIP 혜택
	VIP_GoldAdd = 201,
	/// <summary>
	/// VIP benefits continue from 201, ending with VIP_ForceHeroAdd at 209. The Message_Translate
	/// members with the same names have different numbers.
	/// </summary>
	VIP_ExpAdd,
	VIP_SearchCapAdd,
	VIP_ItemInvenAdd,
	VIP_HeroInvenAdd,
	VIP_EnergyCapAdd,
	VIP_TicketCapAdd,
	VIP_SearchTimeDis,
	VIP_ForceHeroAdd,

	// 210. Manager_Icon gives icon_item_{index} to the types between IconStar and this one.
	Buff_TimeAttack,
}
