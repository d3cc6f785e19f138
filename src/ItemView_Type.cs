public enum ItemView_Type : int
{
	None = -1,
	
	// 캐릭터 아이템
	Equiped_Item, 	// Inventory 혹은 Contents_Force.cs에서 현재 장착된 아이템을 보여줌
	All_Equip_Inventory,// Equip_Inventory에서 전체 적용된 아이템을 보여줌
	Weapon_Inventory,	// Equip_Inventory에서 무기 목록을 보여줌
	Armor_Inventory,	// Equip_Inventory에서 갑옷 목록을 보여줌
	Neck_Inventory,	// Equip_Inventory에서 목걸이 목록을 보여줌
	Ring_Inventory,	// Equip_Inventory에서 반지 목록을 보여줌

	// 강화 페이지 아이템
	Upgrade_View,
}
