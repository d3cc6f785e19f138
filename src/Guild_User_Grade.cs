/// <summary>
/// Implicit values are Normal 0, Master 1, Sub_Master 2, so reordering the members changes them.
/// </summary>
public enum Guild_User_Grade
{
	None = -1,
	Normal,
	Master,
	Sub_Master,
}
