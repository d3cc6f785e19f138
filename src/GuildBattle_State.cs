/// <summary>
/// Implicit values follow None = -1: Wait 0, Battle 1, End 2.
/// </summary>
public enum GuildBattle_State : int
{
	None = -1,
	Wait,
	Battle,
	End,
}
