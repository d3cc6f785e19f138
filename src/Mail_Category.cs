/// <summary>
/// Categories run from EnergyTicket 0 to ETC 3 after None = -1. There is no Max member.
/// </summary>
public enum Mail_Category : int
{
	None = -1,

	EnergyTicket = 0,
	GoldCash,
	HeroEquipItem,
	ETC,
}
