using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 여러 화면에서 같이 쓰는 정적 도우미 : 자식 찾기, 시간/버전 문자열, 등급 이름과 색, 장비 옵션 표시, 플랫폼 번호.
/// 화면에 나가는 문장은 TranslateMessage 로 가져온다.
/// </summary>
public static class Util
{
	#region 오브젝트

	/// <summary>
	/// parent 아래 모든 깊이에서 이름이 같은 첫 자식. 없으면 null.
	/// </summary>
	public static GameObject Find_ChildObject(Transform parent, string strName)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == strName)
				return child.gameObject;

			GameObject found = Find_ChildObject(child, strName);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// 이름으로 찾은 오브젝트 아래의 자식.
	/// </summary>
	public static GameObject FindChild(string strParentName, string strChildName)
	{
		GameObject parent = GameObject.Find(strParentName);
		return Find_ChildObject(parent.transform, strChildName);
	}

	/// <summary>
	/// 이름으로 찾은 오브젝트 아래 자식의 컴포넌트. bRecursive 가 false 면 바로 아래 자식만 본다.
	/// </summary>
	public static T FindChild<T>(string strParentName, string strChildName, bool bRecursive) where T : Component
	{
		GameObject parent = GameObject.Find(strParentName);
		GameObject child;
		if (bRecursive)
		{
			child = Find_ChildObject(parent.transform, strChildName);
		}
		else
		{
			Transform tr = parent.transform.Find(strChildName);
			child = tr != null ? tr.gameObject : null;
		}
		return child != null ? child.GetComponent<T>() : null;
	}

	public static void SetLayerRecursively(GameObject obj, int nLayer)
	{
		obj.layer = nLayer;
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			SetLayerRecursively(obj.transform.GetChild(i).gameObject, nLayer);
		}
	}

	// 스테이지 파일의 숫자 묶음 "x,y,z" (괄호나 "RGBA(" 같은 머리말이 있어도 된다)
	static float[] Parse_Floats(string str)
	{
		int start = str.IndexOf('(');
		if (start >= 0)
			str = str.Substring(start + 1);
		str = str.Replace(")", string.Empty);

		string[] split = str.Split(',');
		float[] values = new float[split.Length];
		for (int i = 0; i < split.Length; i++)
		{
			values[i] = float.Parse(split[i].Trim(), CultureInfo.InvariantCulture);
		}
		return values;
	}

	public static Vector3 getVector3(string str)
	{
		float[] v = Parse_Floats(str);
		return new Vector3(v[0], v[1], v[2]);
	}

	/// <summary>
	/// "x,y,z,w" 는 쿼터니언 값 그대로, "x,y,z" 는 오일러 각도.
	/// </summary>
	public static Quaternion getQuaterion(string str)
	{
		float[] v = Parse_Floats(str);
		if (v.Length >= 4)
			return new Quaternion(v[0], v[1], v[2], v[3]);
		return Quaternion.Euler(v[0], v[1], v[2]);
	}

	/// <summary>
	/// "r,g,b,a" (0~1). 알파가 없으면 1.
	/// </summary>
	public static Color Parse_Color(string str)
	{
		float[] v = Parse_Floats(str);
		if (v.Length >= 4)
			return new Color(v[0], v[1], v[2], v[3]);
		return new Color(v[0], v[1], v[2]);
	}

	#endregion

	#region 네트워크, 플랫폼

	/// <summary>
	/// 팝업이나 결과 콜백에 넘기는 인자 묶음.
	/// </summary>
	public static object[] MakeArgs(params object[] args)
	{
		return args;
	}

	public static int JsonParse_ObjectToInt(Dictionary<string, object> dict, string strKey)
	{
		return int.Parse(dict[strKey].ToString());
	}

	/// <summary>
	/// 0 : PC, 1 : Android, 2 : iOS. Market_Platform 의 십의 자리(PC 0, Android_* 1x, iOS_* 2x).
	/// </summary>
	public static int Get_Platform_Index()
	{
		return (int)Manager_Game.Instance.MarketPlatform / 10;
	}

	/// <summary>
	/// CDN 에셋번들 폴더 이름.
	/// </summary>
	public static string Get_Platform()
	{
		switch (Get_Platform_Index())
		{
			case 1: return "Android";
			case 2: return "iOS";
			default: return "PC";
		}
	}

	/// <summary>
	/// 1000 -> "1.0.0.0" : 자리마다 점으로 나눈다.
	/// </summary>
	public static string VersionToString(int nVersion)
	{
		return string.Join(".", nVersion.ToString().ToCharArray());
	}

	#endregion

	#region 문자열 검사

	/// <summary>
	/// 이름 길이 제한용 길이 : 영문/숫자는 1, 한글 등 그 밖의 글자는 2.
	/// </summary>
	public static int GetStringLength(string str)
	{
		int nLength = 0;
		for (int i = 0; i < str.Length; i++)
		{
			nLength += str[i] < 128 ? 1 : 2;
		}
		return nLength;
	}

	public static Valid_String IsVaildString(string str)
	{
		for (int i = 0; i < str.Length; i++)
		{
			if (char.IsWhiteSpace(str[i]))
				return Valid_String.Space;
			if (char.IsLetterOrDigit(str[i]) == false)
				return Valid_String.SpecialCharacter;
		}
		return Valid_String.OK;
	}

	public static Valid_String IsFirstValidString(string str)
	{
		if (str.Length > 0 && char.IsDigit(str[0]))
			return Valid_String.NumberStart;
		return Valid_String.OK;
	}

	#endregion

	#region 시간

	static TimeSpan Left(DateTime endTime)
	{
		TimeSpan span = endTime - DateTime.Now;
		return span < TimeSpan.Zero ? TimeSpan.Zero : span;
	}

	/// <summary>
	/// 지난 시간 : n일 전, n시간 n분 전, n분 전.
	/// </summary>
	public static string TimeToAgo(DateTime time)
	{
		TimeSpan span = DateTime.Now - time;
		if (span < TimeSpan.Zero)
			span = TimeSpan.Zero;

		if (span.Days > 0)
			return TranslateMessage.Format(Message_Translate.표시_일_전, span.Days);
		if (span.Hours > 0)
		{
			if (span.Minutes > 0)
				return TranslateMessage.Format(Message_Translate.표시_시간_분_전, span.Hours, span.Minutes);
			return TranslateMessage.Format(Message_Translate.표시_시간_전, span.Hours);
		}
		return TranslateMessage.Format(Message_Translate.표시_분_전, span.Minutes);
	}

	/// <summary>
	/// 남은 시간, 큰 단위 둘 : n일 n시간, n시간 n분, n분 n초.
	/// </summary>
	public static string TimeToLeft(DateTime endTime)
	{
		TimeSpan span = Left(endTime);
		if (span.Days > 0)
			return TranslateMessage.Format(Message_Translate.표시_일_시간, span.Days, span.Hours);
		if (span.Hours > 0)
			return TranslateMessage.Format(Message_Translate.표시_시간_분, span.Hours, span.Minutes);
		return TranslateMessage.Format(Message_Translate.표시_분_초, span.Minutes, span.Seconds);
	}

	/// <summary>
	/// 남은 시간, 큰 단위 하나 : n일, n시간, n분.
	/// </summary>
	public static string TimeToLeft_Simple(DateTime endTime)
	{
		TimeSpan span = Left(endTime);
		if (span.Days > 0)
			return TranslateMessage.Format(Message_Translate.표시_일, span.Days);
		if (span.Hours > 0)
			return TranslateMessage.Format(Message_Translate.표시_시간, span.Hours);
		return TranslateMessage.Format(Message_Translate.표시_분, span.Minutes);
	}

	/// <summary>
	/// 남은 시간 : n일 n시간 n분.
	/// </summary>
	public static string TimeToLeft_Format(DateTime endTime)
	{
		TimeSpan span = Left(endTime);
		return TranslateMessage.Format(Message_Translate.표시_일_시간_분, span.Days, span.Hours, span.Minutes);
	}

	public static bool TimeIn(DateTime startTime, DateTime endTime)
	{
		DateTime now = DateTime.Now;
		return startTime <= now && now < endTime;
	}

	/// <summary>
	/// 초 -> "mm:ss"
	/// </summary>
	public static string SecondToString(long nSecond)
	{
		return string.Format("{0:00}:{1:00}", nSecond / 60, nSecond % 60);
	}

	/// <summary>
	/// 플레이 시간(1초 = 100000, Manager_Stage.NUser_PlayTime 과 같은 단위) -> "mm:ss.ff"
	/// </summary>
	public static string MiSecondToString(int nTime)
	{
		int nSecond = nTime / 100000;
		int nHundredth = (nTime % 100000) / 1000;
		return string.Format("{0:00}:{1:00}.{2:00}", nSecond / 60, nSecond % 60, nHundredth);
	}

	/// <summary>
	/// 요일 이름. -1 이면 오늘(서버 시간 기준, UIControl_DailyDungeon 과 같은 계산).
	/// </summary>
	public static string Get_DayOfWeek(int nDay)
	{
		DayOfWeek day = nDay == -1 ? DateTime.Now.AddSeconds(Document.ServerData.Gap_Seconds).DayOfWeek : (DayOfWeek)nDay;
		CultureInfo culture = new CultureInfo(Manager_Game.Instance.LanguageIndex == 0 ? "ko-KR" : "zh-TW");
		return culture.DateTimeFormat.GetDayName(day);
	}

	#endregion

	#region 등급

	/// <summary>
	/// 장비 등급(1~7)의 글자 색, NGUI 색 코드. [0] 은 쓰지 않는다.
	/// </summary>
	public static string[] Str_Grade_Color = new string[] { "FFFFFF", "FFFFFF", "00FF00", "008BFF", "C800FF", "FFD800", "FF3C00", "FF0000" };

	/// <summary>
	/// 장비 등급 이름 (채팅 알림용). 메시지 표에 등급 이름이 없어 숫자로 쓴다.
	/// </summary>
	public static string[] EquipGradeName = new string[] { "", "1등급", "2등급", "3등급", "4등급", "5등급", "6등급", "7등급" };

	public static Color Get_GradeColor(int nGrade)
	{
		string hex = Str_Grade_Color[nGrade];
		return new Color(Convert.ToInt32(hex.Substring(0, 2), 16) / 255f,
			Convert.ToInt32(hex.Substring(2, 2), 16) / 255f,
			Convert.ToInt32(hex.Substring(4, 2), 16) / 255f);
	}

	/// <summary>
	/// 보상 상자 그림 번호(slot_item_NN) = 등급. 장비는 최대 등급(UIPopup_Contents_Tour_Result 와 같이), 영웅은 영웅 등급, 그 밖은 1.
	/// </summary>
	public static int Get_RewardBoxSpriteIdx(Item_Type type, int nItemIndex)
	{
		switch (type)
		{
			case Item_Type.EquipItem:
				return Document.Data.List_EquipItemData[nItemIndex].MaxGrade;
			case Item_Type.Hero:
				return Document.Data.Get_UnitData(nItemIndex).Grade;
			default:
				return 1;
		}
	}

	/// <summary>
	/// VIP 혜택 한 줄. Item_Type.VIP_* 와 같은 이름의 메시지에 수치를 넣는다.
	/// </summary>
	public static string Get_VipInfo(Item_Type type, int nCount)
	{
		Message_Translate msg = (Message_Translate)Enum.Parse(typeof(Message_Translate), type.ToString());
		return TranslateMessage.Format(msg, nCount);
	}

	public static string GetString_GuildJoinType(Guild_Join_Type type)
	{
		switch (type)
		{
			case Guild_Join_Type.Immediately: return TranslateMessage.Write(Message_Translate.표시_길드가입타입_자유);
			case Guild_Join_Type.Approval: return TranslateMessage.Write(Message_Translate.표시_길드가입타입_승인);
			case Guild_Join_Type.Closed: return TranslateMessage.Write(Message_Translate.표시_길드가입타입_비공개);
			default: return TranslateMessage.Write(Message_Translate.표시_길드가입타입_없음);
		}
	}

	#endregion

	#region 영웅, 스킬, 버프

	public static int Calc_Simulator_Stat(int nMaxLevel, int nLevel, int nMaxStat, int nForce, int nSuper)
	{
		return Calculate_BattleData.Calc_Simulator_Stat(nMaxLevel, nLevel, nMaxStat, nForce, nSuper);
	}

	public static string GetString_SkillDescription(Data_Attack skill)
	{
		return Document.Get_HashText_Description(skill);
	}

	public static string GetString_PassiveDescription(Data_Unit unit)
	{
		return Document.Get_HashText_Description(unit.Get_PassveSkill());
	}

	/// <summary>
	/// 행동 불가 계열(스턴, 프리징, 공포, 홀딩, 침묵, 실명)은 CC, 나머지는 Debuff 표시대로.
	/// </summary>
	public static Buff_Style Get_BuffStyle(Data_Buff data)
	{
		switch (data.Type)
		{
			case Buff_Type.스턴:
			case Buff_Type.프리징:
			case Buff_Type.공포:
			case Buff_Type.홀딩:
			case Buff_Type.침묵:
			case Buff_Type.실명:
				return Buff_Style.CC;
		}
		return data.Debuff ? Buff_Style.Debuff : Buff_Style.Buff;
	}

	#endregion

	#region 장비

	/// <summary>
	/// 장비 종류 -> 영웅 장착 칸(Equip_Parts) : 무기 0, 방어구 1, 목걸이 2, 반지 3.
	/// </summary>
	public static int Get_Int_EquipType(Equip_Type type)
	{
		switch (type)
		{
			case Equip_Type.물리무기:
			case Equip_Type.마법무기:
				return (int)Equip_Parts.무기;
			case Equip_Type.물리방어구:
			case Equip_Type.마법방어구:
				return (int)Equip_Parts.갑옷;
			case Equip_Type.목걸이:
				return (int)Equip_Parts.악세사리1;
			case Equip_Type.반지:
				return (int)Equip_Parts.악세사리2;
			default:
				return (int)Equip_Parts.None;
		}
	}

	public static int Get_EquipParts_Index(Data_EquipItem data)
	{
		return Get_Int_EquipType(data.EquipType);
	}

	public static int Get_EquipParts_Index(PlayData_ItemEquip item)
	{
		return Get_Int_EquipType(item.Data.EquipType);
	}

	/// <summary>
	/// 영웅이 이 장비의 세트를 몇 개 끼고 있는지. 세트가 아니면 0.
	/// </summary>
	public static int Check_SetItem_HaveCount(PlayData_Hero hero, PlayData_ItemEquip item, ref Data_SetItem setItem)
	{
		setItem = Document.Data.Get_SetItemData(item.Data);
		if (setItem == null)
			return 0;

		int nCount = 0;
		for (int i = 0; i < hero.List_EquipIDs.Count; i++)
		{
			PlayData_ItemEquip equiped = Document.PlayingData.Get_EquipItem(hero.List_EquipIDs[i]);
			if (equiped != null && Array.IndexOf(setItem.EquipItemIDs, equiped.Data.Idx) != -1)
				nCount++;
		}
		return nCount;
	}

	/// <summary>
	/// 강화 보너스 : 강화 1회마다 기본값의 10% (영웅 강화와 같은 비율).
	/// </summary>
	public static float Force_OptionValue(float fValue, int nForceCount)
	{
		return fValue * 0.1f * nForceCount;
	}

	public static float Get_Forced_Total_OptionValue(PlayData_EquipOption option, int nForceCount)
	{
		return option.Value + Force_OptionValue(option.Value, nForceCount);
	}

	// 퍼센트 옵션은 0.1 = 10 으로 보여준다.
	static string ValueString(Buff_Operation operation, float fValue)
	{
		if (operation == Buff_Operation.퍼센트)
			return string.Format("{0:0.#}%", fValue * 100f);
		return string.Format("{0:0.#}", fValue);
	}

	public static string Get_OptionValue(PlayData_EquipOption option, int nForceCount)
	{
		return ValueString(option.Operation, Get_Forced_Total_OptionValue(option, nForceCount));
	}

	public static string Get_OptionValue_Forced(PlayData_EquipOption option, int nForceCount)
	{
		return Get_OptionValue(option, nForceCount);
	}

	// 옵션 -> 표시_ 메시지 이름 (공격력, 방어력 ...)
	static string OptionKey(Item_Option option)
	{
		switch (option)
		{
			case Item_Option.ATK: return "표시_공격력";
			case Item_Option.DEF: return "표시_방어력";
			case Item_Option.HP: return "표시_체력";
			case Item_Option.Piercing: return "표시_방어력관통";
			case Item_Option.AttackSpeed: return "표시_공격속도";
			case Item_Option.Critical_Chance: return "표시_치명타확률";
			case Item_Option.Critical_Damage: return "표시_치명타대미지증가";
			case Item_Option.Critical_Damage_Resist: return "표시_치명타대미지감소";
			case Item_Option.Heal_Factor: return "표시_회복량증가";
			case Item_Option.Buff_Time_Factor: return "표시_버프시간증가";
			case Item_Option.Debuff_Time_Factor: return "표시_디버프시간감소";
			case Item_Option.Critical_Chance_Resist: return "표시_치명타확률저항";
			case Item_Option.Cooltime_Factor: return "표시_쿨타임감소";
			case Item_Option.SkillDamage_Factor: return "표시_스킬대미지증가";
			case Item_Option.MoveSpeed: return "표시_이동속도증가";
			default: return null;
		}
	}

	/// <summary>
	/// 옵션 이름. 메시지 표에 없는 옵션은 옵션 이름 그대로.
	/// </summary>
	public static string Get_OptionName(Item_Option option)
	{
		string key = OptionKey(option);
		if (key == null)
			return option.ToString();
		return TranslateMessage.Write((Message_Translate)Enum.Parse(typeof(Message_Translate), key));
	}

	/// <summary>
	/// "이름 +수치" 한 줄 : 퍼센트는 _Pvalue, 더하기는 _Value 메시지(이동속도는 _Fvalue)에 수치를 넣는다.
	/// 그 메시지가 없으면 이름과 수치를 붙인다.
	/// </summary>
	public static string Get_OptionNameValue(Item_Option option, Buff_Operation operation, float fValue)
	{
		string key = OptionKey(option);
		if (key != null)
		{
			Message_Translate msg;
			float fShow = operation == Buff_Operation.퍼센트 ? fValue * 100f : fValue;
			if (Enum.TryParse(key + (operation == Buff_Operation.퍼센트 ? "_Pvalue" : "_Value"), out msg)
				|| Enum.TryParse(key + "_Fvalue", out msg))
				return TranslateMessage.Format(msg, (float)Math.Round(fShow, 1));
		}
		return string.Format("{0} +{1}", Get_OptionName(option), ValueString(operation, fValue));
	}

	public static string Get_OptionNameValue(PlayData_EquipOption option)
	{
		return Get_OptionNameValue(option.Option, option.Operation, option.Value);
	}

	#endregion
}
