public enum Game_State : int
{
	Logo = -1,	// 로고: the start state, below all others (Manager_Chatting tests State > Logo)
	/// <summary>
	/// Unlike most enums here, None is 0, so an unset Game_State field (default 0) already reads as
	/// None.
	/// </summary>
	None = 0,
	
	Title,
	MainMenu,
	Battle,
	
	Test_Effect,
	
	Test,
	Tutorial,
	Script,
}
