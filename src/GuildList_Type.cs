/// <summary>
/// Implicit values follow None = -1: Join 0, Have 1, Ranking 2.
/// </summary>
public enum GuildList_Type : int
{
	None = -1,
	Join,
	Have,
	Ranking,
}
