/// <summary>
/// Languages are numbered 0 to 3 from the first member. Max = 4 counts them.
/// </summary>
public enum Language_Type : int
{
	한국어 = 0,
	영어,
	중국어,
	일본어,
	Max,
}
