using UnityEngine;

/// <summary>
/// Added by Manager_TestEffect to every unit of the effect test scene: it plays the unit's attacks
/// in turn, the normal attack and then each skill, each to the end of its clip, and again.
/// </summary>
public class Control_TestEffect : MonoBehaviour
{
	public Unit unit;

	// The attack played last: 0 is the normal attack, 1 on the skills; -1 before the first.
	public int Attack_Index = -1;

	void Start()
	{
		// The event receiver's Setup leaves its unit unset in the effect test; the clip's effect
		// events create their effects at it.
		unit.Avatar.GetComponent<Control_Unit_EventReciver>().unit = unit;
		if (Manager_TestEffect.Instance.Apply_AvatarController)
			unit.Avatar.runtimeAnimatorController = Manager_TestEffect.Instance.Avatar_Controller;
	}

	void Update()
	{
		// A clip played to its end has gone back to idle.
		if (Attack_Index >= 0 && !unit.Avatar.GetCurrentAnimatorStateInfo(0).IsName("idle"))
			return;

		Attack_Index = (Attack_Index + 1) % (unit.BattleData.List_SkillData.Count + 1);
		if (Attack_Index == 0)
			unit.PlayAnimation_Attack();
		else
			unit.PlayAnimation_Skill(unit.BattleData.List_SkillData[Attack_Index - 1].Attack_Data.Animation_Index);
	}
}
