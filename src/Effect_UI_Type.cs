/// <summary>
/// Numbers UI effects 0 to 26 in a row, and the three-digit prefix in each name matches its value.
/// None = -1 falls outside that range. Max = 27 equals the number of real effects, so it can bound
/// loops or size arrays.
/// </summary>
public enum Effect_UI_Type : int
{
	None = -1,
	Effect_UI_000_영웅강화 = 0,
	Effect_UI_001_영웅합성 = 1,
	Effect_UI_002_승리 = 2,
	Effect_UI_003_오토 = 3,
	Effect_UI_004_보상상자열림 = 4,
	Effect_UI_005_카드뽑기 = 5,
	Effect_UI_006_뽑기문 = 6,
	Effect_UI_007_라인PVP = 7,
	Effect_UI_008_전투스킬 = 8,
	Effect_UI_009_뽑기결과 = 9,
	Effect_UI_010_패시브스킬 = 10,
	Effect_UI_011_스페셜스킬 = 11,
	Effect_UI_012_강화코스트 = 12,
	Effect_UI_013_HP피격 = 13,
	Effect_UI_014_승리 = 14,
	Effect_UI_015_뽑기전 = 15,
	Effect_UI_016_메인타이틀 = 16,
	Effect_UI_017_장비강화슬롯 = 17,
	Effect_UI_018_장비강화성공 = 18,
	Effect_UI_019_합성슬롯 = 19,
	Effect_UI_020_합성결과 = 20,
	Effect_UI_021_탐험 = 21,
	Effect_UI_022_유닛강화전 = 22,
	Effect_UI_023_파티선택 = 23,
	Effect_UI_024_전투시작 = 24,
	Effect_UI_025_탐험결과 = 25,
	Effect_UI_026_특수영입 = 26,
	Max = 27,
}
