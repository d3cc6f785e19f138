// 순서 변경 필요시, 바꿔야 하는 데이터는
// Menu_InventoryEquip.cs
// UpgradeMenu.cs

public enum Equip_Parts : int
{
	/// <summary>
	/// Real parts run from 0 to 3 and Max is 4, so Max works as a slot count or loop bound while
	/// None stays outside that range.
	/// </summary>
	None = -1,
	
	무기,
	갑옷,
	악세사리1,
	악세사리2,
	Max,
}
