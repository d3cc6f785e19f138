/*
 * Builds a battle unit's final stats by summing separate stat layers into Last_Stat.
 * Calc_Hero_Stat fills Body_Stat from level, force and super force through Calc_Simulator_Stat,
 * then adds it. Calc_MapBuff_Stat and Calc_Equipment_Stat send stage items, guild skills,
 * equipment options and set bonuses through Calc_EquipItem_Option into MapBuff_Stat or Equip_Stat,
 * then add those layers. Percent options scale Body_Stat, so the body step has to run first.
 * Calc_Passive_Stat can run repeatedly: it takes Passive_Stat out of Last_Stat, changes it and
 * adds it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public static class Calculate_BattleData
{
    /// <summary>
    /// Adds the body layer to whatever Last_Stat already holds and does not reset Last_Stat first,
    /// so a second call adds the body values twice.
    /// </summary>
    public static void Calc_Hero_Stat(ref Battle_Data_Unit data, bool isNansu = false)
    {
        data.Last_Stat.Type = Type_Unit_Stat.Last;
        data.Buff_Stat.Type = Type_Unit_Stat.Buff;

        Calc_Body_Stat(ref data, (int)data.Hero_Index, data.Level, data.Force, data.Super_Force);
        data.Last_Stat += data.Body_Stat;
    }

    /// <summary>
    /// Stage item buffs and guild skills go into MapBuff_Stat, then MapBuff_Stat is added to
    /// Last_Stat, so a second call adds it twice; the Calculate flag only logs that case.
    /// </summary>
    public static void Calc_MapBuff_Stat(ref Battle_Data_Unit data)
    {
        // Unit_Stat is a reference type (Calc_EquipItem_Option assigns it null), so mapBuffStat is
        // the same object as data.MapBuff_Stat and the additions below land directly in that
        // layer.
        Unit_Stat mapBuffStat = data.MapBuff_Stat;
        if (data.MapBuff_Stat.Calculate)
        {
            Debug.LogError("맵버프 계산했는데 들어옴");
        }

        // Stage-item bonuses apply only in stage battles. Each set bit of Bit_UseItem adds 5% of
        // the unit's Org value, truncated; for example, Org_ATK 1234 gives +61 ATK.
        if ((int)Manager_Game.Instance.BattleType == (int)Battle_Type.Stage)
        {
            if ((Document.PlayingData.Bit_UseItem & 0x001) == 0x001)    //공격력
            {
                int nAdd_ATK = (int)(data.Org_ATK * 0.05f);
                mapBuffStat.ATK += nAdd_ATK;
            }
            if ((Document.PlayingData.Bit_UseItem & 0x002) == 0x002)    //방어력
            {
                int nAdd_DEF = (int)(data.Org_DEF * 0.05f);
                mapBuffStat.DEF += nAdd_DEF;
            }
            if ((Document.PlayingData.Bit_UseItem & 0x004) == 0x004)    //체력
            {
                int nAdd_Hp = (int)(data.Org_MaxHP * 0.05f);
                mapBuffStat.MaxHP += nAdd_Hp;
            }
        }
        // Guild skills apply in every battle type. Percent values are stored in units of 0.0001,
        // so a Value of 500 becomes 0.05, which is 5% of Body_Stat. Operations other than these
        // two are ignored.
        for (int i = 0; i < Document.PlayingData.List_GuildSkills.Count; i++)
        {
            //더하기
            if (Document.PlayingData.List_GuildSkills[i].Operation == Buff_Operation.더하기)
            {
                Calc_EquipItem_Option(ref data, Document.PlayingData.List_GuildSkills[i].Option,
                    Document.PlayingData.List_GuildSkills[i].Operation, (int)Document.PlayingData.List_GuildSkills[i].Value);
            }
            else if (Document.PlayingData.List_GuildSkills[i].Operation == Buff_Operation.퍼센트)
            {
                Calc_EquipItem_Option(ref data, Document.PlayingData.List_GuildSkills[i].Option,
                    Document.PlayingData.List_GuildSkills[i].Operation, (((int)Document.PlayingData.List_GuildSkills[i].Value) * 0.0001f));
            }
        }
        data.MapBuff_Stat.Calculate = true;
        data.Last_Stat += data.MapBuff_Stat;
    }

    /// <summary>
    /// Sums every equipped item's options, raised by its force count, plus each set bonus once,
    /// into Equip_Stat, then adds Equip_Stat to Last_Stat; a second call adds it again.
    /// </summary>
    public static void Calc_Equipment_Stat(ref Battle_Data_Unit data, PlayData_Hero hero)
    {
        Data_Unit heroData = Document.Data.Find_UnitByIndex(hero.Hero_Index);

        Unit_Stat equipStat = data.Equip_Stat;
        if (data.Equip_Stat.Calculate)
        {
            Debug.LogError("장비를 계산했는데 또 들어왔음...?");
        }

        // Records the set indices already applied, so a set shared by several equipped pieces
        // grants its bonus only once.
        List<int> listCalcSetIndex = new List<int>();

        for (int i = 0; i < hero.List_EquipIDs.Count; i++)
        {
            // -1 marks an empty slot.
            if (hero.List_EquipIDs[i] == -1)
            {
                continue;
            }
            PlayData_ItemEquip item = Document.PlayingData.Get_EquipItem(hero.List_EquipIDs[i]);
            if (item == null)
            {
                Debug.LogWarning("장비가 있지만 내가 못받음 : " + hero.DBData.ID + " : " + hero.List_EquipIDs[i]);
                // An ID that the player data cannot resolve is cleared on the hero itself, so
                // later passes treat the slot as empty.
                hero.List_EquipIDs[i] = -1;
                continue;
            }

            List<PlayData_EquipOption> list = DB.Instance.Get_ItemOptions(item.ID);
        
            for (int j = 0; j < list.Count; j++)
            {
                // Forced items add Util.Force_OptionValue on top of the raw option value; the
                // final true sends the result into Equip_Stat.
                if (item.Force_Count > 0)
                    Calc_EquipItem_Option(ref data, list[j].Option, list[j].Operation, list[j].Value + Util.Force_OptionValue(list[j].Value, item.Force_Count), true);
                else
                    Calc_EquipItem_Option(ref data, list[j].Option, list[j].Operation, list[j].Value, true);
            }

            Data_SetItem existSetItem = null;
            int nSetCount = Util.Check_SetItem_HaveCount(hero, item, ref existSetItem);



            // A set bonus needs at least two worn pieces of the same set.
            if (nSetCount > 1)
            {
                if (listCalcSetIndex.IndexOf(existSetItem.Idx) == -1)
                {
                    listCalcSetIndex.Add(existSetItem.Idx);

                    //세트 옵션 리스트에 가서 세트 계산
                    List<Data_SetOption> listSetOption = Document.Data.Get_SetOption(existSetItem.Idx);

                    for (int j = 0; j < listSetOption.Count; j++)
                    {
                        // Every tier whose piece requirement is met applies; with 3 pieces worn,
                        // the 2-piece and 3-piece tiers apply and a 4-piece tier does not.
                        if (listSetOption[j].ItemOptionCount <= nSetCount)
                        {
                            Calc_EquipItem_Option(ref data, listSetOption[j].Option, listSetOption[j].Operation, listSetOption[j].Value, true);
                        }
                    }
                }
            }
        }
        data.Equip_Stat.Calculate = true;
        data.Last_Stat += data.Equip_Stat;
    }

    /// <summary>
    /// Adds one passive's effect when isApply is true and removes it when false. Passive_Stat is
    /// subtracted from Last_Stat, changed and added back, so Last_Stat keeps the other layers plus
    /// the current Passive_Stat. Applying and later removing the same passive with the same value
    /// cancels out; for example, Org_ATK 1000 with 0.1 gives +100, then -100.
    /// </summary>
    public static void Calc_Passive_Stat(ref Battle_Data_Unit data, Data_PassiveSkill passive, float passiveValue, bool isApply)
    {
        int add;
        Unit_Stat stat = data.Passive_Stat;
        data.Last_Stat -= data.Passive_Stat;

        if (!isApply) {
            passiveValue *= -1;
        }

        switch (passive.Type)
        {
            case Passive_Type.패시브_공격력증감:
                // The int cast truncates toward zero, so removal matches the apply exactly: 1005 ×
                // 0.1 = 100.5 gives +100, and the negated value gives -100.
                add = (int)(data.Org_ATK * passiveValue);
                stat.ATK += add;
                break;
            case Passive_Type.패시브_방어력증감:
                add = (int)(data.Org_DEF * passiveValue);
                stat.DEF += add;
                break;
            case Passive_Type.패시브_체력증감:
                add = (int)(data.Org_MaxHP * passiveValue);
                stat.MaxHP += add;
                break;
            case Passive_Type.패시브_치명타때리는확률증감:
                // Critical chance is an integer in which 100000 matches a fraction of 1.0, so
                // passiveValue 0.1 adds 10000.
                add = (int)(100000 * passiveValue);
                stat.Critical_Chance += add;
                break;
            case Passive_Type.패시브_치명타맞는대미지증감:
                stat.Critical_Def += passiveValue;
                break;
            case Passive_Type.패시브_치명타때리는대미지증감:
                stat.Critical_Power += passiveValue;
                break;
            case Passive_Type.패시브_치명타맞는확률증감:
                stat.Critical_Chance_Def += passiveValue;
                break;
            case Passive_Type.패시브_회복량증감:
                stat.Heal_Factor += passiveValue;
                break;
            case Passive_Type.패시브_방어력관통증감:
                stat.Piercing += passiveValue;
                break;
            case Passive_Type.패시브_버프지속시간증감:
                stat.BuffTime_Factor += passiveValue;
                break;
            case Passive_Type.패시브_디버프지속시간감소:
                stat.DeBuffTime_Factor += passiveValue;
                break;
            case Passive_Type.패시브_공격속도증감:
                stat.AttackSpeed += passiveValue;
                break;
            case Passive_Type.새패시브_회피:
                stat.Avoid_Chance += passiveValue;
                break;

            // These two types change no stat here; the empty cases keep them out of the default
            // branch's error log.
            case Passive_Type.새패시브_상태이상저항:
                break;
            case Passive_Type.새패시브_디버프저항:
                break;

            default:
                Debug.LogError("적용 왜 안됨 : " + passive.Type);
                break;
        }

        data.Last_Stat += data.Passive_Stat;
    }



//-------------------------------------------------------

    public static void Calc_Body_Stat(ref Battle_Data_Unit data, int nHeroIndex, int nLevel, int nForce, int nSuperForce)
    {
        Data_Unit heroData = Document.Data.Get_UnitData(nHeroIndex);        

        // stat is the same object as data.Body_Stat, so every assignment below writes the unit's
        // body layer directly and nothing is returned.
        Unit_Stat stat = data.Body_Stat;
        // 30 is the level cap passed to Calc_Simulator_Stat, which scales each max stat down for
        // levels below it.
        stat.ATK = Calc_Simulator_Stat(30, nLevel, heroData.Max_ATK, nForce, nSuperForce);
        stat.DEF = Calc_Simulator_Stat(30, nLevel, heroData.Max_DEF, nForce, nSuperForce);
        stat.MaxHP = stat.HP = Calc_Simulator_Stat(30, nLevel, heroData.Max_HP, nForce, nSuperForce);
        stat.Critical_Chance = (int)heroData.Critical_Chance;
        // Defaults to 1 and is lowered for tanks (0.8) and supporters (0.9); the unit type comes
        // from data.Base, not from heroData.
        stat.Critical_Chance_Def = 1f;
        if (data.Base.UnitType == Unit_Type.탱커)
            stat.Critical_Chance_Def = 0.8f;
        else if (data.Base.UnitType == Unit_Type.딜러)
            stat.Critical_Chance_Def = 1f;
        else if (data.Base.UnitType == Unit_Type.서포터)
            stat.Critical_Chance_Def = 0.9f;
        stat.ATK_Factor = 1f;
        stat.AttackSpeed = 1f;
        stat.BuffTime_Factor = 1f;
        stat.Critical_Def = 0f;
        stat.Critical_Power = 2f;
        stat.DeBuffTime_Factor = 1f;
        stat.DEF_Factor = 1f;
        stat.Heal_Factor = 1f;
        // Uses the same 100000 scale as Critical_Chance.
        stat.HITRate = 100000;
        stat.Avoid_Chance = 0f;
        stat.Move_Speed = 6f;
        stat.Piercing = 1f;
        stat.Res_Time = 1f;
        if (heroData.Idx >= 8000)  // 몬스터 넉백 저항 0
        {
            stat.Res_Time = 0f;
        }
        stat.Regist_Skill_Damage = 1f;
        stat.Skill_Damage = 1f;
        stat.SkillCooltimeFactor = 1f;

        stat.Calculate = true;
    }

    //맵버프에 의한 스텟
    static void Calc_EquipItem_Option(ref Battle_Data_Unit data, Item_Option option, Buff_Operation operation, float fValue, bool isEquip = false)
    {
        // isEquip picks the target layer: Equip_Stat for equipment and set options, MapBuff_Stat
        // otherwise. Percent operations scale Body_Stat, never the target layer, so percentages do
        // not compound; for example, body ATK 2000 with 0.05 gives +100.
        Unit_Stat stat = null;
        Unit_Stat baseStat = data.Body_Stat;
        if (isEquip)
            stat = data.Equip_Stat;
        else
            stat = data.MapBuff_Stat;

        // Options without a case leave every stat untouched.
        switch (option)
        {
            case Item_Option.ATK:
                if (operation == Buff_Operation.더하기)
                {
                    stat.ATK += (int)fValue;
                    // A flat ATK value above twice the server's OptionMax_ATK raises an alert
                    // whose callback is Application_Exit; the value is already added by then.
                    if (fValue > (Document.ServerData.OptionMax_ATK * 2))
                    {
                        Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code : 101");
                    }
                }
                else if (operation == Buff_Operation.퍼센트)
                {
                    stat.ATK += (int)(baseStat.ATK * fValue);
                    if (fValue > (Document.ServerData.OptionMax_ATKPercent * 2))
                    {
                        Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code : 102");
                    }
                }
                break;
            case Item_Option.DEF:
                if (operation == Buff_Operation.더하기)
                {
                    stat.DEF += (int)fValue;
                }
                else if (operation == Buff_Operation.퍼센트)
                {
                    stat.DEF += (int)(baseStat.DEF * fValue);
                }
                break;
            case Item_Option.HP:
                if (operation == Buff_Operation.더하기)
                {
                    stat.MaxHP += (int)fValue;
                }
                else if (operation == Buff_Operation.퍼센트)
                {
                    stat.MaxHP += (int)(baseStat.MaxHP * fValue);
                }
                break;

            // Damage options add flat ATK whatever the operation.
            case Item_Option.Physic_Damage:
                stat.ATK += (int)fValue;
                break;
            case Item_Option.Magic_Damage:
                stat.ATK += (int)fValue;
                break;
            case Item_Option.Phyisic_Resist:
                // Resist options add half the given fraction of base DEF, so 0.2 on DEF 1000 gives
                // +100.
                stat.DEF += (int)((int)baseStat.DEF * (fValue * 0.5f));
                break;
            case Item_Option.Magic_Resist:
                stat.DEF += (int)((int)baseStat.DEF * (fValue * 0.5f));
                break;

            case Item_Option.Piercing:
                stat.Piercing += fValue;
                break;
            case Item_Option.AttackSpeed:
                stat.AttackSpeed += fValue;
                break;
            case Item_Option.Critical_Chance:
                // Converts the fraction to the 100000 scale and rounds it, so 0.05 adds 5000.
                stat.Critical_Chance += Mathf.RoundToInt(fValue * 100000);
                break;
            case Item_Option.Critical_Damage:
                stat.Critical_Power += (fValue);
                break;
            case Item_Option.Critical_Damage_Resist:
                // Resist-type options subtract from their stat instead of adding to it.
                stat.Critical_Def -= (fValue);
                break;

            case Item_Option.Heal_Factor:
                stat.Heal_Factor += (fValue);
                break;
            case Item_Option.Buff_Time_Factor:
                stat.BuffTime_Factor += (fValue);
                break;

            case Item_Option.Debuff_Time_Factor:
                stat.DeBuffTime_Factor -= (fValue);
                break;

            case Item_Option.Critical_Chance_Resist:
                stat.Critical_Chance_Def -= (fValue);
                break;
            case Item_Option.Cooltime_Factor:
                stat.SkillCooltimeFactor += (fValue);
                break;
            case Item_Option.SkillDamage_Factor:
                stat.Skill_Damage += (fValue);
                break;
            case Item_Option.MoveSpeed:
                stat.Move_Speed += (fValue);
                break;
        }
    }

    /// <summary>
    /// Divides the max stat by 1.07 for each level below nMaxLevel (capped at 30). It then adds 10%
    /// of that scaled value per force step (at most 7) and 12% per super step (at most 5),
    /// truncating each step separately. For example, 1000 at level 28 with force 2 and super 1
    /// gives 1000/1.07/1.07 = 873.44, so 873 + 2 × 87 + 104 = 1151.
    /// </summary>
    public static int Calc_Simulator_Stat(int nMaxLevel, int nLevel, int nMaxStat, int nForce, int nSuper)
    {
        float fValue = nMaxStat;
        nMaxLevel = Mathf.Min(nMaxLevel, 30);
        nForce = Mathf.Min(nForce, 7);
        nSuper = Mathf.Min(nSuper, 5);

        // A level at or above nMaxLevel skips the loop and keeps the full stat.
        for (int i = nMaxLevel; i > nLevel; i--)//강화로 인한 최대 수치
        {
            fValue /= 1.07f;
        }
        int nFinal = (int)fValue;
        // The bonuses use the unrounded fValue, not nFinal, so they do not compound.
        for (int i = 0; i < nForce; i++)
        {
            nFinal += (int)(fValue * 0.1f);
        }
        for (int i = 0; i < nSuper; i++)
        {
            nFinal += (int)(fValue * 0.12f);
        }

        return nFinal;
    }

}
