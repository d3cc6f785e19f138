/// <summary>
/// Explicit, contiguous values run from Reserve 0 to Cancel 5, with None = -1 below them.
/// </summary>
public enum Guild_User_Status
{
	None = -1,
	Reserve = 0,
	Enable = 1,
	Reject = 2,
	Leave = 3,
	Dismiss = 4,
	Cancel = 5,
}
