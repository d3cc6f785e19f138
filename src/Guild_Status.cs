/// <summary>
/// Has two explicit states, Enable 0 and Closed 1, plus None = -1.
/// </summary>
public enum Guild_Status
{
	None = -1,
	Enable = 0,
	Closed = 1,
}
