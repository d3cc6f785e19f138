/// <summary>
/// Three-letter language codes with explicit values 0 to 3, numbered the same as Language_Type.
/// </summary>
public enum Langauge_Type_Word : int
{
	KOR = 0,
	ENG = 1,
	CHN = 2,
	JPN = 3,
}
