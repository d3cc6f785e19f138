// 숫자가 배열처럼 붙은건 배열로 인식시키자
public enum Header_Dictinary : int
{
	None = -1,
	
	/// <summary>
	/// Implicit values from 0 to 9. Names ending in "_" are prefixes; per the file note, a number
	/// is appended to them to form array-like keys.
	/// </summary>
	cost_unit_combine,	// 합성 수수료
	cost_unit_upgrade_grade_,	// 유닛 승급에 필요한 (mission.id + grade)
	cost_item_upgrade_grade_,	// 아이템 승급에 필요한 (mission.id + grade)
	bonus_unit_upgrade_grade_, //	합성 직후 해당 대상의 Grade 증가
	cost_sell_equip_item,			// 장비판매액
	total_exp_grade_, 			// 현재 그레이드에 필요한 총 경험치
	cost_sell_unit,				// 유닛판매액
	tour_name_slot,			// 유닛 파견별 이름
	tour_time_slot,			// 유닛 파겨별 소모 시간
	tour_cost_slot,			// 유낫 모험별 소모 비용
}
