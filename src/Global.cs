using UnityEngine;


public class Global 
{
	public const int MAX_Level = 30;
	public const int Max_Grade = 6;
	public const int Max_World = 5;
	public const float Follow_Leader_Distance = 100f;
	public const int MAX_Stage_Leveling = 3;					//Daily_Dungeon을 제외하고 3단계 -> Normal, Hard, Hell
	public const int Max_Raid_Team = 3;				//보스 레이드, 아레나(명예의 전당) 파티 3개로 고정
	public const int Max_Team_Hero = 4;					// 각 파티당 유닛 수
	public const int Max_BossRaid_Hero = 12;					// 보스 레이드 유닛 12개 고정 ( 왜 한 파티로 안 만들었뇨 )

	public const int Max_HeroInventory = 50;					// 유닛 소지 수
	public const float Stat_Gap = 0.02f;						//일정 수치의 범위안에서 Max,Min Stat 생성
	public const float Time_Boss_Stance_Change = 3f;
	public const int Max_StageReward = 4;						//보스레이드 실패보상 4등분
	public const float Boss_DistanceFactor = 1.2f;
	public const float Colosseum_HPFactor = 3f;									//Player Hp X3
	public const float Tower_HPFactor = 3f;									//Player Hp X3
	
	public static string BaseRootUrl ="http://gameserver.example/projectrpg_0720/";				// 게임서버 주소

	public static string CDN_ROOT = "http://cdn.example/real";//리소스 서버 주소
	public static string CDN_IMAGE_ROOT = "http://cdn.example/images";

	public static string IrcServer = "chat.example";

	public static string CDN_RESOURCE_URL = CDN_ROOT + "/assetbundle";								// 에셋번들 파일
	
	public const int VIP_GetRewardAddLevel = 3;		//리워드를 +3단계된 아이템으로 지급.
	
	public const float MoveSpeed = 6f;//SqliteDB.Instance.Get_MoveSpeed (클라이언트에 테이블을 넣어둘순 없으니 Const로 넣음.)
	public const float FrameTime = 0.0166667f;

	//Global Settings ( not DB )
	public static Color[] LightMap_FogColors = { new Color(0.61f, 0.70f, 0.70f),  new Color(0.77f, 0.64f, 0.43f), new Color(0.60f, 0.77f, 0.86f),new Color(0.87f, 0.82f, 0.64f), new Color(0.53f, 0.57f, 0.68f) ,new Color(0.53f, 0.57f, 0.68f) };
	public static Vector2[] World_StartPositions = {new Vector2(-3f , -1f), new Vector2(-2.5f , 0f), new Vector2(-2.5f , 0f),new Vector2(-2f , -1f),new Vector2(-3f , -1f), new Vector2(-2.5f , -1f) };
	
	/// <summary>
	/// Get_Nansu divides by the table entry that Set_Nansu multiplies by, so a value set with one
	/// offset reads back only with the same offset.
	/// </summary>
	public static int[] TblNansu= { 43, 59, 71, 73, 101, 103, 107, 137, 151, 193, 281, 283, 311, 313, 347, 349, 419, 421, 431, 433 };
	
	public static bool IsIOSReviewVersion = false; //앱스토어 심사용 업데이트 기능, 패키지 사이즈 Off 여부
	
	public static string BaseApiUrl = Global.BaseRootUrl + "__api_100/request.php"; 			// 게임 API 호출 주소
	
	public static int DefNansu=0;
	
	/// <summary>
	/// One string per world path, read one letter at a time.
	/// </summary>
	public static string[] Stage_Positions = {"SRRDRRDRRU" ,
		"SRURRRDDRU" ,
		"SRRRURRRDD" ,
		"SDDRRUURRD" ,
		"SDDRRUURRR" ,
		"SDDRRURDRU"};
	
	public static string[] Extra_AnimationNames = {"atk", "skill_00", "skill_01" ,"skill_02","win"};
	
	//Setting Values
	public static float Time_AngryBoss = 180f;
	public static float Time_AngryBossLevel = 120f;		//Angry , LevelUp
	public static float Time_GuildRaidLimit = 180f;
	
	public static float OptionMax_PATK = 0f;
	public static float OptionMax_MATK =0f;
	public static float OptionMax_Pieacing = -5f;
	public static float OptionMax_AttackSpeed = 5f;
	public static float OptionMax_CriticalChance = 4f;
	public static float OptionMax_HP = 1000f;
	public static float OptionMax_HPPercent = 5f;
	public static float OptionMax_CriticalDamage = 10f;
	public static float OptionMax_CriticalChanceRegist = 10f;
	public static float OptionMax_HealFactor = 10f;
	public static float OptionMax_BuffTime = 10f;
	public static float OptionMax_DebuffTime = -10f;
	public static float OptionMax_CriticalDamageRegist = 10f;
	public static float OptionMax_CoolTime = 0f;
	public static float OptionMax_SkillDamage = 5f;
	public static float OptionMax_MoveSpeed = 0f;
	
	//넘버링 Get
	public static int Get_Nansu(int nValue, int nMyNansu)
	{
		return Get_Nansu(DefNansu,  nValue,  nMyNansu);
	}
	
	public static int Set_Nansu(int nValue, int nMyNansu)
	{
		return Set_Nansu(DefNansu, nValue, nMyNansu);
	}
	
	public static int Get_Nansu(int targetNansu, int nValue, int nMyNansu)
	{
		// Offsets past the table wrap around, e.g. 15 + 7 = 22 uses index 2 (71).
		if(targetNansu+nMyNansu>=TblNansu.Length) return nValue / TblNansu[(targetNansu+nMyNansu)%TblNansu.Length];
		
		return nValue / TblNansu[targetNansu+nMyNansu];
	}
	
	//넘버링 Set
	public static int Set_Nansu(int targetNansu, int nValue, int nMyNansu)
	{
		if(targetNansu+nMyNansu>=TblNansu.Length) return nValue * TblNansu[(targetNansu+nMyNansu)%TblNansu.Length];
		
		return nValue * TblNansu[targetNansu+nMyNansu];
	}

	/// <summary>
	/// Sight range depends on the current battle type: 900 for the listed modes, 1800 for raids,
	/// 144 otherwise.
	/// </summary>
	public static float SightRange
	{
		get
		{
			switch(Manager_Game.Instance.BattleType)
			{
			case Battle_Type.Tower:
			case Battle_Type.Colosseum:
			case Battle_Type.Time_Attack:
			case Battle_Type.Daily_Dungeon:
			case Battle_Type.Guild_Battle:
			case Battle_Type.Infinity_Dungeon:
				return 900f;
			case Battle_Type.Boss_Raid:
			case Battle_Type.Guild_Raid:
				return 1800f;
			default:
				return 144f;
			}
		}
	}
}
