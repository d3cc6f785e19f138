/*
 * Builds a floating HUD over a battle unit. Init reparents it under the stage HUD root, points a
 * follow component at the unit, and decides by battle type and camp whether an HP bar is kept.
 * Each LateUpdate then sets the bar to HP over max HP, re-sorts widget depths by screen height,
 * and destroys the HUD once the unit is gone or dead. Set_SkillShout replays the skill-name shout
 * tweens for the unit's current attack.
 */
using UnityEngine;

public class Control_UnitUI : MonoBehaviour
{
    public Unit MyUnit;
    public UIProgressBar HP_Progress;
    public UILabel Text_Skill;
    public TweenColor Tw_Color;
    public TweenScale Tw_Scale;
    public iTweenEvent Tw_PunchScale;
    public UIFollowTarget Follow;
    public GameObject Root_SkillShout;
    public bool IsProgressBar;
    public UISprite Background;
    public UISprite Forground;
    public GameObject Root_Information;
    public UILabel Text_Info;
    public UISprite Spr_Shout;
    public bool IsShowInformation;

    public Transform transform;

    public void OnClick_ShowInfomation()
    {
        IsShowInformation = !IsShowInformation;
    }

    public void Init(Unit unit)
    {
        transform = GetComponent<Transform>();
        transform.parent = Manager_Stage.Instance.HUDRoot.transform;
        // Reparenting preserves world scale, so the local scale is reset to one under the HUD
        // root.
        transform.localScale = Vector3.one;
        MyUnit = unit;
        Follow.target = MyUnit.transform;

        // Sits just above the scaled nav height, e.g. height 2 at scale 1.5 gives 3.1.
        Follow.Offset = new Vector3(0f, MyUnit.Control_Move.NavHeight * MyUnit.BattleData.UnitScale + 0.1f);

        Follow.gameCamera = Manager_Stage.Instance.GameCamera;
        Follow.uiCamera = Manager_Stage.Instance.UICamera;

        if (unit.Camp == Unit_Camp.OurTeam)
        {
            if (Manager_Game.Instance.BattleType == Battle_Type.Colosseum || 
                Manager_Game.Instance.BattleType == Battle_Type.Guild_Battle ||
                Manager_Game.Instance.BattleType == Battle_Type.Tower)
            {
                // Allies get a green bar only in Colosseum, Guild_Battle and Tower. In other
                // battle types their bar is destroyed at the end of Init.
                IsProgressBar = true;
                HP_Progress.foregroundWidget.color = Color.green;
                HP_Progress.backgroundWidget.color = Color.white;
            }
        }
        else
        {
            if (unit.UnitType == Stage_Unit_Type.Enemy_Raid_Boss)
            {
                // Raid bosses keep IsProgressBar true, but their bar is drawn fully transparent.
                HP_Progress.foregroundWidget.alpha = 0f;
                HP_Progress.backgroundWidget.alpha = 0;
            }
            else if (unit.UnitType == Stage_Unit_Type.Enemy_Stage_Boss)
            {
                HP_Progress.backgroundWidget.GetComponent<UISprite>().Set_ChangeSprite("hp_bar_02");
            }
            else if (unit.UnitType == Stage_Unit_Type.Enemy_Stage_SkillMonster)
            {
                HP_Progress.backgroundWidget.GetComponent<UISprite>().Set_ChangeSprite("hp_bar_01");
            }

            IsProgressBar = true;
        }

        if (Manager_Game.Instance.BattleType == Battle_Type.Colosseum ||
            Manager_Game.Instance.BattleType == Battle_Type.Guild_Battle ||
            Manager_Game.Instance.BattleType == Battle_Type.Tower ||
            Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid ||
            Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
        {
            if (!unit.IsBoss)
            {
                // In these five battle types, shouts for non-boss units shrink to 60%.
                Root_SkillShout.transform.localScale *= 0.6f;
            }
        }

        if(!IsProgressBar)
        {
            Destroy(HP_Progress.gameObject);
        }
    }

    void LateUpdate()
    {
        if (IsProgressBar)
        {
            HP_Progress.value = (float)MyUnit.BattleData.HP / (float)MyUnit.BattleData.MaxHP;
        }

        // Units higher on screen get a lower depth and draw behind. E.g. a 720-pixel screen with y
        // 0 gives 3600, and y 100 gives 2600.
        int z = (int)(Screen.height * 10 - (transform.localPosition.y + Screen.height * 0.5f) * 10f);

        Forground.depth = z + 4;
        Background.depth = z + 3;
        // The shout and info widgets are offset by 31000 so they draw above the bar widgets.
        Spr_Shout.depth = 31000 + z;
        Text_Info.depth = 31001 + z;

        if (MyUnit == null || MyUnit.IsDead)
        {
            Destroy(gameObject);
        }
    }

    public void Release()
    {

    }

    public void Set_SkillShout()
    {
        if (Text_Skill != null)
        {
            if (!Root_SkillShout.gameObject.activeSelf)
            {
                Root_SkillShout.gameObject.SetActive(true);
            }

            // Resetting first lets each new shout restart the color tween from its start value
            // when Play runs below.
            Tw_Color.ResetToBeginning();

            Tw_PunchScale.Play();
            // Clears any scale left over from a previous punch before the new one runs.
            Text_Skill.transform.localScale = new Vector3(1f,1f,1f);

            Text_Skill.text = Document.Get_HashText_Name(MyUnit.Current_AttackData.Attack_Data);

            Tw_Color.Play();
        }
    }
}
