/// <summary>
/// Steps 00 to 05 carry values 0 to 5, so Max is implicitly 6.
/// </summary>
public enum MainTutorial_Step : int
{
	None = -1,

	Step_Tutorial_00_Nicname_Setting = 0,
	Step_Tutorial_01_BossRaid = 1,
	Step_Tutorial_02 = 2,
	Step_Tutorial_03 = 3,
	Step_Tutorial_04 = 4,
	Step_Tutorial_05 = 5,
	Max,
}
