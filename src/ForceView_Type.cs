/// <summary>
/// Holds three view kinds numbered 0 to 2, with no None or Max member.
/// </summary>
public enum ForceView_Type : int
{
	ForceView = 0,
	CombineView,
	SpecialForceView,
}
