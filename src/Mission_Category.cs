/// <summary>
/// Implicit values run from Event 0 to EventSale 5, and Max = 6 counts the categories.
/// </summary>
public enum Mission_Category : int
{
	None = -1,

	Event,
	Daily,
	Week,
	Total,
	Server,
	EventSale,	// 이벤트 > 타임세일
	Max,
}
