/*
 * Shows one hero's post-battle result row: a unit icon, the level, an experience bar, and totals
 * for damage dealt, damage taken and healing. Set_Data fills the row from a hero and its battle
 * record. Unless told that an animation follows, it writes the final totals at once.
 * Damage_Process is a coroutine that counts the totals up from zero over about one second, and
 * Set_Progress moves the bar and level as experience is added. Set_Data must run first, because
 * the other methods read BattleData and StartLevel.
 */
using System.Collections;
using UnityEngine;

public class UIItem_NewResultUnit : MonoBehaviour {
    public UILabel Header_Damage;
    public UILabel Header_GetDamage;
    public UILabel Header_Heal;

    public UILabel Text_Damage;
    public UILabel Text_GetDamage;
    public UILabel Text_Heal;
    public UIProgressBar Progress_Exp;
    public UILabel Text_Progress;
    public UILabel Text_Level;
    public UISprite Spr_Mark;

    public UIScrollItem_Unit ControlUI_Unit;
    public PlayData_Hero PlayData;
    public Battle_Data_Unit BattleData;
    public int StartLevel = -1;

    public void Set_Data(PlayData_Hero hero, Battle_Data_Unit battleData, bool isProgress)
    {
        // The icon is created only on the first call and reused after that, so repeated Set_Data
        // calls do not stack icons.
        if (ControlUI_Unit == null)
        {
            GameObject obj = NGUITools.AddChild(gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
            ControlUI_Unit = obj.GetComponent<UIScrollItem_Unit>();
            ControlUI_Unit.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        PlayData = hero;
        BattleData = battleData;
        // StartLevel is the level computed from the experience held before the battle;
        // Set_Progress compares each new level against it to decide whether to light the mark.
        StartLevel = Document.Instance.Calc_UnitLevel(hero.Data.Grade, 1, (int)BattleData.Start_Total_Exp);
        ControlUI_Unit.Set_Data(null, PlayData, false, false);
        Spr_Mark.alpha = 0f;

        if (hero.IsMine)
        {
            Text_Level.text = string.Format("Lv. {0}", StartLevel);
        }
        else
        {
            Text_Level.text = string.Format("Lv. {0}", hero.Hero_Level);
        }

        // A current level of 30 or more is shown as capped, with a full bar.
        if (hero.Hero_Level >= 30)
        {
            Text_Progress.text = "MAX";
            Progress_Exp.value = 1f;
        }
        else
        {
            if(hero.IsMine)
            {
                
                float valMax = Document.Instance.Get_ExpCurrent(hero.Data.Grade, StartLevel);
                // Subtracts Get_ExpMax for the previous level from the pre-battle total and
                // divides by Get_ExpCurrent for StartLevel. For example, 1500 − 1000 = 500 over
                // 2000 gives a bar of 0.25 and the text "25%"; the percentage is printed
                // unrounded.
                float value = (int)battleData.Start_Total_Exp - Document.Instance.Get_ExpMax(hero.Data.Grade, StartLevel - 1);
                Text_Progress.text = string.Format("{0}%", ((value / valMax) * 100.0f));
                Progress_Exp.value = value / valMax;
            }
            else
            {
                // A hero that is not the player's own shows the level from the battle record,
                // replacing the text set above, and a full bar.
                Text_Level.text = string.Format("Lv. {0}", BattleData.Level);
                Text_Progress.text = "MAX";
                Progress_Exp.value = 1f;
            }
        }

        Text_Damage.text = "0";
        Text_GetDamage.text = "0";
        Text_Heal.text = "0";

        // When no animation will follow, the final totals replace the zeros immediately.
        if (!isProgress)
        {
            Damage_Ended();
        }
    }

    /// <summary>
    /// Meant to run as a coroutine; each total is interpolated from zero toward its battle value.
    /// </summary>
    public IEnumerator Damage_Process()
    {
        Text_Damage.text = "0";
        Text_GetDamage.text = "0";
        Text_Heal.text = "0";
        // Waits one frame after zeroing the labels before counting starts.
        yield return 0;

        float fPercent = 0;
        float fTime = 1f;
        while (fPercent < 1.0f)
        {
            Text_Damage.text = string.Format("{0:#,###,##0}", Mathf.Lerp(0, BattleData.Total_Damage, fPercent));
            Text_GetDamage.text = string.Format("{0:#,###,##0}", Mathf.Lerp(0, BattleData.Total_Get_Damage, fPercent));
            Text_Heal.text = string.Format("{0:#,###,##0}", Mathf.Lerp(0, BattleData.Total_Heal, fPercent));

            // fPercent grows by elapsed frame time over fTime, so counting lasts about one second.
            // The loop stops on the first step at or past 1, so the exact totals are written after
            // it.
            fPercent += Time.deltaTime / fTime;
            yield return new WaitForFixedUpdate();
        }

        Text_Damage.text = string.Format("{0:#,###,##0}", BattleData.Total_Damage);
        Text_GetDamage.text = string.Format("{0:#,###,##0}", BattleData.Total_Get_Damage);
        Text_Heal.text = string.Format("{0:#,###,##0}", BattleData.Total_Heal);
    }

    public void Damage_Ended()
    {
        Text_Damage.text = string.Format("{0:#,###,##0}", BattleData.Total_Damage);
        Text_GetDamage.text = string.Format("{0:#,###,##0}", BattleData.Total_Get_Damage);
        Text_Heal.text = string.Format("{0:#,###,##0}", BattleData.Total_Heal);
    }

    /// <summary>
    /// Takes the bar fraction and the level reached. Any level above StartLevel lights the mark,
    /// and only Set_Data hides it again.
    /// </summary>
    public void Set_Progress(float fValue, int nLevel)
    {
        if (StartLevel < nLevel)
        {
            Spr_Mark.alpha = 1f;
        }
        Text_Level.text = nLevel.ToString();
        if (nLevel >= 30)
        {
            Progress_Exp.value = 1f;
            // At 30 or above only MAX is shown, and fValue is not printed.
            Text_Progress.text = string.Format("MAX", fValue);
        }
        else
        {
            Progress_Exp.value = fValue;
            // P0 prints the fraction as a whole-number percentage, so 0.456 appears as roughly
            // 46%.
            Text_Progress.text = string.Format("{0:P0}", fValue);
        }
    }
}
