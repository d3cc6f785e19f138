/// <summary>
/// Explicit values 0 to 2 keep each number fixed even if members are reordered.
/// </summary>
public enum Guild_Join_Type
{
	None = -1,
	Immediately = 0,
	Approval = 1,
	Closed = 2,
}
