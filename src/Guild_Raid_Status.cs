/// <summary>
/// States are numbered explicitly from Play 0 to Fail 3, with None = -1 below them.
/// </summary>
public enum Guild_Raid_Status
{
	None = -1,
	Play = 0,
	Closing = 1,
	Closed = 2,
	Fail = 3,
}
