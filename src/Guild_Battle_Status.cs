/// <summary>
/// No base type is declared, so it defaults to int. Play takes 0.
/// </summary>
public enum Guild_Battle_Status
{
	None = -1,
	Play,
}
