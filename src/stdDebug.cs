/// <summary>
/// 디버그 로그 스위치. UIControl_0000_Main logs its start-up steps only while I is true.
/// </summary>
public static class stdDebug
{
	public static bool I = false;
}
