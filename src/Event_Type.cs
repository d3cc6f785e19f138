/// <summary>
/// Zone_Warp implicitly takes 0 and SummonMonster takes 1, after None = -1.
/// </summary>
public enum Event_Type : int
{
	None = -1,
	
	Zone_Warp,
	SummonMonster,
}
