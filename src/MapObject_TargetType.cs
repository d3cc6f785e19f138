public enum MapObject_TargetType
{
	None = -1,
	/// <summary>
	/// Single-bit values meant to be combined with |. All is its own bit (0x08), not the union
	/// 0x07. None is -1, which has every bit set, so a test like (x &amp; flag) != 0 succeeds for
	/// None.
	/// </summary>
	MyHero = 0x01,//  0001 - 아군
	Enemy = 0x02, //  0010 - 적군
	MapObject = 0x04, //  0100 - 사물
	All = 0x08,	 // 1000  - 전체
}
