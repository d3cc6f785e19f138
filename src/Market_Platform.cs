public enum Market_Platform
{
	/// <summary>
	/// The numbers are store codes, not positions. They are grouped by tens (PC 0, Android 10s, iOS
	/// 20), KakaoStore 16 is declared before 13 and 15 is unused, so never iterate these by range.
	/// There is no None.
	/// </summary>
	PC = 0,
	Android_PlayStore = 10,
	Android_TStore = 11,		// 패치-계획서 : T-Store
	Android_NStore = 12,		// 패치-계획서 : N-Store
	Android_KakaoStore = 16,	// 패치-계획서 : Kakao_Android
	Android_Ican = 13,		// 패치-계획서 : Ican_Android
	Android_None = 14,		// 패치-계획서 : None_Android
	iOS_AppStore = 20,		// 패치-계획서 : AppStore (iOS)
}
