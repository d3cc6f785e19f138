public enum MainMenu_Menu : int
{
	None = -1,
	
	/// <summary>
	/// Implicit values: Main is 0 and WorldRank is 12, with Max at 13 as the menu count.
	/// </summary>
	Main,		// 이동경로없는 메인 화면
	Party,		// 파티정리 / 편성
	Mail,		// 받은 메일함
	Collection,	// 영웅 컬렉션 / 카드 컬렉션
	Friend,		// 친구 목록
	Shop,		// 상점
	Quest,		// 퀘스트
	Game_Single,	// 모험하기&로벤자노 요새를 거치는 곳
	ShopHero,	// 모집하기
	Guild,		// 우리들
	Setting,	// 설정
	UpgradeHero,	// 승진로
	WorldRank,	// 월드랭킹
	Max,
}
