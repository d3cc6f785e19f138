public enum Item_Option : int
{
	None = -1,
	
	/// <summary>
	/// Implicit values: ATK is 0, HP is 9 and Defence_Ranage_Damage is 21. Inserting an option
	/// shifts every later one.
	/// </summary>
	ATK,
	DEF,

	Physic_Damage,
	Magic_Damage,
	Piercing,	//관통력
	Phyisic_Resist,
	Magic_Resist,
	
	AttackSpeed,
	Critical_Chance, // 치명적인 기회
	HP,
	
	Critical_Damage, // 치명타 대미지 증대
	Critical_Damage_Resist, // 치명타 대미지 감소
	Heal_Factor,
	Buff_Time_Factor,
	Debuff_Time_Factor,
	Critical_Chance_Resist,	// 치명타 저항력
	Cooltime_Factor,		// 쿨타임 감소
	SkillDamage_Factor,
	MoveSpeed,
	
	Boss_Add_Damage,	// 보스유닛 대미지 증가
	Defence_Melee_Damage,	// 근거리 대미지 감소
	Defence_Ranage_Damage,	// 원거리 대미지 감소
}
