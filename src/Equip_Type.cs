// 반드시 Equip_Parts 의 아래에 선언되어야 한다!
// Contents_EquipView.cs 안에는 순서가 고정된 리스트 선언되어 있음

public enum Equip_Type : int
{
	/// <summary>
	/// Implicit values from 0 to 6 with Max at 7. The file note warns that another file holds a
	/// fixed-order list, so reordering breaks that list.
	/// </summary>
	None = -1,
	
	물리무기,
	마법무기,
	물리방어구,
	마법방어구,
	목걸이,
	반지,
	기타,
	Max,
}
