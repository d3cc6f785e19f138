/*
 * Runs one battle scene as a singleton MonoBehaviour. Awake claims the instance, and the Start
 * coroutine then waits for scene assets, picks the control mode from the battle type and parses a
 * stagedata text asset into zone links, monster records and map-object records. It then spawns the
 * heroes and the first zone's monsters and releases the UI. During play, LateUpdate advances
 * timers and moves the camera's TeamCenter, the targeting helpers choose enemies from each unit's
 * List_Enemys and List_EnemyInfos, and Set_Dead routes each death to a hero, enemy or map-object
 * handler that opens warps or ends the stage. Clear and fail share Is_StageClear_Process, compare
 * recomputed hero stats with live ones, and report to the server. NetworkStatus holds the sum of
 * pending message IDs: each send adds the ID it returns, Result_Network subtracts it, and scene
 * changes and result popups wait until it is zero again.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Only the first instance survives. Awake stores it in m_this, and the static accessors (Instance,
/// IsPause, DeltaTime and the rest) read through that field, so other components reach battle state
/// without holding a reference.
/// </summary>
public class Manager_Stage : MonoBehaviour {

    /// <summary>
    /// Set false in Awake and true in Start only after zones are initialised and resources are
    /// made. Select_AllParty ignores calls until then, so UI clicks during loading do nothing.
    /// </summary>
    public bool IsInit;

    /// <summary>
    /// Rebuilt by Make_CampUnits from List_AllUnits, with IsHero units here and all others in the
    /// enemy list. In dungeon modes Create_Monster also appends new enemies directly. Many methods
    /// index the hero list by position, so Start needs Make_CampUnits to have run before
    /// List_CheckHeroUnits[0] is read.
    /// </summary>
    public List<Unit>               List_CheckHeroUnits                 = new List<Unit>();
    public List<Unit>               List_CheckEnemyUnits                = new List<Unit>();

    /// <summary>
    /// 드랍 아이템 개수
    /// </summary>
    public int                      Left_DropItemCount;
    
    /// <summary>
    /// Decreased by DeltaTime in every LateUpdate while the battle runs and is not paused. Nothing
    /// in this class resets it, so any reload of the timer comes from outside.
    /// </summary>
    public float                    Left_BossStanceChange;

    /// <summary>
    /// Camp number given to the next group created. Hero setup stamps the current value on every
    /// hero and team and then increments it, so monsters created afterwards carry the next number.
    /// Example: heroes get camp 0 and first-zone monsters get camp 1.
    /// </summary>
    public int Max_CampIndex;

    /// <summary>
    /// Zone currently in play, looked up by its "zone_NNN" child name under "Zones". Hero setup,
    /// Create_ZoneMonster and the warp coroutine each overwrite it.
    /// </summary>
    public Control_Zone             Current_Control_Zone;
    
    /// <summary>
    /// True in editor test runs. Both Awake (from Manager_Game.IsTest) and Start (from
    /// Game_State.Test) can set it, and when true Load_Stage_MonsterData and hero creation read the
    /// scene's MapInfo instead of player data.
    /// </summary>
    public bool                     IsTest;
    /// <summary>
    /// Pause 상태 감지 여부
    /// </summary>
    private bool             m_isPause;
    
    /// <summary>
    /// Set only by Set_StartGame and cleared by Set_Stage_Clear. LateUpdate, OnClick_Pause and
    /// Set_Hero_Skill do nothing while it is false, so timers and skills wait for the opening
    /// countdown to end.
    /// </summary>
    public bool                     IsStart;

    public PlayData_StagePlay       PlayData_Stage;

    /// <summary>
    /// Chosen in Start from the battle type and then mapped to Game_SkillPlayType. Types absent
    /// from that switch, such as the dungeon modes, leave it at None.
    /// </summary>
    public Battle_Control_Type      Control_Type = Battle_Control_Type.None;

    /// <summary>
    /// Set in Start to 0 for semi-auto control and to 2 for full-auto and raid control.
    /// Select_AllParty later switches between 0 and 1 but never overwrites 2. Start also checks for
    /// 3, and OnClick_SkillButton treats 0 as "button index is the hero".
    /// </summary>
    public int               Game_SkillPlayType;

    /// <summary>
    /// 현재 진입중인 존
    /// </summary>
    public int                      Current_Zone;

    /// <summary>
    /// Set by Dead_Enemy when the zone's last enemy dies and a warp trigger is switched on. Cleared
    /// at the end of Set_NextZone_Process.
    /// </summary>
    public bool                     IsNextZoneProcess;

    public GameObject UIRootObj;

    public UIButton Btn_Menu;
    public UIButton Btn_Chat;


    /// <summary>
    /// 모든 몬스터 죽은 수
    /// </summary>
    public int                      Enemy_Dead_Count;
    /// <summary>
    /// 특정 존의 몬스터 죽은 수
    /// </summary>
    public int                      Zone_Enemy_Dead_Count;
    
    /// <summary>
    /// Filled in file order by Load_Stage_MonsterData. Create_ZoneMapObject consumes records from
    /// the front and stops at the first record of another zone, so the file has to list map objects
    /// grouped by zone in link order.
    /// </summary>
    public List<Data_StageMapObject>     List_StageMapObjects    = new List<Data_StageMapObject>();

    /// <summary>
    /// Same front-consumption rule as the map-object list: Create_ZoneMonster takes records while
    /// they match the zone and stops at the first mismatch. A record for a later zone placed
    /// between records of the current zone hides every record after it.
    /// </summary>
    public List<Data_StageMonster>  List_StageMonsters = new List<Data_StageMonster>();
    /// <summary>
    /// Pattern names from "d" lines and wave sizes from "w" lines. Both are handed to
    /// Stage_Spawnner only in Infinity and Daily dungeon modes.
    /// </summary>
    public List<string> List_Patterns = new List<string>();
    public List<int> List_Waves = new List<int>();
    /// <summary>
    /// Hero teams come first, four units per team, built by the hero setup methods. Each call of
    /// Create_ZoneMonster then appends Max_MonsterTeam more entries, and enemies are placed by
    /// Team_Index plus the count that existed before the append.
    /// </summary>
    public List<Team_Information> List_TeamInformations = new List<Team_Information>();
    /// <summary>
    /// Holds zone-warp events collected by Triggers_Off and group events attached by
    /// Create_Monster. Find_Trigger and Find_CurrentZoneWarp search it linearly.
    /// </summary>
    public List<Field_Event>        List_Triggers       = new List<Field_Event>();
    /// <summary>
    /// Parent objects named "Group_NNN" created per monster group. Set_NextZone_Process destroys
    /// them all at the start of a warp, together with any leftover enemies under them.
    /// </summary>
    public List<GameObject>         List_EnemyGroupObjs = new List<GameObject>();

    /// <summary>
    /// Two UI roots kept as scene references; nothing in this class reads them.
    /// </summary>
    public GameObject[] Object_GameSkill_TypeUI = new GameObject[2];

    public Data_Stage DataStage;
    /// <summary>
    /// False until the countdown or direct start finishes; clear and fail set it false again.
    /// </summary>
    public bool CanPause;

    /// <summary>
    /// 현재 활성화된 카메라 번호
    /// </summary>
    public int                      Selected_Camera;
    public Camera       UICamera;

    /// <summary>
    /// TeamCenter is moved by the Calc_TeamCenter variants. CameraTarget, found or created in
    /// Start, is eased toward TeamCenter or the selected hero in LateUpdate.
    /// </summary>
    public GameObject TeamCenter;
    public GameObject CameraTarget;

    /// <summary>
    /// Counts countdown steps. Progress_Battle_Counter shows the current step, increments it, and
    /// starts the game once it reaches 5.
    /// </summary>
    public int Battle_Counter_Step;
    /// <summary>
    /// Hero setup stores a count here: raids add one per rented friend, and tutorial and test
    /// setups store nCount / 4 - 1.
    /// </summary>
    public int TeamCount;

    public UIButton Btn_Speed;

    /// <summary>
    /// Frame time copied from Time.deltaTime in Update and zeroed by OnClick_Pause. The static
    /// DeltaTime property exposes it to units.
    /// </summary>
    public float m_deltaTime;
    /// <summary>
    /// Wall-clock time between Update calls, taken from Time.realtimeSinceStartup, so it keeps
    /// running when timeScale is 0. On the first frame the previous value is 0, so it holds the
    /// whole time since startup.
    /// </summary>
    public float m_realDeltaTime;

    public float m_prevRealDeltaTime;
    /// <summary>
    /// Copied from Time.fixedDeltaTime in FixedUpdate while not paused. OnClick_Pause zeroes it,
    /// and FixedUpdate skips the copy while paused, so it stays 0 until resume.
    /// </summary>
    public float m_fixedDeltaTime;

    public int Count_SpeedHack;
    /// <summary>
    /// Running spawn counter for dungeon modes. It gives each spawned monster a unique
    /// Team_Position across waves.
    /// </summary>
    public int CreatedMonsterCount;

    /// <summary>
    /// True when the whole party is controlled together; Select_AllParty(false) clears it when a
    /// single hero is picked.
    /// </summary>
    public bool IsSelectAll = true;

    public bool IsSkillAuto;

    public GameObject HUDRoot;

    /// <summary>
    /// MyLeader is the unit whose team follows it and that receives tap targets. Selected_Hero is
    /// the unit the camera favours and that manual skills use. Set_Leader makes them the same unit,
    /// and Select_AllParty(false) clears Selected_Hero.
    /// </summary>
    public Unit MyLeader;
    public Unit Selected_Hero;
    public int Selected_Index = -1;

    /// <summary>
    /// Marker object that Set_EnemyTarget_Effect parents to the current target.
    /// TargetAttackObj_Height is raised to the target's height.
    /// </summary>
    public GameObject TargetAttackObj;
    public GameObject TargetAttackObj_Height;

    public List<PlayData_Friend> List_RaidFriends = new List<PlayData_Friend>();

    private ObscuredInt Get_TotalExp = (ObscuredInt)0;

    /// <summary>
    /// Battle tallies sent in every Stage_Result message. They are stored as ObscuredInt and cast
    /// to int at send time.
    /// </summary>
    public ObscuredInt User_StageDamage = (ObscuredInt)0;
    public ObscuredInt User_Monster_Kill_Count = (ObscuredInt)0;
    public ObscuredInt User_Boss_Kill_Count = (ObscuredInt)0;
    public ObscuredInt User_Hero_Dead_Count = (ObscuredInt)0;
    public ObscuredInt Count_DestroyGoldBox = (ObscuredInt)0;

    /// <summary>
    /// Stage_MonsterCount is set once to the number of "m" records in the stage file.
    /// Live_MonsterCount rises in Create_Monster and falls only for non-boss kills.
    /// </summary>
    public ObscuredInt Stage_MonsterCount = (ObscuredInt)0;
    public ObscuredInt Live_MonsterCount = (ObscuredInt)0;

    public HUDText Prefab_HudText;

    public Unit_Base Last_Target;

    public UILabel Txt_PlayTime;
    public MapInfo mapInfo;

    public Stage_State State;

    public bool IsLoadScene;

    public GameObject[] Obj_Walls;

    /// <summary>
    /// Seconds left, default 180. Start overrides it with PlaySecond for guild raids, and
    /// LateUpdate counts it down only in Colosseum, Guild_Raid and Guild_Battle. Only Guild_Raid
    /// acts when it passes zero.
    /// </summary>
    public ObscuredFloat Left_Time = (ObscuredFloat)180.0f;
    /// <summary>
    /// One more than the highest GroupIndex seen by Create_Monster in any zone so far. Example:
    /// groups 0 and 2 give 3. Create_ZoneMonster appends this many team entries each time.
    /// </summary>
    private int Max_MonsterTeam;

    public List<int> List_User_HeroDamage = new List<int>();

    /// <summary>
    /// None until a result is known. Set to Start by replay requests, Clear by Set_Stage_Clear and
    /// Fail by Set_Stage_Fail or by leaving the battle early.
    /// </summary>
    public StagePlay_Status StageStatus = StagePlay_Status.None;

    /// <summary>
    /// Play time in units of 1/100000 second. LateUpdate adds to NUser_PlayTime and subtracts the
    /// same truncated amount from the reverse value, so their sum stays 100000000, which
    /// Check_Hero_Stat requires. Example: DeltaTime 0.016 moves each by 1600.
    /// </summary>
    public int NUser_PlayTime;
    private int m_ReverseNUser_PlayTime = 100000000;

    public GameObject Prefab_DropBox;

    /// <summary>
    /// When true, Get_TeamList and Get_EnemyList keep only units on the asking unit's Battle_Line.
    /// </summary>
    public bool Use_BattleLayer;
    public GameObject UI_Battle;

    public UILabel Text_SetFog;
    public int Select_Fog;
    public double User_PlayTime;

    /// <summary>
    /// Last mode applied by Set_BossControl_Type. It is read there to undo the mode 2 stat bonus
    /// when leaving that mode.
    /// </summary>
    public int Boss_Control_Type;

    public UILabel Text_MapInfo;
    public TweenAlpha TW_MapInfo;

    public UILabel Text_LevelingInfo;

    /// <summary>
    /// 배틀 중 변수에 이용됨
    /// </summary>
    public ResultCode resultCode;
    /// <summary>
    /// Sum of message IDs still awaiting Result_Network. Senders add the returned ID, the callback
    /// subtracts it, and coroutines poll until it returns to 0 before loading scenes or showing
    /// results.
    /// </summary>
    public int NetworkStatus;

    /// <summary>
    /// Guard shared by Set_Stage_Clear and Set_Stage_Fail, so whichever runs first owns the ending
    /// and the other returns.
    /// </summary>
    public bool Is_StageClear_Process;


    #region = < Linking > =================================

    /// <summary>
    /// Checks for a live instance and reports false without one, unlike the delta-time accessors
    /// below, which read m_this directly.
    /// </summary>
    public static bool IsPause
    {
        get
        {
            if (m_this != null)
            {
                return m_this.m_isPause;
            }
            return false;
        }
    }

    /// <summary>
    /// Scene transition owned by the downloader singleton. Start and the warp coroutine play it, so
    /// that singleton has to exist when those run.
    /// </summary>
    public EMTransition Transition
    {
        get { return Manager_SceneDownloader.Instance.Transition; }
    }

    /// <summary>
    /// Reads m_this without a null check, so it works only while a Manager_Stage instance is alive.
    /// During pause it returns 0, which freezes everything that scales by it.
    /// </summary>
    public static float DeltaTime
    {
        get { return m_this.m_deltaTime; }
    }

    public static float RealDeltaTime
    {
        get { return m_this.m_realDeltaTime; }
    }

    public static float FixedDeltaTime
    {
        get { return m_this.m_fixedDeltaTime; }
    }

    /// <summary>
    /// The getter returns true. The setter writes through to the saved playing data only in Stage
    /// battles and is ignored in other modes.
    /// </summary>
    public bool IsAuto
    {
        get
        {
            return true;
        }
        set
        {
            if (Manager_Game.Instance.BattleType == Battle_Type.Stage)
            {
                Document.PlayingData.IsAuto = value;
            }
        }
    }

    public Battle_Type BattleType
    {
        get { return Manager_Game.Instance.BattleType; }
    }

    /// <summary>
    /// Counterpart of NUser_PlayTime. It starts at 100000000 and LateUpdate lowers it by the same
    /// amount the forward counter rises.
    /// </summary>
    public int ReverseNUser_PlayTime
    {
        get
        {

            return m_ReverseNUser_PlayTime;
        }

        set
        {
            m_ReverseNUser_PlayTime = value;
        }
    }

    /// <summary>
    /// Indexes List_ControlCameras by Selected_Camera. Start fills the list from Camera.main when
    /// it is empty, so reading this before that step fails.
    /// </summary>
    public Control_Camera ControlCamera
    {
        get { return List_ControlCameras[Selected_Camera]; }
    }

    public Camera GameCamera
    {
        get { return ControlCamera.camera; }
    }

    /// <summary>
    /// Forwards to the scene's MapInfo, which Start assigns. Test setup and offline PvP monster
    /// setup read hero indices and levels from it.
    /// </summary>
    public Test_Save_Data SaveData
    {
        get { return mapInfo.SaveData; }
    }

    #endregion

    #region = < Private Value > =================================

    /// <summary>
    /// Map objects alive in the current zone; Create_ZoneMapObject destroys and clears them before
    /// spawning the next zone's set.
    /// </summary>
    public List<Unit_MapObject>     List_MapObjects         = new List<Unit_MapObject>();
    /// <summary>
    /// Every spawned hero and monster in creation order, heroes first. Make_CampUnits prunes it,
    /// and Set_Stage_Clear walks it to stop all AI.
    /// </summary>
    public List<Unit> List_AllUnits = new List<Unit>();

    /// <summary>
    /// 혹시 쓸지도 모를 컨트롤 카메라 관리 리스트
    /// </summary>
    public List<Control_Camera>     List_ControlCameras     = new List<Control_Camera>();
    /// <summary>
    /// 스테이지 연출 쓰일까봐
    /// </summary>
    public List<Unit> List_ZoneEnemyUnits = new List<Unit>();
    /// <summary>
    /// Zone numbers in play order, read from the first line of the stage file. Current_Zone is a
    /// position in this list, not a zone number, so "zone_NNN" names use
    /// List_LinkZone[Current_Zone].
    /// </summary>
    public List<int>                List_LinkZone           = new List<int>();

    /// <summary>
    /// Assigned in Awake by the first instance; later instances see it set and destroy themselves.
    /// </summary>
    private static Manager_Stage m_this = null;

    #endregion

    #region = < Mono System > ================================

    public Manager_Stage()
    {
        
    }
    
    public void OnClick_CameraEffect()
    {
    }

    /// <summary>
    /// Returns allies of the unit. With battle layers it builds a new list of same-camp units
    /// sharing the unit's Battle_Line. Without layers it returns the shared check list itself, so a
    /// caller that modifies the result modifies manager state.
    /// </summary>
    public List<Unit> Get_TeamList(Unit unit)
    {
        if(Use_BattleLayer)
        {
            List<Unit> list_TeamUnits = new List<Unit>();
            List<Unit> checkUnits = null;
            if(unit.IsHero)
            {
                checkUnits = List_CheckHeroUnits;
            }
            else
            {
                checkUnits = List_CheckEnemyUnits;
            }

            for(int i=0; i<checkUnits.Count; i++)
            {
                if(checkUnits[i].Battle_Line == unit.Battle_Line)
                {
                    list_TeamUnits.Add(checkUnits[i]);
                }
            }

            return list_TeamUnits;
        }
        else
        {
            if (unit.IsHero)
            {
                return List_CheckHeroUnits;
            }
            return List_CheckEnemyUnits;
        }
        
    }

    /// <summary>
    /// Mirror of Get_TeamList for the opposing camp: a filtered copy by Battle_Line when layers are
    /// on, otherwise the live opposing check list.
    /// </summary>
    public List<Unit> Get_EnemyList(Unit unit)
    {
        if (Use_BattleLayer)
        {
            List<Unit> list_EnemyUnits = new List<Unit>();
            List<Unit> checkUnits = null;
            if (unit.IsHero)
            {
                checkUnits = List_CheckEnemyUnits;
            }
            else
            {
                checkUnits = List_CheckHeroUnits;
            }

            for (int i = 0; i < checkUnits.Count; i++)
            {
                if (unit.Battle_Line == checkUnits[i].Battle_Line)
                {
                    list_EnemyUnits.Add(checkUnits[i]);
                }
            }
            return list_EnemyUnits;
        }
        else
        {
            if (unit.IsHero)
            {
                return List_CheckEnemyUnits;
            }
            return List_CheckHeroUnits;
        }
    }

    public static Manager_Stage Instance
    {
        get { return m_this; }
    }

    #endregion

    #region = < Hero Team Function > ===================

    /// <summary>
    /// Builds the player's hero team from saved party data, adding rented friends' heroes in raids.
    /// It spawns each hero at the current zone's Start marker and groups heroes four per team with
    /// the first as leader. It reads List_LinkZone, so Load_Stage_MonsterData must run first.
    /// </summary>
    private void Init_HeroTeam()
    {
        Debug.LogWarning("Init_HeroTeam_RealData() : " + BattleType);

        // 1 이제 파티정보 로딩하기
        List<int> nTeamHeroArray = new List<int>();
        // Copies the party IDs into a new list, so appending friends' heroes does not alter the
        // saved Current_Team.
        nTeamHeroArray.AddRange(Document.PlayingData.Current_Team.List_HeroID);

        // Friends join in Boss_Raid outside test mode and in Guild_Raid always. Start resets every
        // guild-raid slot to -1 before this runs, so that branch finds no friends in guild raids.
        if ((IsTest == false && Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid) || 
            Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
        {
            for (int i = 0; i < Document.PlayingData.Raid_Rent_Friends.Length; i++)
            {
                // A slot of -1 or lower is empty. Each filled slot adds that friend's whole hero
                // list to the end and counts one more team.
                if (Document.PlayingData.Raid_Rent_Friends[i] >= 0)
                {
                    Debug.LogWarning("Document.PlayingData.Raid_Rent_Friends : " + i + " : " + Document.PlayingData.Raid_Rent_Friends[i]);

                    PlayData_Friend pfriend = Document.PlayingData.FindFriend_UserID(Document.PlayingData.Raid_Rent_Friends[i]);
                    List_RaidFriends.Add(pfriend);
                    nTeamHeroArray.AddRange(pfriend.List_TeamHeroIDs);

                    TeamCount++;
                }
            }
        }

        // 아군 유닛을 생성할 부모 객체
        GameObject[] objGroups = new GameObject[nTeamHeroArray.Count];
        

        // 유닛을 생성할 시작점
        Current_Control_Zone = Util.FindChild<Control_Zone>("Zones", string.Format("zone_{0:000}", List_LinkZone[Current_Zone]),true);

        GameObject objZone = Util.Find_ChildObject(Current_Control_Zone.transform, "Start");
        
        // When the stage file has no "s" line for this zone, a Start marker is made at the zone's
        // origin with identity rotation, so spawning still has a position.
        if (objZone == null)
        {
            objZone = new GameObject("Start");
            objZone.transform.parent = Current_Control_Zone.transform;
            objZone.transform.localPosition = Vector3.zero;
            objZone.transform.rotation = Quaternion.identity;
        }

        // 2 유닛 데이터 셋팅하기
        int nCount = nTeamHeroArray.Count;
        // 최대 유닛 수가 나옴

        Unit[] tempUnits = new Unit[nCount];
        
        for (int i = 0; i < tempUnits.Length; i++)
        {
            Unit_Hero hero = null;
            // Negative IDs are skipped. No unit is added for them, but later slots keep their own
            // index i as Team_Position.
            if (nTeamHeroArray[i] >= 0)
            {
                PlayData_Hero heroPlayData = null;
                // Raid heroes can belong to friends, so they are looked up among all known heroes;
                // otherwise only the player's own heroes are searched.
                if ((IsTest == false && Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid) ||
                    Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
                {
                    heroPlayData = Document.PlayingData.Find_AllHero(nTeamHeroArray[i]);
                }
                else
                {
                    heroPlayData = Document.PlayingData.Get_MYHero(nTeamHeroArray[i]);
                }

                Debug.Log(i + " : " + nTeamHeroArray[i]);
                // 0 번 인덱스부터 영웅을 생성한다.
                tempUnits[i] = GameObject.Instantiate(Manager_ResourceUnit.Instance.List_Prefab_Units[heroPlayData.Data.Prefab_Index], objZone.transform.position, objZone.transform.rotation) as Unit;

                tempUnits[i].transform.parent = GameObject.Find("01_Team_Hero").transform;
                objGroups[i] = tempUnits[i].gameObject;
                
                objGroups[i].transform.rotation = objZone.transform.rotation;
                Debug.Log(tempUnits[i].name);
                // Removes the prefab's generic Unit component; Unity applies the Destroy at the
                // end of the frame. The next line adds Unit_Hero to the same GameObject, so the
                // model stays and the behaviour is replaced.
                GameObject.Destroy(tempUnits[i]);
                // 아군인 경우
                hero = objGroups[i].AddComponent<Unit_Hero>();
                hero.IsHero = true;
                hero.PlayData = heroPlayData;
                hero.BattleData.Level = (ObscuredInt)heroPlayData.Hero_Level;
                hero.BattleData.Force = (ObscuredInt)heroPlayData.Force_Count;
                hero.BattleData.Super_Force = (ObscuredInt)heroPlayData.Special_Force_Count;

                // Both hold the same starting total, so the gain during the battle can later be
                // read as TotalExp minus Start_Total_Exp.
                hero.BattleData.Start_Total_Exp = (ObscuredInt)heroPlayData.TotalExp;
                hero.BattleData.TotalExp = (ObscuredInt)heroPlayData.TotalExp;

                
                hero.Data_Index = heroPlayData.Hero_Index;
                hero.Team_Position = i;
                hero.Camp = Unit_Camp.OurTeam;
                hero.Camp = (Unit_Camp)Max_CampIndex;
                List_AllUnits.Add(hero);
            }
        }

        // 팀을 묶음
        for (int i = 0; i < List_AllUnits.Count; i++)
        {
            Unit unit = List_AllUnits[i];
            int nTeamIndex = i / 4;
            Team_Information ti_info = null;
            // A team entry is created the first time its index is reached, so entries are appended
            // in order and Team_Index equals the list position.
            if (List_TeamInformations.Count < (nTeamIndex + 1))
            {
                ti_info = new Team_Information();
                ti_info.Team_Index = List_TeamInformations.Count;
                List_TeamInformations.Add(ti_info);
            }
            else
            {
                ti_info = List_TeamInformations[nTeamIndex];
            }
            List_AllUnits[i].Team_Index = nTeamIndex;
            

            // The first unit added to a team becomes its leader, and every later member points
            // MyLeader at it.
            if (ti_info.List_TeamUnits.Count == 0)
            {
                unit.IsLeader = true;
            }
            else
            {
                unit.MyLeader = ti_info.List_TeamUnits[0];
            }

            ti_info.Camp = (Unit_Camp)Max_CampIndex;
            ti_info.List_TeamUnits.Add(unit);
        }

        // Advanced after the heroes, so monsters created afterwards receive a different camp
        // number.
        Max_CampIndex++;
    }

    #endregion

    #region = < Function > ======================
    
    /// <summary>
    /// Keeps a single manager alive, runs the editor test cleanup, and disables the menu and chat
    /// buttons until Start finishes loading.
    /// </summary>
    void Awake()
    {
        IsInit = false;
        // A second manager removes itself after 0.1 s and leaves the existing singleton untouched.
        if(Manager_Stage.Instance != null)
        {
            Destroy(gameObject, 0.1f);
            return;
        }

        // 싱글톤
        m_this = this;
        IsLoadScene = true;

        // Both buttons must exist in the scene under these names. They stay disabled until Start
        // re-enables them after the intro.
        Btn_Menu = GameObject.Find("02_Button_MainMenu").GetComponent<UIButton>();
        Btn_Chat = GameObject.Find("03_Button_Chat").GetComponent<UIButton>();

        Btn_Chat.isEnabled = false;
        Btn_Menu.isEnabled = false;

        #region = < Stage Test Mode > =========================

        // A test scene is stripped of editor-placed units, monster groups, field events and Start
        // markers, because the stage file rebuilds all of them in Start.
        if (Manager_Game.Instance.IsTest)
        {
            IsTest = true;
            Manager_Game.Instance.m_CurrentState = Game_State.Test;

            Unit_Base[] destroyTargets = Component.FindObjectsOfType<Unit_Base>();

            for (int i = 0; i < destroyTargets.Length; i++)
            {
                Destroy(destroyTargets[i].gameObject);
            }

            // Deletes Group_000 until none is left, then moves to the next number, and stops at
            // the first number with no group. Example: with Group_000, Group_001 and Group_003
            // present, Group_003 survives because Group_002 is missing.
            int i2 = 0;
            string groupName = string.Format("Group_{0:000}", i2);

            GameObject objGroup = GameObject.Find(groupName);

            while (objGroup != null)
            {
                GameObject.DestroyImmediate(objGroup);

                groupName = string.Format("Group_{0:000}", i2);
                objGroup = GameObject.Find(groupName);

                if (objGroup == null)
                {
                    i2++;
                    groupName = string.Format("Group_{0:000}", i2);
                    objGroup = GameObject.Find(groupName);
                }
            }

            Field_Event[] eventsTargets = Component.FindObjectsOfType<Field_Event>();

            for (int i = 0; i < eventsTargets.Length; i++)
            {
                Destroy(eventsTargets[i].gameObject);
            }

            // Every Start marker is removed, one Find per pass, so the ones created from the
            // file's "s" lines are the only ones left.
            GameObject start = GameObject.Find("Start");
            while (start != null)
            {
                GameObject.DestroyImmediate(start.gameObject);
                start = GameObject.Find("Start");
                Debug.Log(start);
            }
        }

        #endregion

        #region = < Find Root Obj > ================================

        // Falls back to the "MainPanel" object when no root was assigned in the inspector.
        if (UIRootObj == null)
        {
            UIRootObj = GameObject.Find("MainPanel").gameObject;
        }

        #endregion

    }

    /// <summary>
    /// Runs the whole scene setup in order and yields at the points where other systems need a
    /// frame. The order matters: stage data before heroes, heroes and monsters before
    /// Make_CampUnits, and check lists before leader and AI setup.
    /// </summary>
    IEnumerator Start()
    {
        Count_SpeedHack = 0;
        // The transition is shown first so that loading happens behind it; Transition.Play near
        // the end opens it.
        Transition.gameObject.SetActive(true);

        #region = < Wait Download Check > ==============================

        // Polls once per frame until the downloader reports the scene loaded. Without a
        // downloader, Start only logs a warning and continues.
        if (Manager_SceneDownloader.Instance != null)
        {
            // 로딩이 끝날때까지 대기해준다.
            while (!Manager_SceneDownloader.Instance.IsLoad)
            {
                yield return 0;
            }
        }
        else
        {
            Debug.LogWarning("Manager_SceneDownloader Not Found!");
        }

        #endregion

        #region = < CameraTarget Object Check > =============================

        // Reuses a scene object named "CameraTarget" when present, otherwise creates an empty one.
        if(GameObject.Find("CameraTarget") == null)
        {
            CameraTarget = new GameObject("CameraTarget");
        }
        else
        {
            CameraTarget = GameObject.Find("CameraTarget").gameObject;
        }

        #endregion

        #region = < Get PlayingData Infomation > ==================================

        // In test state, the world, stage, difficulty, tower variation and battle type come from
        // the scene's MapInfo instead of the menu selection.
        mapInfo = FindObjectOfType<MapInfo>();
        
        if (Manager_Game.Instance.State == Game_State.Test)
        {
            Debug.LogWarning("Is Test Mode : " + mapInfo.BattleType);

            IsTest = true;
            Document.PlayingData.Selected_Leveling  = (int)mapInfo.Leveing;
            Document.PlayingData.Selected_World     = mapInfo.World_Index;
            Document.PlayingData.Selected_Stage     = mapInfo.Stage_Index;
            Document.PlayingData.Selected_Tower_Floor_Variation = mapInfo.Tower_Floor_Variation;

            Manager_Game.Instance.BattleType        = mapInfo.BattleType;
        }
        else
        {
            IsTest = false;
        }

        #endregion

        #region = < Check BattleType > ======================================

        // Maps the battle type to a control mode. Daily_Dungeon and Infinity_Dungeon match no case
        // and keep Control_Type None, so Game_SkillPlayType keeps its default 0.
        switch (Instance.BattleType)
        {
            case Battle_Type.Stage:
            case Battle_Type.Tower:
            case Battle_Type.Time_Attack:
                {
                    Control_Type = Battle_Control_Type.Control_SemiAuto;
                    if (Instance.BattleType == Battle_Type.Stage)
                    {
                        // The level key is world * 1000 + difficulty * 100 + stage. Example: world
                        // 2, difficulty 1, stage 3 gives "2103", the same number used for the
                        // stagedata file name.
                        DCLevels.begin((Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage).ToString());
                    }
                    break;
                }


            case Battle_Type.Boss_Raid:
            case Battle_Type.Guild_Raid:
                {
                    // Raids get a fixed fog range. The play-time label is blanked and detached so
                    // LateUpdate, which writes it only when it is non-null, stops updating it.
                    RenderSettings.fogStartDistance = 35.0f;
                    RenderSettings.fogEndDistance = 85.0f;

                    Control_Type = Battle_Control_Type.Control_Raid;
                    Txt_PlayTime.text = string.Empty;
                    Txt_PlayTime = null;
                    break;
                }


            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    Control_Type = Battle_Control_Type.Control_FullAuto;
                    break;
                }
        }

        switch (Control_Type)
        {
            case Battle_Control_Type.Control_SemiAuto:
                {
                    Game_SkillPlayType = 0;
                    break;
                }
            case Battle_Control_Type.Control_FullAuto:
                {
                    Game_SkillPlayType = 2;
                    break;
                }

            case Battle_Control_Type.Control_Raid:
                {
                    Game_SkillPlayType = 2;
                    break;
                }
        }

        yield return 0;

        #endregion

        #region = < Get StageData > ========================

        // Tutorial keeps its own game state; every other entry switches the game state to Battle
        // here.
        if (Manager_Game.Instance.State != Game_State.Tutorial)
        {
            // 한번 스테이지 데이터 가져오기
            Manager_Game.Set_State(Game_State.Battle);
        }

        // World index 80 is looked up as world 0. Worlds 70 and 110 look up nothing, so DataStage
        // keeps whatever value it already had.
        if (mapInfo.World_Index == 80)
        {
            DataStage = Document.Data.Find_Stage(Document.PlayingData.Selected_Leveling, 0, Document.PlayingData.Selected_Stage);
        }
        else if (mapInfo.World_Index == 70)
        {
            
        }
        else if (mapInfo.World_Index == 110)
        {
            
        }
        else
        {
            DataStage = Document.Data.Find_Stage(Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage);
        }

        #endregion

        #region = < Stags Small Infomation Setting > ================================================

        PlayData_Stage = Document.PlayingData.Last_StagePlay;
        // The number of drops left for the whole stage starts at the reward count stored for this
        // play, and Drop_Item_Check counts it down.
        Left_DropItemCount = PlayData_Stage.Reward_Count;
        switch (Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Stage:
                // Shows the world name and a 1-based stage number. Example: Stage_Index 4 gives
                // "WorldName-5".
                Text_MapInfo.text = string.Format("{0}-{1}", Document.Get_HashText_Name(Document.Data.Find_World(Instance.DataStage.World_Index)), (Instance.DataStage.Stage_Index + 1));
                Text_LevelingInfo.text = ((Stage_Level)Document.PlayingData.Selected_Leveling).ToString();
                break;

            case Battle_Type.Tower:
                Text_MapInfo.text = TranslateMessage.Format(Message_Translate.Info_TowerFloor, new object[] { (Document.PlayingData.Selected_Stage + 1) });
                Text_LevelingInfo.text = string.Empty;
                break;
            case Battle_Type.Daily_Dungeon:
                Text_MapInfo.text = string.Format("{0} [{1}]", TranslateMessage.Write(Message_Translate.요일던전), Util.Get_DayOfWeek(Document.PlayingData.Selected_Stage));
                Text_LevelingInfo.text = string.Empty;
                break;
            case Battle_Type.Time_Attack:

                // Time-attack titles come from the stage list at the selected index, so that list
                // must already hold the selection.
                Text_MapInfo.text = Document.PlayingData.List_TimeAttackStages[Document.PlayingData.Selected_Stage].Title;
                Text_LevelingInfo.text = string.Empty;
                break;
            case Battle_Type.Guild_Battle:
                break;
            case Battle_Type.Guild_Raid:
                // Clears every rented-friend slot to -1 before hero creation runs.
                for (int i = 0; i < Document.PlayingData.Raid_Rent_Friends.Length; i++)
                {
                    Document.PlayingData.Raid_Rent_Friends[i] = -1;
                }
                Data_Unit boss = Document.Data.Get_UnitData(Document.PlayingData.GuildRaidInfo.BossIdx);
                Text_LevelingInfo.text = string.Empty;
                Text_MapInfo.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드레이드명), Document.PlayingData.GuildRaidInfo.Title);
                break;
            case Battle_Type.Infinity_Dungeon:
                Text_MapInfo.text = TranslateMessage.Write(Message_Translate.표시_무한던전);
                Text_LevelingInfo.text = string.Empty;
                break;

            default:
                // Only this branch checks for a missing label; the named cases write to both
                // labels directly.
                if (Text_MapInfo != null)
                {
                    Text_MapInfo.text = string.Empty;
                    Text_LevelingInfo.text = string.Empty;
                }
                break;
        }

        #endregion

        #region = < Make ControlCamera Infomation > ========================

        // Registers the main camera's Control_Camera when none was assigned, so ControlCamera
        // resolves to index 0.
        if (List_ControlCameras.Count == 0)
        {
            List_ControlCameras.Add(Camera.main.GetComponent<Control_Camera>());
        }

        #endregion

        #region = < Read And Make StageMonster Database > ===============================

        // Must run before the heroes: it fills List_LinkZone, which the hero setup methods read,
        // and creates the Start markers from "s" lines.
        Load_Stage_MonsterData();

        #endregion

        #region = < Make Heroes > ===============================

        // Test scenes use MapInfo save data, tutorials use the fixed boss-raid party, and normal
        // battles use the player's party.
        if (IsTest)
        {
            Init_HeroTeam_Test();
        }
        else if (Manager_Game.Instance.State == Game_State.Tutorial)
        {
            Set_Tutorial();
        }
        else
        {
            Init_HeroTeam();
        }

        #endregion

        #region = < Init BattleUI > ================================

        // The battle UI is set up once the hero units exist and before any monsters are spawned.
        Manager_BattleUI.Instance.Init(this);
        State = Stage_State.Play;

        #endregion

        #region = < Make Monsters - InfinityMode / Not InfinityMode > ================================

        if(BattleType == Battle_Type.Infinity_Dungeon || BattleType == Battle_Type.Daily_Dungeon)
        {
            // Dungeon modes hand the monster records to the spawner as waves and always use
            // zone_000. Its camera rotation is applied here because Create_ZoneMonster, which
            // normally does this, is skipped.
            Stage_Spawnner.Instance.Init_Data(Monster_Spawn_Type.Wave, List_Waves.Count, List_StageMonsters, List_Patterns, List_Waves);
            Current_Control_Zone = Util.FindChild<Control_Zone>("Zones", string.Format("zone_{0:000}", 0), true);
            ControlCamera.TrackingCamera.Camera_Rotation = new Vector3(0, Current_Control_Zone.RotateY, 0);
            ControlCamera.TrackingCamera.RotateTo = new Vector3(0, Current_Control_Zone.RotateY, 0);
            Current_Control_Zone.AwakeZone();
            List_ZoneEnemyUnits.Clear();
            Invoke("Triggers_Off", 0.01f);
        }
        else
        {
            Create_ZoneMonster(List_LinkZone[Current_Zone]);
        }
        // Map objects for the first linked zone are created in every mode, after the monsters.
        Create_ZoneMapObject(List_LinkZone[Current_Zone]);

        #endregion
        
        // Splits List_AllUnits into the hero and enemy check lists. The leader, TeamCenter and
        // Selected_Hero steps below all read those lists or the team list.
        Make_CampUnits();
        // The first unit of team 0 leads at the start; in normal battles that is the first created
        // hero.
        MyLeader = List_TeamInformations[0].List_TeamUnits[0];
        Calc_TeamCenter();
        Init_TeamCenter();

        // Sets per-mode camera limits; the default case applies TrackingCamera.Init. C# allows
        // default before later cases, and matching still happens by value.
        switch (Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    ControlCamera.TrackingCamera.Set_Camera(7, 13, 12, 18);
                    break;
                }
            default:
                {
                    ControlCamera.TrackingCamera.Init();
                    break;
                }
            case Battle_Type.Time_Attack:
                {
                    ControlCamera.TrackingCamera.Set_Camera(6.0f, 12.0f, 6.0f, 15.0f);
                    break;
                }
            case Battle_Type.Boss_Raid:
                {
                    ControlCamera.TrackingCamera.Set_Camera(10, 16, 20, 26);
                    // Boss raid stage index 4 overrides the raid camera with wider limits.
                    if (Document.PlayingData.Selected_Stage == 4)
                    {
                        ControlCamera.TrackingCamera.Set_Camera(12, 18, 24, 30);
                    }
                    break;
                }
            case Battle_Type.Guild_Raid:
                {
                    ControlCamera.TrackingCamera.Set_Camera(10, 16, 20, 26);
                    // Guild raids replace the default 180-second Left_Time with the raid's
                    // configured play time.
                    Left_Time = Document.PlayingData.GuildRaidInfo.PlaySecond;
                    break;
                }
        }

        Selected_Hero = List_CheckHeroUnits[0];

        // Waits one frame before the UI reads hero state and before offsets are applied.
        yield return 0;

        Manager_BattleUI.Instance.Set_UI();
        Manager_BattleUI.Instance.Set_SkillTypeSystem();

        // Set_Leader makes the first hero both MyLeader and Selected_Hero, then every living hero
        // takes its formation offset.
        Set_Leader(List_CheckHeroUnits[0]);
        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
            {
                continue;
            }
            List_CheckHeroUnits[i].Set_OffsetPosition(true);
        }

        #region = < Make AI Equip > ========================

        // Skill type 3 turns off movement AI and skill AI for every living hero except the leader.
        if (Game_SkillPlayType == 3)
        {
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                if (List_CheckHeroUnits[i] != MyLeader)
                {
                    List_CheckHeroUnits[i].IsAI = false;
                    List_CheckHeroUnits[i].IsSkillAI = false;
                }
            }
        }
        else if (IsAuto)
        {
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsAI = true;
                // With skill type 1 the leader keeps manual skills, while movement AI is still on
                // for every living hero.
                if (Game_SkillPlayType == 1 && List_CheckHeroUnits[i] == MyLeader)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsSkillAI = true;
            }
        }
        else
        {
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsAI = false;
                List_CheckHeroUnits[i].IsSkillAI = false;
            }
        }

        #endregion

        Manager_BattleUI.Instance.Set_AllParty();


        #region = < Zone Init > =================================

        // Every zone in the scene is initialised, including zones not in the link list.
        Control_Zone[] zoneObjs = FindObjectsOfType<Control_Zone>();
        for (int i = 0; i < zoneObjs.Length; i++)
        {
            zoneObjs[i].Init();
        }

        #endregion
        

        // From here on Load_Scene, OnClick_GoMainMenu and OnClick_GoWorldMap accept requests; they
        // are blocked while this flag is true.
        IsLoadScene = false;
        Manager_Resource.Instance.MakeResource();

        yield return new WaitForSeconds(0.1f);

        // Marks setup complete 0.1 s after resources are made; party selection works only after
        // this point.
        IsInit = true;

        #region = < Scripting Event > =================================

        // Runs the battle-entry script to completion, when one exists, before the transition
        // opens.
        if (Manager_Script.Instance.Check_Script(Script_Part_Type.전투진입))
        {
            yield return StartCoroutine(Manager_Script.Instance.Check_Script_Play(Script_Part_Type.전투진입));
        }

        #endregion

        #region = < Start Animation > ===============================

        Transition.Play();
        yield return new WaitForSeconds(0.5f);

        #endregion

        #region = < Play BGM > =============================

        // Background music is chosen per battle type. Stage worlds 0 to 4 each have a fixed track,
        // and higher worlds reuse the boss track.
        switch(Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Boss_Raid:
            case Battle_Type.Guild_Raid:
                {
                    Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_50_BOSS);
                    break;
                }
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_60_PVP);
                    break;
                }
            case Battle_Type.Tower:
                {
                    Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_06_INTRO);
                    break;
                }
            case Battle_Type.Daily_Dungeon:
                {
                    Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_07_SHIP);
                    break;
                }
            case Battle_Type.Stage:
                {
                    if (Document.PlayingData.Selected_World == 0)
                    {
                        Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_01_FOREST);
                    }
                    else if (Document.PlayingData.Selected_World == 1)
                    {
                        Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_02_DESERT);
                    }
                    else if (Document.PlayingData.Selected_World == 2)
                    {
                        Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_03_SNOWFIELD);
                    }
                    else if (Document.PlayingData.Selected_World == 3)
                    {
                        Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_04_LAVAFIELD);
                    }
                    else if (Document.PlayingData.Selected_World == 4)
                    {
                        Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_07_SHIP);
                    }
                    else
                    {
                        Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_50_BOSS);
                    }

                    break;
                }
        }


        #endregion

        yield return new WaitForSeconds(0.5f);

        // Menu and chat become usable only after the intro and music delays.
        Btn_Chat.isEnabled = true;
        Btn_Menu.isEnabled = true;

        #region = < 전투 시작 처리 > =================================

        // Tutorial battles wait for the tutorial coroutine to finish, then start with pausing
        // disabled.
        if (Manager_Game.Instance.State == Game_State.Tutorial)
        {
            if(Manager_Game.Instance.State == Game_State.Tutorial)
            {
                yield return StartCoroutine(PopupContents_Tutorial_BossRaid.Instance.Start_Tutorial());
                Set_StartGame();
                CanPause = false;
            }
        }
        else
        {
            // Stage, Tower and Time_Attack start at once. Every other mode runs the one-second
            // countdown in Progress_Battle_Counter, which calls Set_StartGame itself.
            switch (Manager_Game.Instance.BattleType)
            {
                case Battle_Type.Stage:
                case Battle_Type.Tower:
                case Battle_Type.Time_Attack:
                    Set_StartGame();
                    CanPause = true;
                    ControlCamera.TrackingCamera.enabled = true;
                    break;

                default:
                    Progress_Battle_Counter();
                    break;

            }
            
        }

        #endregion

        if (BattleType == Battle_Type.Boss_Raid)
        {
            // Boss raid labels are filled here, after monsters exist, because the title uses the
            // first enemy unit's data.
            Text_LevelingInfo.text = ((Stage_Level)Document.PlayingData.Selected_Leveling).ToString();
            Text_MapInfo.text = string.Format(TranslateMessage.Write(Message_Translate.표시_보스레이드_명),
                                            Document.Get_HashText_Name(List_CheckEnemyUnits[0].UnitData));
        }
        if(TW_MapInfo != null)
        {
            TW_MapInfo.enabled = true;
            TW_MapInfo.PlayForward();
        }
        // Passives are applied to every hero, and to enemies only in PvP modes where enemies are
        // heroes too.
        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            List_CheckHeroUnits[i].Check_Passive_Skill();
        }
        switch(Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                for(int i = 0; i < List_CheckEnemyUnits.Count; i ++)
                {
                    List_CheckEnemyUnits[i].Check_Passive_Skill();
                }
                break;
        }
        // Both calls are delayed by 0.01 s so the field events and zone enemies created this frame
        // exist when they run.
        Invoke("Triggers_Off", 0.01f);
        Invoke("CheckScenario", 0.01f);
    }

    /// <summary>
    /// Finds the lowest HP among zone enemies that are present and not waiting, and sends it with a
    /// scenario request. With no such enemy the value sent is int.MaxValue.
    /// </summary>
    void CheckScenario()
    {
        int lowEnergy = int.MaxValue;
        for(int i =0; i < List_ZoneEnemyUnits.Count; i ++)
        {
            if(List_ZoneEnemyUnits[i] != null && !List_ZoneEnemyUnits[i].IsWait)
            {
                if(lowEnergy > List_ZoneEnemyUnits[i].BattleData.HP)
                {
                    lowEnergy = List_ZoneEnemyUnits[i].BattleData.HP;
                }
            }
        }

        SendGetScenario(lowEnergy);
    }

    /// <summary>
    /// Sends nothing while any message is pending, so a scenario request never overlaps another
    /// request.
    /// </summary>
    void SendGetScenario(int value)
    {
        if(NetworkStatus > 0)
        {
            return;
        }
        NetworkStatus += Instance.NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Scenario, Result_Network, value);
    }

    /// <summary>
    /// Zone Event 오브젝트들은 비활성화 시킨다.
    /// </summary>
    private void Triggers_Off()
    {
        // Collects zone-warp events into List_Triggers and then deactivates every field event.
        // Dead_Enemy and the targeting code switch them back on later.
        Field_Event[] events = FindObjectsOfType<Field_Event>();
        for (int i = 0; i < events.Length; i++)
        {
            if (events[i].Type == Event_Type.Zone_Warp)
            {
                // The zone number comes from the parent object's name. Example: a parent named
                // "zone_003" gives Substring(5) = "003", parsed as 3. A parent named any other way
                // makes int.Parse throw.
                events[i].Zone_Index = int.Parse(events[i].transform.parent.name.Substring("zone_".Length));
                List_Triggers.Add(events[i]);
            }

            events[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Prunes null units and dead non-heroes from List_AllUnits, re-splits the rest into the two
    /// check lists, and has each hero rebuild its enemy information. The warp coroutine calls it
    /// again after each zone spawns.
    /// </summary>
    void Make_CampUnits()
    {
        for (int i = 0; i < List_AllUnits.Count; i++)
        {
            if (List_AllUnits[i] == null)
            {
                List_AllUnits.RemoveAt(i);
                // Decrementing i after RemoveAt makes the next pass read the element that shifted
                // into the removed slot.
                i--;
                continue;
            }

            if (List_AllUnits[i].IsDead == true &&
                List_AllUnits[i].IsHero != true)
            {
                List_AllUnits.RemoveAt(i);
                i--;
                continue;
            }

        }

        // Both lists are cleared and refilled, so dead heroes stay in the hero list while dead
        // enemies drop out.
        List_CheckHeroUnits.Clear();
        List_CheckEnemyUnits.Clear();
        // 전투 정보를 나누어 담기
        for (int i = 0; i < List_AllUnits.Count; i++)
        {
            if (List_AllUnits[i].IsHero)
            {
                List_CheckHeroUnits.Add(List_AllUnits[i]);
            }
            else
            {
                List_CheckEnemyUnits.Add(List_AllUnits[i]);
            }
        }

        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i] != null)
            {
                List_CheckHeroUnits[i].Create_ListEnemyInfos();
            }
        }
    }

    /// <summary>
    /// 파티 발동 코루틴.
    /// </summary>
    private void Progress_Battle_Counter()
    {
        switch(Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:

                // PvP modes run the camera's PvP intro each tick and keep tracking off until the
                // countdown ends.
                ControlCamera.Play_PvP();
                ControlCamera.TrackingCamera.enabled = false;
                break;
        }

        // 배틀 시작 연출을 시작함
        Manager_BattleUI.Instance.Set_Battle_CounterStep(Battle_Counter_Step);
        Battle_Counter_Step++;
        if (Battle_Counter_Step < 5)
        {
            Invoke("Progress_Battle_Counter", 1.0f);
        }
        else
        {
            Set_StartGame();
            CanPause = true;
            ControlCamera.TrackingCamera.enabled = true;
        }
    }

    private void Set_StartGame()
    {
        // 모든 준비가 되었고 전투 시작
        IsStart = true;

    }

    /// <summary>
    /// Applies a boss-fight control mode to every living hero. Mode 2 adds 0.3 attack speed and 1.0
    /// skill cooldown factor, and leaving mode 2 removes them again. Mode 3 forces RunAway, and the
    /// other modes release it. Requesting the current mode returns at once, so the bonus is never
    /// stacked.
    /// </summary>
    public void Set_BossControl_Type(int nType)
    {
        if(nType == Boss_Control_Type)
        {
            return;
        }
        switch (nType)
        {
            case 0:
                for (int i = 0; i < List_CheckHeroUnits.Count; i++)
                {
                    if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                    {
                        continue;
                    }
                    if (Boss_Control_Type == 2)
                    {
                        // The bonus is undone only when the previous mode was 2, so switching
                        // between 0, 1 and 3 never changes stats.
                        Unit_Stat stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                        stat.AttackSpeed -= 0.3f;
                        stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                        stat.SkillCooltimeFactor -= 1.0f;
                    }
                    if (List_CheckHeroUnits[i].Current_State == Unit_State.RunAway)
                    {
                        List_CheckHeroUnits[i].Set_Force_State(Unit_State.Release_RunAway);
                    }
                }
                break;
            case 1:
                for (int i = 0; i < List_CheckHeroUnits.Count; i++)
                {
                    if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                    {
                        continue;
                    }
                    if (Boss_Control_Type == 2)
                    {
                        Unit_Stat stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                        stat.AttackSpeed -= 0.3f;
                        stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                        stat.SkillCooltimeFactor -= 1.0f;
                    }
                    if (List_CheckHeroUnits[i].Current_State == Unit_State.RunAway)
                    {
                        List_CheckHeroUnits[i].Set_Force_State(Unit_State.Release_RunAway);
                    }
                }
                break;
            case 2:
                for (int i = 0; i < List_CheckHeroUnits.Count; i++)
                {
                    if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                    {
                        continue;
                    }
                    Unit_Stat stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                    stat.AttackSpeed += 0.3f;
                    stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                    stat.SkillCooltimeFactor += 1.0f;
                    if (List_CheckHeroUnits[i].Current_State == Unit_State.RunAway)
                    {
                        List_CheckHeroUnits[i].Set_Force_State(Unit_State.Release_RunAway);
                    }
                }
                break;
            case 3:
                for (int i = 0; i < List_CheckHeroUnits.Count; i++)
                {
                    if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                    {
                        continue;
                    }
                    if (Boss_Control_Type == 2)
                    {
                        Unit_Stat stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                        stat.AttackSpeed -= 0.3f;
                        stat = List_CheckHeroUnits[i].BattleData.Last_Stat;
                        stat.SkillCooltimeFactor -= 1.0f;
                    }
                    List_CheckHeroUnits[i].Set_Force_State(Unit_State.RunAway);
                }
                break;
        }
        Boss_Control_Type = nType;
    }

    /// <summary>
    /// 모든 동료를 선택하거나 리더 한명만 선페
    /// </summary>
    public void Select_AllParty(bool isSelect)
    {
        if (Instance.IsInit == false)
        {
            return;
        }
        Debug.Log("Select_AllParty!! : " + isSelect,this);
        IsSelectAll = isSelect;

        if (Manager_BattleUI.Instance.Effect_Button_Party != null)
        {
            Manager_BattleUI.Instance.Effect_Button_Party.SetActive(IsSelectAll);
        }
        if (IsSelectAll)
        {
            if (Game_SkillPlayType != 2)
            {
                Game_SkillPlayType = 0;
            }
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsControl = false;
            }
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                Set_Leader(List_CheckHeroUnits[i]);
                break;
            }
        }
        else
        {
            Selected_Hero = null;
            Game_SkillPlayType = 1;
            
        }
        Manager_BattleUI.Instance.Set_AllParty();
        Manager_BattleUI.Instance.Set_SkillTypeSystem();
    }
    #endregion

    #region = < MapObject > ==============================

    /// <summary>
    /// Destroys the previous zone's map objects, then creates the next run of records for the given
    /// zone number from the front of List_StageMapObjects.
    /// </summary>
    private void Create_ZoneMapObject(int zoneIndex)
    {
        Debug.LogWarning("Create MapObjects : " + zoneIndex);

        for(int i = 0; i < List_MapObjects.Count; i ++)
        {
            if(List_MapObjects[i] != null)
            {
                Destroy(List_MapObjects[i].gameObject);
            }
        }

        List_MapObjects.Clear();

        // Zone에 해당하는 맵 오브젝트들을 모두 생성합니다.
        for (int i = 0; i < List_StageMapObjects.Count; i--, i++)
        {
            // The loop header runs i-- then i++, which leaves i at 0, so each pass reads the first
            // remaining record and RemoveAt(0) consumes it. The loop stops at the first record for
            // another zone or when the list is empty.
            if (List_StageMapObjects[i].Zone != zoneIndex)
            {
                break;
            }
            Create_MapObject(List_StageMapObjects[i]);
            // 리스트에서 생성한 정보를 제거합니다.
            List_StageMapObjects.RemoveAt(i);
        }
    }

    /// <summary>
    /// The same Index selects both the Data_MapObject row and the prefab slot in
    /// List_Prefab_MapObjects. Zone_Index records the link-list position Current_Zone, not the zone
    /// number.
    /// </summary>
    private void Create_MapObject(Data_StageMapObject dataStageMap)
    {
        Data_MapObject mapObjectData = Document.Data.Find_MapObject(dataStageMap.Index);
        Debug.Log("dataStageMap.Index : " + dataStageMap.Index);
        Unit_MapObject newMapObject = GameObject.Instantiate(Manager_ResourceUnit.Instance.List_Prefab_MapObjects[dataStageMap.Index],
                                                            dataStageMap.Position,
                                                            dataStageMap.Rotation) as Unit_MapObject;
        newMapObject.Init(mapObjectData);
        newMapObject.Zone_Index = Current_Zone;
        List_MapObjects.Add(newMapObject);
    }

    #endregion

    #region = < Monster > =====================================

    /// <summary>
    /// Activates the given zone, points the camera along its RotateY, and spawns its monsters from
    /// the front of List_StageMonsters. It then appends monster team entries and gives each enemy
    /// its team as MyGroup. Triggers_Off runs 0.01 s later to hide the new field events.
    /// </summary>
    private void Create_ZoneMonster(int zoneIndex)
    {
        Debug.Log(zoneIndex);
        Current_Control_Zone = Util.FindChild<Control_Zone>("Zones", string.Format("zone_{0:000}", zoneIndex), true);

        ControlCamera.TrackingCamera.Camera_Rotation = new Vector3(0, Current_Control_Zone.RotateY, 0);
        ControlCamera.TrackingCamera.RotateTo = new Vector3(0, Current_Control_Zone.RotateY, 0);
        Current_Control_Zone.AwakeZone();
        List_ZoneEnemyUnits.Clear();

        // Zone에 해당하는 몬스터들을 모두 생성합니다.
        for (int i = 0; i < List_StageMonsters.Count; i--, i++)
        {
            // Same front-consumption as the map objects: i stays at 0 and each matching record is
            // spawned and removed. The loop stops at the first record of another zone.
            if (List_StageMonsters[i].Zone != zoneIndex)
            {
                break;
            }
            // 몬스터를 하나 찾았으므로 생성합니다.
            Create_Monster(List_StageMonsters[i], null);
            // 리스트에서 생성한 정보를 제거합니다.
            List_StageMonsters.RemoveAt(i);
        }

        // Enemy team entries start after everything already in the list. Example: 1 hero team and
        // Max_MonsterTeam 3 give entries 1 to 3, and a unit in group 2 joins entry 2 + 1 = 3.
        int tempTeamCount = List_TeamInformations.Count;
        for (int i = 0; i < Max_MonsterTeam; i++)
        {
            Team_Information ti_info = new Team_Information();
            ti_info.Team_Index = List_TeamInformations.Count;
            ti_info.Camp = (Unit_Camp)Max_CampIndex;
            List_TeamInformations.Add(ti_info);
        }
        

        for (int i = 0; i < List_ZoneEnemyUnits.Count; i++)
        {
            Unit unit = List_ZoneEnemyUnits[i];
            List_TeamInformations[List_ZoneEnemyUnits[i].Team_Index + tempTeamCount].List_TeamUnits.Add(unit);
        }

        // Every team not in camp OurTeam gets each member's MyGroup extended with the whole member
        // list, the member included. This loop covers all non-OurTeam entries, not only those
        // added for this zone.
        for (int i = 0; i < List_TeamInformations.Count; i++)
        {
            if(List_TeamInformations[i].Camp == Unit_Camp.OurTeam)
            {
                continue;
            }
            for (int j = 0; j < List_TeamInformations[i].List_TeamUnits.Count; j++)
            {
                List_TeamInformations[i].List_TeamUnits[j].MyGroup.AddRange(List_TeamInformations[i].List_TeamUnits);
            }
        }

        Invoke("Triggers_Off", 0.01f);
    }

    #endregion

    #region = < Scene Management > ===========================================

    /// <summary>
    /// Closes chat and starts the warp coroutine only when another linked zone follows. In the last
    /// zone it logs an error and changes nothing.
    /// </summary>
    public void Set_NextZone()
    {
        Manager_Chatting.Instance.OnClick_Close();
        if ((Current_Zone + 1) < List_LinkZone.Count)
        {
            State = Stage_State.Warp;
            StartCoroutine(Set_NextZone_Process());
        }
        else
        {
            Debug.LogError("Set_NextZone", this);
        }
    }

    /// <summary>
    /// Pauses the battle and loads the scene once. Later calls are ignored while IsLoadScene is
    /// true, and Start clears that flag only after setup.
    /// </summary>
    private void Load_Scene(string sceneName, Game_State state)
    {
        if (IsLoadScene == false)
        {
            m_isPause = true;
            Debug.LogWarning("Load Scene : " + sceneName);
            IsLoadScene = true;
            Manager_Game.Instance.Load_Scene(sceneName, state);
        }
    }

    /// <summary>
    /// Leaves to the main menu with a menu path. A battle still at None or Start is first reported
    /// as failed, and the scene load waits until every pending network message has been answered.
    /// </summary>
    private IEnumerator GoMainMenu_WorldMap_Process()
    {
        List<string> menuString = new List<string>();

        // The first path entry is fixed, and the battle-type switch below adds the second. Battle
        // types without a case send the single entry.
        menuString.Add("7");
        Manager_Sound.Instance.PlayBGM(SOUND_BGM.None);
        // Restores normal time in case the battle was paused or slowed when the player left.
        Time.timeScale = 1.0f;
        if (StageStatus == StagePlay_Status.None ||
            StageStatus == StagePlay_Status.Start)
        {
            StageStatus = StagePlay_Status.Fail;
            //Send Battle Result
            NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Result, Result_Network, Document.PlayingData.Last_StagePlay.StagePlayID, StageStatus,
                                                                (int)User_StageDamage, (int)User_Monster_Kill_Count, (int)User_Boss_Kill_Count, (int)User_Hero_Dead_Count, NUser_PlayTime, (int)Count_DestroyGoldBox);
        }

        switch (Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Stage:
                menuString.Add("0");
                break;

            case Battle_Type.Boss_Raid:
            case Battle_Type.Guild_Raid:
                menuString.Add("0");
                break;

            case Battle_Type.Colosseum:
                menuString.Add("3");
                break;

            case Battle_Type.Tower:
                menuString.Add("4");
                break;

            case Battle_Type.Time_Attack:
                menuString.Add("6");
                break;

            case Battle_Type.Daily_Dungeon:
                menuString.Add("7");
                break;

            case Battle_Type.Guild_Battle:
                menuString.Add("9");
                break;
        }

        while (NetworkStatus > 0)
        {
            yield return 0;
        }

        Manager_Game.Instance.Load_Scene("Scene_MainMenu", Game_State.MainMenu, menuString.ToArray());
    }

    /// <summary>
    /// Same early-exit report and network wait as the world-map path, but it loads the main menu
    /// without a menu path.
    /// </summary>
    private IEnumerator GoMainMenu_Process()
    {
        Manager_Sound.Instance.PlayBGM(SOUND_BGM.None);
        Time.timeScale = 1.0f;
        if (StageStatus == StagePlay_Status.None ||
            StageStatus == StagePlay_Status.Start)
        {
            StageStatus = StagePlay_Status.Fail;
            //Send Battle Result
            NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Result, Result_Network, Document.PlayingData.Last_StagePlay.StagePlayID, StageStatus,
                                                                (int)User_StageDamage, (int)User_Monster_Kill_Count, (int)User_Boss_Kill_Count, (int)User_Hero_Dead_Count, NUser_PlayTime, (int)Count_DestroyGoldBox);
        }

        while (NetworkStatus > 0)
        {
            yield return 0;
        }

        Manager_Game.Instance.Load_Scene("Scene_MainMenu", Game_State.MainMenu);
    }

    // 존 이동 프로세스
    /* 1. 존이 이동한다 > flip
     * 2. 모두 전진
     * 3. 다시 열린다 > flip
     * 
     */
    private IEnumerator Set_NextZone_Process()
    {
        // The transition closes with the flip curve before anything moves, and the second Play
        // near the end reopens it.
        Transition.SetFlipCurve();
        Transition.Play();

        // The previous zone's monster group objects are destroyed while the screen is covered.
        for(int i = 0; i < List_EnemyGroupObjs.Count; i ++)
        {
            Destroy(List_EnemyGroupObjs[i].gameObject);
        }

        List_EnemyGroupObjs.Clear();

        State = Stage_State.Warping;
        // Warping blocks other state changes for the one second the closing transition takes.
        yield return new WaitForSeconds(1.0f);

        // Uses the zone name before Current_Zone is advanced, so it is the zone being left that
        // goes to sleep.
        string zoneName = string.Format("zone_{0:000}", (List_LinkZone[Current_Zone]));
        GameObject zoneObj = GameObject.Find(zoneName);
        Current_Control_Zone = zoneObj.GetComponent<Control_Zone>();
        Current_Control_Zone.SleepZone();
        // 맵 이동
        Current_Zone++;
        // Current_Zone has just been advanced; Set_NextZone made sure a next entry exists in
        // List_LinkZone.
        Current_Control_Zone = Util.FindChild<Control_Zone>("Zones", string.Format("zone_{0:000}", (List_LinkZone[Current_Zone])), true);
        Debug.Log(Current_Control_Zone.name);
        Current_Control_Zone.AwakeZone();

        // 맵 로딩 대기
        while (Current_Control_Zone.IsLoad == false)
        {
            // Waits frame by frame until the new zone reports it has loaded; hero placement needs
            // its Start marker.
            yield return 0;
        }

        // 유닛들 재이동
        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i] == null ||
                List_CheckHeroUnits[i].IsDead)
            {
                continue;
            }

            // Navigation is switched off while each living hero is placed directly on the new
            // Start marker. The second loop switches it back on after monsters and map objects
            // exist.
            List_CheckHeroUnits[i].Control_Move.Set_NavEnable(false);
            GameObject startObj = Util.Find_ChildObject(Current_Control_Zone.transform, "Start");

            List_CheckHeroUnits[i].transform.rotation = startObj.transform.rotation;
            List_CheckHeroUnits[i].transform.position = startObj.transform.position;

            List_CheckHeroUnits[i].Set_OffsetPosition(true);
            List_CheckHeroUnits[i].Set_UnitColor_LightMap();
            Debug.LogWarning("맵이동 후 패시브 다시 적용");
            // Passives are applied again after every warp for each living hero.
            List_CheckHeroUnits[i].Check_Passive_Skill();
        }

        // 유닛 정리
        Create_ZoneMonster(List_LinkZone[Current_Zone]);
        // Monsters, then map objects, then Make_CampUnits, so heroes rebuild their enemy
        // information with the new zone's units included.
        Create_ZoneMapObject(List_LinkZone[Current_Zone]);
        Make_CampUnits();

        yield return new WaitForSeconds(0.1f);

        Calc_TeamCenter();

        // The camera target is placed 3 units in front of the leader, then Init_TeamCenter moves
        // TeamCenter and CameraTarget onto the leader.
        CameraTarget.transform.position = MyLeader.transform.position + MyLeader.transform.forward * 3.0f;
        Init_TeamCenter();


        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i] == null ||
                List_CheckHeroUnits[i].IsDead)
            {
                continue;
            }

            List_CheckHeroUnits[i].Control_Move.Set_NavEnable(true);
        }

        // The per-zone kill counter restarts, because Dead_Enemy compares it with the new zone's
        // enemy count.
        Zone_Enemy_Dead_Count = 0;

        Transition.SetFlipCurve();
        Transition.Play();

        yield return new WaitForSeconds(1.0f);

        yield return 0;

        // Play resumes only after the opening transition's second plus one frame; then each living
        // hero may move, the leader idles and the others follow it.
        State = Stage_State.Play;

        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i] == null ||
                List_CheckHeroUnits[i].IsDead)
            {
                continue;
            }
            List_CheckHeroUnits[i].Control_Move.CanMove = true;

            if (List_CheckHeroUnits[i] == MyLeader)
            {
                List_CheckHeroUnits[i].Set_Next_State(Unit_State.Idle);
            }
            else
            {
                List_CheckHeroUnits[i].Set_Next_State(Unit_State.Follow_Leader);
            }
        }

        // Clears the warp flag and asks for the new zone's scenario 0.01 s later, once the new
        // enemies exist.
        IsNextZoneProcess = false;
        Invoke("CheckScenario", 0.01f);
    }

    #endregion

    #region = < Create Monster > ==================================

    /// <summary>
    /// 몬스터 스테이지 생성
    /// </summary>
    public void Create_Monster(Data_StageMonster data, Transform trans)
    {
        // Looks up the unit data first. When it has no prefab (Prefab_Index -1), the index is
        // rounded down to a multiple of 10 and the lookup repeats. Example: 1234 becomes 1230. The
        // record itself is changed, so later readers see 1230.
        Data_Unit dUnit = Document.Data.Get_UnitData(data.Unit_Index);
        if(dUnit.Prefab_Index == -1)
        {
            data.Unit_Index = data.Unit_Index / 10 * 10;
        }

        Unit unit = GameObject.Instantiate(Manager_ResourceUnit.Instance.List_Prefab_Units[Document.Data.Get_UnitData(data.Unit_Index).Prefab_Index]) as Unit;
        // Units with the same GroupIndex share one parent, "Group_NNN" (group 4 gives
        // "Group_004"), under "02_Team_Enemy". The first unit of a group creates the parent and
        // its field event.
        string groupName = string.Format("Group_{0:000}", data.GroupIndex);

        GameObject objGroup = GameObject.Find(groupName);
        if (objGroup == null)
        {
            objGroup = new GameObject(groupName);
            List_EnemyGroupObjs.Add(objGroup);
            objGroup.transform.parent = GameObject.Find("02_Team_Enemy").transform;
            objGroup.transform.localPosition = new Vector3(0, 0, 0);

            // A group whose first record has an Event_Index other than -1 gets a Field_Event
            // carrying that index, registered for Find_Trigger.
            if (data.Event_Index != -1)
            {
                Field_Event fEvent = objGroup.AddComponent<Field_Event>();
                fEvent.Trigger_Index = data.Event_Index;
                List_Triggers.Add(fEvent);
            }

        }
        unit.transform.parent = objGroup.transform;


        // Raid bosses get Unit_Boss and all other monsters Unit_Enemy. The prefab's own Unit
        // component is then destroyed so only the specific behaviour remains.
        Unit enemyUnit = null;
        if (data.UnitType == Stage_Unit_Type.Enemy_Raid_Boss)
        {
            enemyUnit = unit.gameObject.AddComponent<Unit_Boss>();
        }
        else
        {
            enemyUnit = unit.gameObject.AddComponent<Unit_Enemy>();
        }

        GameObject.Destroy(unit);
        enemyUnit.IsEnemy = true;

        switch(Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    // In networked PvP, the nth enemy created in the zone takes the opponent's nth
                    // hero data. This relies on units being created in the same order as the
                    // opponent's hero list.
                    if (Manager_Network.Instance.IsNetwork)
                    {
                        // 팀
                        enemyUnit.PlayData = Document.PlayingData.Find_AllHero(Document.PlayingData.PVP_Friend.List_TeamHeroIDs[List_ZoneEnemyUnits.Count]);
                        enemyUnit.BattleData.Force = (ObscuredInt)enemyUnit.PlayData.Force_Count;
                        enemyUnit.BattleData.Super_Force = (ObscuredInt)enemyUnit.PlayData.Special_Force_Count;
                    }
                    break;
                }
        }

        enemyUnit.UnitType = data.UnitType;
        // Unit types numbered 2 or higher in Stage_Unit_Type can use skills; stage and raid bosses
        // are also flagged as bosses.
        if ((int)enemyUnit.UnitType >= 2)
        {
            enemyUnit.IsSkill = true;
        }
        if (enemyUnit.UnitType == Stage_Unit_Type.Enemy_Stage_Boss ||
            enemyUnit.UnitType == Stage_Unit_Type.Enemy_Raid_Boss)
        {
            enemyUnit.IsBoss = true;
        }

        // The record's level is written to both the unit and its battle data in one assignment.
        enemyUnit.BattleData.Level = (ObscuredInt)(enemyUnit.Level = (ObscuredInt)data.Level);
        enemyUnit.Data_Index = data.Unit_Index;
        enemyUnit.Team_Index = data.GroupIndex;
        enemyUnit.Trigger_Index = data.Trigger_Index;
        enemyUnit.Event_Index = data.Event_Index;
        // Grows Max_MonsterTeam so Create_ZoneMonster appends enough team entries for every group
        // index seen so far.
        if (enemyUnit.Team_Index >= Max_MonsterTeam)
        {
            Max_MonsterTeam = enemyUnit.Team_Index + 1;
        }


        // A null transform uses the file's position and rotation; a spawner can pass its own
        // transform to place the unit there instead.
        if (trans == null)
        {
            enemyUnit.transform.position = (Vector3)data.Position;
            enemyUnit.transform.rotation = data.Rotation;
        }
        else
        {
            enemyUnit.transform.position = trans.position;
            enemyUnit.transform.rotation = trans.rotation;
        }
        enemyUnit.transform.localScale = new Vector3(data.Scale, data.Scale, data.Scale);

        // Team_Position indexes every hero's List_EnemyInfos. Dungeons use a running counter so
        // positions stay unique across waves, while zones use the order within the zone.
        if (BattleType == Battle_Type.Infinity_Dungeon || BattleType == Battle_Type.Daily_Dungeon)
        {
            enemyUnit.Team_Position = CreatedMonsterCount;
            CreatedMonsterCount++;
        }
        else
        {
            enemyUnit.Team_Position = List_ZoneEnemyUnits.Count;
        }

        enemyUnit.Power_Factor = data.Power_Factor;
        enemyUnit.HP_Factor = data.HP_Factor;
        enemyUnit.Zone_Index = Current_Zone;

        enemyUnit.Camp = (Unit_Camp)Max_CampIndex;
        enemyUnit.Battle_Line = data.Battle_Line;
        // Units on a battle line other than -1 use battle layer index 1.
        if(enemyUnit.Battle_Line != -1)
        {
            enemyUnit.Battle_Layer_Index = 1;
        }
        List_AllUnits.Add(enemyUnit);
        List_ZoneEnemyUnits.Add(enemyUnit);
        // Dungeon spawns arrive mid-battle after Make_CampUnits has run, so they join the enemy
        // check list here, initialise at once and show a spawn effect.
        if(BattleType == Battle_Type.Infinity_Dungeon || BattleType == Battle_Type.Daily_Dungeon)
        {
            List_CheckEnemyUnits.Add(enemyUnit);
            enemyUnit.Init(false);   // its info rows, which the units on the check list read by its Team_Position this frame
            Manager_Effect.Create_Effect_Position(Effect_Type.Effect_065_몬스터생성, enemyUnit.transform.position);
        }
        // Counts every spawned monster, bosses included; Dead_Enemy lowers it only for non-bosses.
        Live_MonsterCount++;
    }

    #endregion

    #region = < Revive > ========================

    /// <summary>
    /// 전체 부활
    /// </summary>
    private void Revive_Hero_All()
    {
        // Every dead hero in the check list is reset at Vector3.zero; living heroes are untouched.
        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i].IsDead)
            {
                List_CheckHeroUnits[i].Reset(Vector3.zero); // 모두 부활
            }
        }
    }

    /// <summary>
    /// 해당 슬롯의 영웅을 부활시킨다.
    /// </summary>
    /// <param name="nHeroIndex"></param>
    private void Revive_Hero(int nHeroIndex)
    {
    }

    /// <summary>
    /// 몬스터 부활
    /// </summary>
    /// <param name="nMonsterIndex"></param>
    private void Revive_Monster(int nMonsterIndex)
    {

    }

    #endregion

    #region = < Parse MapData StageData File > =======================

    /// <summary>
    /// Builds the stagedata file name from the battle type and current selection, loads it as a
    /// TextAsset from Resources, and parses it line by line. It fills List_LinkZone, zone settings,
    /// Start and End markers, the monster and map-object records, and the pattern and wave lists.
    /// </summary>
    private void Load_Stage_MonsterData()
    {
        if (IsTest)
        {
            Debug.LogWarning("IsTest!!");
            mapInfo = FindObjectOfType<MapInfo>();
            Document.PlayingData.Selected_Leveling = (int)mapInfo.Leveing;
            Document.PlayingData.Selected_World = mapInfo.World_Index;
            Document.PlayingData.Selected_Stage = mapInfo.Stage_Index;
        }
        
        string str_fileName = string.Empty;

        switch(Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Stage:
                // Example: world 2, difficulty 1, stage 3 gives 2103 and "stagedata_2103". The
                // {0:0000} format pads to four digits, so world 0 stage 5 gives "stagedata_0005".
                str_fileName = string.Format("stagedata_{0:0000}", Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage);
                break;

            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                str_fileName = "stagedata_60000";
                break;

            case Battle_Type.Tower:
                // Tower names add the floor variation. Example: world 0, stage 12, variation 3
                // gives "stagedata_0012_03".
                str_fileName = string.Format("stagedata_{0:0000}_{1:00}", Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Stage, Document.PlayingData.Selected_Tower_Floor_Variation);
                break;

            case Battle_Type.Boss_Raid:
                {
                    if (Manager_Game.Instance.State == Game_State.Tutorial)
                    {
                        str_fileName = "stagedata_90000";
                    }
                    else
                    {
                        str_fileName = string.Format("stagedata_{0:0000}", Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage);
                    }
                    break;
                }


            case Battle_Type.Guild_Raid:
                {
                    str_fileName = string.Format("stagedata_{0:0000}", Document.PlayingData.Selected_World * 1000 + Document.PlayingData.GuildRaidInfo.StageIndex);
                    break;
                }

            case Battle_Type.Time_Attack:
                {
                    str_fileName = string.Format("stagedata_{0:0000}", Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Stage);
                    break;
                }
            case Battle_Type.Daily_Dungeon:
                {
                    str_fileName = string.Format("stagedata_{0:0000}", Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage);
                    break;
                }

            case Battle_Type.Infinity_Dungeon:
                {
                    str_fileName = string.Format("stagedata_{0:0000}", Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage);
                    break;
                }
        }

        Debug.Log("Load_Stage_Monster() : " + str_fileName);

        Debug.Log("Load File Name : " + str_fileName);

        // A name with no matching resource leaves loadedFile null, and the next line then fails.
        TextAsset loadedFile = (TextAsset)Resources.Load(str_fileName, typeof(TextAsset));
        
        string[] line = loadedFile.text.Split('\n');

        // Stops before the last element. When the file ends with a newline, that element is the
        // empty text after it.
        for (int i = 0; i < line.Length - 1; i++)
        {
            string lineString = line[i];
            Debug.Log(i + " : " + lineString);
            // The first line is a comma-separated list of zone numbers in play order. Example:
            // "0,1,3" sets List_LinkZone to 0, 1, 3.
            if (i == 0)
            {
                string[] dataArray = lineString.Split(',');
                for (int j = 0; j < dataArray.Length; j++)
                {
                    List_LinkZone.Add(int.Parse(dataArray[j]));
                }
                continue;
            }

            string[] split = lineString.Split('/');

            // "z/zone/rotateY[/lightmap/fog/unitColor]": sets the zone's camera yaw and, when more
            // than three fields exist, its lightmap index, fog colour and unit colour.
            if (split[0] == "z") // 존 연결
            {
                Control_Zone zone = Util.FindChild<Control_Zone>("Zones", string.Format("zone_{0:000}", int.Parse(split[1])),true);

                // 카메라 회전값
                zone.RotateY = float.Parse(split[2]);

                // 라이트맵/Fog/유닛컬러 Control 추가
                if (split.Length > 3)
                {
                    zone.LightMapIndex = int.Parse(split[3]);
                    zone.FogColor = Util.Parse_Color(split[4]);
                    zone.Unit_Color = Util.Parse_Color(split[5]);
                }
            }
            else if (split[0] == "o") // MapObject를 정의함
            {
                Debug.LogWarning(lineString);
                Data_StageMapObject dataStageMonster = new Data_StageMapObject();
                dataStageMonster.Zone = int.Parse(split[1]);
                dataStageMonster.Index = int.Parse(split[2]);
                dataStageMonster.Level = int.Parse(split[3]);
                dataStageMonster.Position = Util.getVector3(split[4]);
                Debug.LogWarning(split[5]);
                dataStageMonster.Rotation = Util.getQuaterion(split[5]);
                List_StageMapObjects.Add(dataStageMonster);
            }
            else if (split[0] == "s") // 시작 위치
            {
                GameObject zoneObj = GameObject.Find(string.Format("zone_{0:000}", int.Parse(split[1]))).gameObject;
                GameObject startObj = new GameObject("Start");
                startObj.transform.parent = zoneObj.transform;
                startObj.transform.position = Util.getVector3(split[2]);
                startObj.transform.rotation = Util.getQuaterion(split[3]);

            }
            else if (split[0] == "p") // 다음 존 위치
            {
                GameObject zoneObj = GameObject.Find(string.Format("zone_{0:000}", int.Parse(split[1]))).gameObject;
                GameObject startObj = new GameObject("End");
                startObj.transform.parent = zoneObj.transform;
                startObj.transform.position = Util.getVector3(split[2]);
                
                // 트리거 ic 추가
                Field_Event eventObj = startObj.AddComponent<Field_Event>();
                eventObj.Type = Event_Type.Zone_Warp;

                Control_Effect ce = Manager_Effect.Create_Effect_Transform(Effect_Type.Effect_011_포탈, startObj.transform, Vector3.one);
                ce.transform.parent = startObj.transform;
            }
            else if (split[0] == "m") // 몬스터
            {
                // "m" records read: 1 zone, 2 group, 3 unit index, 4 level, 5 power factor, 6
                // position, 7 rotation, 8 scale, 9 unit type name, 10 trigger, 11 event, 12 battle
                // line, and optionally 13 HP factor.
                Data_StageMonster dataStageMonster = new Data_StageMonster();
                dataStageMonster.Zone = int.Parse(split[1]);
                dataStageMonster.GroupIndex = int.Parse(split[2]);
                dataStageMonster.Unit_Index = int.Parse(split[3]);
                dataStageMonster.Level = int.Parse(split[4]);
                dataStageMonster.Power_Factor = float.Parse(split[5]);
                dataStageMonster.Position = Util.getVector3(split[6]);
                dataStageMonster.Rotation = Util.getQuaterion(split[7]);
                dataStageMonster.Scale = float.Parse(split[8]);
                // The unit type is parsed from its enum name, so the text in field 9 must match a
                // Stage_Unit_Type member exactly.
                dataStageMonster.UnitType = (Stage_Unit_Type)System.Enum.Parse(typeof(Stage_Unit_Type), split[9]);

                dataStageMonster.Event_Index = int.Parse(split[11]);

                dataStageMonster.Trigger_Index = int.Parse(split[10]);
                dataStageMonster.Battle_Line = int.Parse(split[12]);
                if (split.Length >= 14)
                {
                    dataStageMonster.HP_Factor = float.Parse(split[13]);
                }
                // In PvP modes each record is replaced by a hero, chosen by how many records were
                // already added. Offline it is a random hero of the same grade from the test save
                // data; online it is the opponent's hero in that slot.
                switch (Manager_Game.Instance.BattleType)
                {
                    case Battle_Type.Colosseum:
                    case Battle_Type.Guild_Battle:
                        {
                            
                                PlayData_Hero enemyPlayData = null;
                                PlayData_Hero findEnemyPlayData = null;
                                if (!Manager_Network.Instance.IsNetwork)
                                {
                                    Data_Unit unitData = Document.Data.Get_UnitData(SaveData.Hero_Index[List_StageMonsters.Count]);

                                    dataStageMonster.Unit_Index = Document.Instance.Get_Test_RandomHero(unitData.Grade);
                                    dataStageMonster.Level = SaveData.Hero_Level[List_StageMonsters.Count];
                                }
                                else
                                {
                                    findEnemyPlayData = Document.PlayingData.Find_AllHero(Document.PlayingData.PVP_Friend.List_TeamHeroIDs[List_StageMonsters.Count]);
                                    dataStageMonster.Unit_Index = findEnemyPlayData.Data.Hero_Index;
                                    dataStageMonster.Level = findEnemyPlayData.Hero_Level;
                                }
                            
                            

                            

                            break;
                        }
                }
                List_StageMonsters.Add(dataStageMonster);
            }
            else if(split[0] == "d")
            {
                // "d" lines give a pattern name in field 2 for the dungeon spawner.
                List_Patterns.Add(split[2]);
            }
            else if(split[0] == "w")
            {
                Debug.Log("Split Length : " + split.Length);
                Debug.Log("Split Length : " + split.Length);
                Debug.Log("Split Length : " + split.Length);
                Debug.Log("Split Length : " + split.Length);
                Debug.Log("Split Length : " + split.Length);
                // Field 0 is the tag and the last field is skipped. Example: "w/3/5/8/" splits
                // into w, 3, 5, 8 and an empty last field, and adds 3, 5, 8.
                for (int j = 1; j < split.Length - 1; j++)
                {
                    List_Waves.Add(int.Parse(split[j]));
                }
            }
        }

        // The total kept here is compared with Enemy_Dead_Count to decide stage clear and is used
        // by the final-zone drop rule.
        Stage_MonsterCount = List_StageMonsters.Count;

    }

    #endregion

    /// <summary>
    /// One UI message fires the given skill slot on every living hero; Set_Hero_Skill still checks
    /// each hero's cooldown.
    /// </summary>
    public void OnClick_Hero_Skill(UIMessage msg)
    {
        int skillIndex = msg.Value;
        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if(List_CheckHeroUnits[i] != null && !List_CheckHeroUnits[i].IsDead)
            {
                Set_Hero_Skill(i, skillIndex);
            }
        }
    }

    private void FixedUpdate()
    {
        // While paused the copy is skipped, so the value zeroed by OnClick_Pause stays at 0.
        if (IsPause) { return; }

        m_fixedDeltaTime = Time.fixedDeltaTime;
    }

    private void Update()
    {

        // Copied every frame even while paused; with timeScale 0, Unity reports a zero deltaTime
        // anyway.
        m_deltaTime = Time.deltaTime;

        m_realDeltaTime = Time.realtimeSinceStartup - m_prevRealDeltaTime;
        m_prevRealDeltaTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Runs only after the battle starts and while not paused. It counts down the time limit, moves
    /// CameraTarget, and advances play time and TeamCenter until the stage is cleared.
    /// </summary>
    private void LateUpdate()
    {
        if (IsStart == false)
        {
            return;
        }

        if (IsPause) { return; }

        switch (BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Raid:
            case Battle_Type.Guild_Battle:
                {
                    Left_Time -= m_deltaTime;
                    break;
                }
        }

        // When a guild raid's time runs out, the battle ends as a clear unless a clear or fail
        // result is already set.
        if (Left_Time < 0 && BattleType == Battle_Type.Guild_Raid)
        {
            if (StageStatus == StagePlay_Status.Clear || StageStatus == StagePlay_Status.Fail)
            {

            }
            else
            {
                Set_Stage_Clear();
                return;
            }

        }
        switch(BattleType)
        {
            case Battle_Type.Boss_Raid:
            case Battle_Type.Guild_Raid:
                {
                    // In raids the camera target drifts toward TeamCenter only while the first
                    // zone enemy, the boss, is alive.
                    if (List_ZoneEnemyUnits[0] != null && !List_ZoneEnemyUnits[0].IsDead)
                    {
                        CameraTarget.transform.position = Vector3.Slerp(CameraTarget.transform.position, TeamCenter.transform.position, 0.5f * DeltaTime);
                    }
                    break;
                }
            default:
                {
                    if (Selected_Hero != null)
                    {
                        if (StageStatus == StagePlay_Status.Clear)
                        {
                            // After a clear the camera target moves quickly toward the selected
                            // hero, at 5 * DeltaTime per frame.
                            CameraTarget.transform.position = Vector3.Slerp(CameraTarget.transform.position, Selected_Hero.transform.position, 5.0f * DeltaTime);
                        }
                        else
                        {
                            switch (Manager_Game.Instance.BattleType)
                            {
                                case Battle_Type.Colosseum:
                                case Battle_Type.Guild_Battle:
                                    {
                                        CameraTarget.transform.position = Vector3.Slerp(CameraTarget.transform.position, TeamCenter.transform.position, 0.5f * DeltaTime);
                                        break;
                                    }
                                default:
                                    {
                                        // The follow speed grows with the selected hero's speed.
                                        // Example: a navigation speed of 3 gives 0.5 + 3 / 3 = 1.5
                                        // times DeltaTime.
                                        CameraTarget.transform.position = Vector3.Lerp(CameraTarget.transform.position, TeamCenter.transform.position, (0.5f + Selected_Hero.Control_Move.Get_NavVelocity().magnitude / 3.0f) * DeltaTime);
                                        break;
                                    }
                            }
                        }
                    }
                    break;
                }
        }

        // Play time stops counting once the stage is cleared, so the reported time covers only the
        // fight.
        if (StageStatus == StagePlay_Status.Clear)
        {
            return;
        }
        User_PlayTime += DeltaTime;
        // Example: DeltaTime 0.0167 gives (int)1670; the same amount is subtracted below, so the
        // sum check in Check_Hero_Stat holds.
        NUser_PlayTime += (int)(DeltaTime * 100000);
        ReverseNUser_PlayTime -= (int)(DeltaTime * 100000);

        Calc_TeamCenter();

        if (Txt_PlayTime != null)
        {
            // Shows seconds with two decimals. Example: NUser_PlayTime 1234567 gives 12.34567,
            // shown as "12.35".
            Txt_PlayTime.text = string.Format("{0:F2}", (float)(NUser_PlayTime * 0.00001f));
        }
        Left_BossStanceChange -= DeltaTime;
    }

    /// <summary>
    /// Places TeamCenter and CameraTarget on the leader's position. The PvP switch case currently
    /// does nothing.
    /// </summary>
    private void Init_TeamCenter()
    {

        switch (Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    break;
                }
        }


        CameraTarget.transform.position = MyLeader.transform.position;
        TeamCenter.transform.position = MyLeader.transform.position;
    }

    // 유닛들이 어그로 이상의 거리를 벗어나지 못하도록 설정해준다.
    private void Calc_TeamCenter()
    {
        // Picks the centring rule by battle type: hero-only for dungeons, heroes plus enemies for
        // PvP, boss-based for boss raids, and leader-weighted for everything else.
        switch(Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Infinity_Dungeon:
            case Battle_Type.Daily_Dungeon:
                {
                    Calc_TeamCenter_Team();
                    break;
                }
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    Calc_TeamCenter_PVP();
                    break;
                }
            case Battle_Type.Boss_Raid:
                {
                    Calc_TeamCenter_Boss();
                    break;
                }
            default:
                {
                    Calc_TeamCenter_Normal();
                    break;
                }
        }
    }

    /// <summary>
    /// Centres on the first zone enemy, or on the midpoint between it and its target, and zooms by
    /// their distance over 24. Example: a distance of 12 gives zoom 0.5. With no first enemy
    /// nothing changes.
    /// </summary>
    private void Calc_TeamCenter_Boss()
    {
        Vector3 center = Vector3.zero;
        int count = 0;

        if (List_ZoneEnemyUnits[0] != null)
        {
            center += List_ZoneEnemyUnits[0].transform.position;
            count = 1;
            if(List_ZoneEnemyUnits[0].Target_Enemy != null)
            {
                center += List_ZoneEnemyUnits[0].Target_Enemy.transform.position;
                count = 2;
            }

            TeamCenter.transform.position = center / count;
            ControlCamera.TrackingCamera.SetZoom(List_ZoneEnemyUnits[0].Distance_Enemy / 24.0f);
        }

    }

    /// <summary>
    /// Averages living heroes and living, non-waiting enemies. Rotation follows the selected hero,
    /// and zoom comes from the farthest unit divided by 24. With no selected hero it returns after
    /// placing the centre.
    /// </summary>
    private void Calc_TeamCenter_PVP()
    {
        Vector3 center = Vector3.zero;
        int count = 0;
        float maxDist = 0;

        // 우리편의 무게 중심을 구한다.
        for (int k = 0; k < List_CheckHeroUnits.Count; k++)
        {
            if (List_CheckHeroUnits[k] == null || List_CheckHeroUnits[k].IsDead)
            {
                continue;
            }

            count++;
            center += List_CheckHeroUnits[k].transform.position;
        }

        // 몬스터의 무게 중심을 구한다.
        for (int k = 0; k < List_CheckEnemyUnits.Count; k++)
        {
            if (List_CheckEnemyUnits[k] == null || List_CheckEnemyUnits[k].IsDead || List_CheckEnemyUnits[k].IsWait)
            {
                continue;
            }

            count++;
            center += List_CheckEnemyUnits[k].transform.position;
        }

        if (count > 0)
        {
            // 전체 무게 중심을 구한다.
            TeamCenter.transform.position = center / count;
        }

        // 카메라의 방향을 구한다.
        if (Selected_Hero == null)
        {
            return;
        }
        TeamCenter.transform.rotation = Selected_Hero.transform.rotation;

        // 거리를 구한다.
        // 유닛거리가 기준이 됩니다.
        for (int k = 0; k < List_CheckHeroUnits.Count; k++)
        {
            if (List_CheckHeroUnits[k] == null || List_CheckHeroUnits[k].IsDead)
            {
                continue;
            }

            float l_dist = Vector3.Distance(TeamCenter.transform.position, List_CheckHeroUnits[k].transform.position);
            if (l_dist > maxDist)
            {
                maxDist = l_dist;
            }
        }

        for (int k = 0; k < List_ZoneEnemyUnits.Count; k++)
        {
            if (List_ZoneEnemyUnits[k] == null || List_ZoneEnemyUnits[k].IsDead || List_ZoneEnemyUnits[k].IsWait)
            {
                continue;
            }

            float l_dist = Vector3.Distance(TeamCenter.transform.position, List_ZoneEnemyUnits[k].transform.position);
            if (l_dist > maxDist)
            {
                maxDist = l_dist;
            }
        }

        // A single counted unit gives no useful spread, so a fixed distance of 2.5 is used, giving
        // zoom 2.5 / 24.
        if (count == 1) { maxDist = 2.5f; }

        ControlCamera.TrackingCamera.SetZoom(maxDist / 24.0f);
    }

    /// <summary>
    /// Same as the PvP rule but counts only living heroes for both the centre and the spread.
    /// </summary>
    private void Calc_TeamCenter_Team()
    {
        Vector3 center = Vector3.zero;
        int count = 0;
        float maxDist = 0;

        // 우리편의 무게 중심을 구한다.
        for (int k = 0; k < List_CheckHeroUnits.Count; k++)
        {
            if (List_CheckHeroUnits[k] == null || List_CheckHeroUnits[k].IsDead)
            {
                continue;
            }

            count++;
            center += List_CheckHeroUnits[k].transform.position;
        }

        if (count > 0)
        {
            // 전체 무게 중심을 구한다.
            TeamCenter.transform.position = center / count;
        }

        // 카메라의 방향을 구한다.
        if (Selected_Hero == null)
        {
            return;
        }
        TeamCenter.transform.rotation = Selected_Hero.transform.rotation;

        // 거리를 구한다.
        // 유닛거리가 기준이 됩니다.
        for (int k = 0; k < List_CheckHeroUnits.Count; k++)
        {
            if (List_CheckHeroUnits[k] == null || List_CheckHeroUnits[k].IsDead)
            {
                continue;
            }

            float l_dist = Vector3.Distance(TeamCenter.transform.position, List_CheckHeroUnits[k].transform.position);
            if (l_dist > maxDist)
            {
                maxDist = l_dist;
            }
        }


        if (count == 1) { maxDist = 2.5f; }

        ControlCamera.TrackingCamera.SetZoom(maxDist / 24.0f);
    }

    /// <summary>
    /// Averages living heroes plus one extra copy of the selected hero, or of the leader when none
    /// is selected, then moves the centre 4 units forward along TeamCenter's facing. Zoom uses the
    /// spread divided by 14, or by 4 while the selected hero is speeding up.
    /// </summary>
    private void Calc_TeamCenter_Normal()
    {
        Vector3 center = Vector3.zero;
        int count = 0;
        float maxDist = 0;

        // 우리편의 무게 중심을 구한다.
        for (int k = 0; k < List_CheckHeroUnits.Count; k++)
        {
            if (List_CheckHeroUnits[k] == null || List_CheckHeroUnits[k].IsDead)
            {
                continue;
            }

            count++;
            center += List_CheckHeroUnits[k].transform.position;
        }

        // 거리를 구한다.
        // 유닛거리가 기준이 됩니다.
        for (int k = 0; k < List_CheckHeroUnits.Count; k++)
        {
            if (List_CheckHeroUnits[k] == null || List_CheckHeroUnits[k].IsDead)
            {
                continue;
            }

            // Distances are measured from TeamCenter's position before this frame's update, so the
            // spread lags the centre by one frame.
            float l_dist = Vector3.Distance(TeamCenter.transform.position, List_CheckHeroUnits[k].transform.position);
            if (l_dist > maxDist)
            {
                maxDist = l_dist;
            }
        }

        Unit usedUnit = null;

        if (MyLeader != null)
        {
            TeamCenter.transform.rotation = MyLeader.transform.rotation;
            usedUnit = MyLeader;
        }

        if (Selected_Hero != null)
        {
            usedUnit = Selected_Hero;
            // 카메라의 방향을 구한다.
            TeamCenter.transform.rotation = Selected_Hero.transform.rotation;
        }
        // Counting the selected hero a second time pulls the centre toward it. Example: three
        // living heroes plus the selected one give count 4, with that hero weighted twice.
        if (usedUnit != null)
        {
            center += usedUnit.transform.position;
            count++;

        }

        Vector3 targetPosition = TeamCenter.transform.position;
        if (count > 0)
        {
            // 전체 무게 중심을 구한다.
            targetPosition = center / count;
            targetPosition += TeamCenter.transform.forward * 4.0f;
        }


        // Eases toward the target at DeltaTime * 4 per frame, so with DeltaTime 0 during pause the
        // centre does not move.
        TeamCenter.transform.position = Vector3.Slerp(TeamCenter.transform.position, targetPosition, DeltaTime * 4.0f);

        if (count == 1) { maxDist = 2.5f; }
        if (Selected_Hero != null && Selected_Hero.Control_Move.IsSpeedUp)
        {
            ControlCamera.TrackingCamera.SetZoom(maxDist / 4.0f);
        }
        else
        {
            ControlCamera.TrackingCamera.SetZoom(maxDist / 14.0f);
        }
        // Map-warp movement overrides the zoom set above with a fixed 0.3.
        if (Selected_Hero != null && Selected_Hero.Current_State == Unit_State.Move_MapWarp)
        {
            ControlCamera.TrackingCamera.SetZoom(0.3f);
        }
    }

    // 스킬을 발동시키는 이벤트
    private void Set_Hero_Skill(int nHeroIndex, int nSkill)
    {
        // Fires a skill only when the battle has started, is not paused, the hero is alive, and
        // that skill's cooldown is zero or below.
        if (IsStart == false || IsPause) { return; }
        if (List_CheckHeroUnits[nHeroIndex] == null || List_CheckHeroUnits[nHeroIndex].IsDead)
        {
            return;
        }

        if (List_CheckHeroUnits[nHeroIndex].BattleData.List_Skill_CoolTime[nSkill] > 0.0f)
        {
            return;
        }

        List_CheckHeroUnits[nHeroIndex].Set_Skill_Attack(nSkill);
    }

    /// <summary>
    /// Builds the fixed tutorial party, hides the menu and chat buttons, and sets the tutorial
    /// character icon. Lookups search under this object's own name.
    /// </summary>
    private void Set_Tutorial()
    {
        Init_HeroTeam_Tutorial_BossRaid();

        Util.FindChild(name, "02_Button_MainMenu").gameObject.SetActive(false);
        Util.FindChild(name, "03_Button_Chat").gameObject.SetActive(false);

        UITexture icon = Util.FindChild(name, "Texture_Tutorial_Character").GetComponent<UITexture>();
        Manager_Icon.Instance.Set_Resource_Icon(icon, "char_00006.png", 0, 0);
    }

    private void Init_HeroTeam_Tutorial_BossRaid()
    {
        // Fixed unit data indices for the twelve tutorial heroes, all spawned at level 30 with
        // bare play data.
        int[] arrHeroID = new int[] { 3, 2, 522, 532, 420, 472, 550, 493, 440, 430, 450, 43 };
        int nCount = arrHeroID.Length;
        // 아군 유닛을 생성할 부모 객체
        GameObject[] objGroups = new GameObject[arrHeroID.Length];

        // 유닛을 생성할 시작점
        Current_Control_Zone = Util.FindChild<Control_Zone>("Zones", string.Format("zone_{0:000}", List_LinkZone[Current_Zone]), true);

        GameObject objZone = Util.Find_ChildObject(Current_Control_Zone.transform, "Start");

        if (objZone == null)
        {
            objZone = new GameObject("Start");
            objZone.transform.parent = Current_Control_Zone.transform;
            objZone.transform.localPosition = Vector3.zero;
            objZone.transform.rotation = Quaternion.identity;
        }

        // 2 유닛 데이터 셋팅하기

        // 최대 유닛 수가 나옴

        Unit[] tempUnits = new Unit[nCount];
        for (int i = 0; i < nCount; i++)
        {
            Data_Unit data_Unit = Document.Data.Get_UnitData(arrHeroID[i]);
            // 0 번 인덱스부터 영웅을 생성한다.
            tempUnits[i] = GameObject.Instantiate(Manager_ResourceUnit.Instance.List_Prefab_Units[data_Unit.Prefab_Index], objZone.transform.position, objZone.transform.rotation) as Unit;
            tempUnits[i].transform.parent = GameObject.Find("01_Team_Hero").transform;
            objGroups[i] = tempUnits[i].gameObject;
            objGroups[i].transform.rotation = objZone.transform.rotation;

            GameObject.Destroy(tempUnits[i]);
            // 아군인 경우
            Unit_Hero hero = objGroups[i].AddComponent<Unit_Hero>();
            hero.IsHero = true;
            hero.PlayData = new PlayData_Hero();
            hero.PlayData.DBData = new TableItem_Hero();
            hero.PlayData.DBData.Hero_Index = arrHeroID[i];
            hero.BattleData.Level = 30;

            hero.Data_Index = arrHeroID[i];
            hero.Team_Position = i;
            hero.Camp = Unit_Camp.OurTeam;
            hero.Camp = (Unit_Camp)Max_CampIndex;
            List_AllUnits.Add(hero);


        }

        // Example: 12 heroes give TeamCount 12 / 4 - 1 = 2. The grouping below forms three teams
        // of four.
        TeamCount = nCount / 4 - 1;
        // 팀을 묶음
        for (int i = 0; i < List_AllUnits.Count; i++)
        {
            Unit unit = List_AllUnits[i];
            int nTeamIndex = i / 4;
            Team_Information ti_info = null;
            if (List_TeamInformations.Count < (nTeamIndex + 1))
            {
                ti_info = new Team_Information();
                ti_info.Team_Index = List_TeamInformations.Count;
                List_TeamInformations.Add(ti_info);
            }
            else
            {
                ti_info = List_TeamInformations[nTeamIndex];
            }
            List_AllUnits[i].Team_Index = nTeamIndex;


            if (ti_info.List_TeamUnits.Count == 0)
            {
                unit.IsLeader = true;
            }
            else
            {
                unit.MyLeader = ti_info.List_TeamUnits[0];
            }

            ti_info.Camp = (Unit_Camp)Max_CampIndex;
            ti_info.List_TeamUnits.Add(unit);
        }
        Max_CampIndex++;
    }

    /// <summary>
    /// Builds the hero team from the scene's test save data: up to 4 heroes, or 12 in Boss_Raid,
    /// limited by how many indices are saved. Level, force and super force are applied where the
    /// save arrays have an entry for that slot.
    /// </summary>
    private void Init_HeroTeam_Test()
    {
        GameObject[] objGroups = new GameObject[SaveData.Hero_Index.Length];
        int nCount = 4;
        if (Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid)
        {
            nCount = 12;
        }
        Unit[] tempUnits = new Unit[SaveData.Hero_Index.Length];

        string zoneName = string.Format("zone_{0:000}", List_LinkZone[Current_Zone]);


        Current_Control_Zone = Util.FindChild<Control_Zone>("Zones", zoneName, true);

        GameObject objZone = Util.Find_ChildObject(Current_Control_Zone.transform, "Start");

        if (objZone == null)
        {
            objZone = new GameObject("Start");
            objZone.transform.parent = Current_Control_Zone.transform;
            objZone.transform.localPosition = Vector3.zero;
            objZone.transform.rotation = Quaternion.identity;
        }

        // Example: 6 saved indices outside a boss raid spawn min(6, 4) = 4 heroes.
        for (int i = 0; i < Mathf.Min(tempUnits.Length, nCount); i++)
        {
            Debug.Log(SaveData.Hero_Index[i]);
            Data_Unit data_Unit = Document.Data.Get_UnitData(SaveData.Hero_Index[i]);
            // 0 번 인덱스부터 영웅을 생성한다.
            tempUnits[i] = GameObject.Instantiate(Manager_ResourceUnit.Instance.List_Prefab_Units[data_Unit.Prefab_Index], objZone.transform.position, objZone.transform.rotation) as Unit;
            tempUnits[i].transform.parent = GameObject.Find("01_Team_Hero").transform;
            objGroups[i] = tempUnits[i].gameObject;
            objGroups[i].transform.rotation = objZone.transform.rotation;

            GameObject.Destroy(tempUnits[i]);
            // 아군인 경우
            Unit_Hero hero = objGroups[i].AddComponent<Unit_Hero>();
            hero.IsHero = true;
            hero.PlayData = new PlayData_Hero();
            hero.PlayData.DBData = new TableItem_Hero();
            hero.PlayData.DBData.Hero_Index = SaveData.Hero_Index[i];
            // Force and super force are read only when a level exists for the slot, and each only
            // when its own array is long enough.
            if (i < SaveData.Hero_Level.Length)
            {
                hero.BattleData.Level = SaveData.Hero_Level[i];
                if (SaveData.Hero_Force.Length > i)
                {
                    hero.BattleData.Force = SaveData.Hero_Force[i];
                }
                if (SaveData.Hero_SuperForce.Length > i)
                {
                    hero.BattleData.Super_Force = SaveData.Hero_SuperForce[i];
                }
            }
            hero.Data_Index = SaveData.Hero_Index[i];
            hero.Team_Position = i;
            hero.Camp = Unit_Camp.OurTeam;
            hero.Camp = (Unit_Camp)Max_CampIndex;
            List_AllUnits.Add(hero);
        }

        TeamCount = nCount / 4 - 1;
        // 팀을 묶음
        for (int i = 0; i < List_AllUnits.Count; i++)
        {
            Unit unit = List_AllUnits[i];
            int nTeamIndex = i / 4;
            Team_Information ti_info = null;
            if (List_TeamInformations.Count < (nTeamIndex + 1))
            {
                ti_info = new Team_Information();
                ti_info.Team_Index = List_TeamInformations.Count;
                List_TeamInformations.Add(ti_info);
            }
            else
            {
                ti_info = List_TeamInformations[nTeamIndex];
            }
            List_AllUnits[i].Team_Index = nTeamIndex;

            
            if (ti_info.List_TeamUnits.Count == 0)
            {
                unit.IsLeader = true;
            }
            else
            {
                unit.MyLeader = ti_info.List_TeamUnits[0];
            }
            
            ti_info.Camp = (Unit_Camp)Max_CampIndex;
            ti_info.List_TeamUnits.Add(unit);
        }
        Max_CampIndex++;
    }

    #region = < UI Button Event > ========================

    /// <summary>
    /// Only a started, unpaused battle can pause. It opens the pause popup and zeroes the manager's
    /// delta times and Time.timeScale, so everything that reads DeltaTime stops at once.
    /// </summary>
    public void OnClick_Pause()
    {
        if (IsStart == true && m_isPause == false)
        {
            Debug.Log("OnClick_Pause      ");
            Manager_StagePopup.Instance.Show_Pause();
            m_isPause = true;

            m_deltaTime = 0.0f;
            m_fixedDeltaTime = 0.0f;

            Time.timeScale = 0.0f;
        }
    }

    /// <summary>
    /// Restores timeScale to 1. m_deltaTime is refreshed on the next Update, and m_fixedDeltaTime
    /// on the next FixedUpdate.
    /// </summary>
    public void OnClick_Resume()
    {
        if (m_isPause == true)
        {
            m_isPause = false;
            Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// Pausing and setting IsLoadScene here make a second click, or a later Load_Scene, do nothing
    /// while the exit coroutine waits for the network.
    /// </summary>
    public void OnClick_GoMainMenu()
    {
        // 메뉴 화면으로 빠져나감. 이어하기는 대기해야 한다.
        if (IsLoadScene == false)
        {
            m_isPause = true;
            IsLoadScene = true;
            StartCoroutine(GoMainMenu_Process());
        }
    }

    public void OnClick_GoWorldMap()
    {
        if (IsLoadScene == false)
        {
            m_isPause = true;
            IsLoadScene = true;
            
            StartCoroutine(GoMainMenu_WorldMap_Process());
        }
    }

    /// <summary>
    /// Orders units by ascending Team_Position, in the form List.Sort expects.
    /// </summary>
    private int compareMyUnit(Unit a, Unit b)
    {

        if (a.Team_Position < b.Team_Position)
        {
            return -1;
        }
        else if (a.Team_Position > b.Team_Position)
        {
            return 1;
        }
        return 0;
    }
     
    /// <summary>
    /// Returns the hero with the smallest Distance_Enemy below Global.SightRange, or null when none
    /// is that close.
    /// </summary>
    public Unit Find_NearHero(Unit enemyUnit)
    {
        Unit findUnit = null;
        float findDistance = Global.SightRange;

        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i].Distance_Enemy < findDistance)
            {
                findDistance = List_CheckHeroUnits[i].Distance_Enemy;
                findUnit = List_CheckHeroUnits[i];
            }
        }

        return findUnit;
    }

    /// <summary>
    /// Turning auto on gives every living hero movement AI and, except the leader under skill type
    /// 1, skill AI. Turning it off drops both and sends heroes whose state is at or below
    /// Follow_Leader in enum order to Idle.
    /// </summary>
    public void OnClick_Auto()
    {
        IsAuto = !IsAuto;
        Debug.Log("OnClick_Auto()" + IsAuto);
        if (IsAuto)
        {
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsAI = true;
                if (Game_SkillPlayType == 1 && List_CheckHeroUnits[i] == MyLeader)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsSkillAI = true;
            }
        }
        else
        {
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                if (List_CheckHeroUnits[i].Current_State <= Unit_State.Follow_Leader)
                {
                    List_CheckHeroUnits[i].Set_Next_State(Unit_State.Idle);
                }


                List_CheckHeroUnits[i].IsAI = false;
                List_CheckHeroUnits[i].IsSkillAI = false;
            }
        }
    }

    /// <summary>
    /// Under skill type 0 the button value is a hero slot and fires that hero's first skill.
    /// Otherwise it is a skill slot on the selected hero, so Selected_Hero must be set.
    /// </summary>
    public void OnClick_SkillButton(UIMessage msg)
    {
        // UI에서 직접
        Debug.LogWarning("OnClick_SkillButton : " + msg.Value);
        if (Game_SkillPlayType == 0)
        {
            Set_Hero_Skill(msg.Value, 0);
        }
        else
        {
            Set_Hero_Skill(Selected_Hero.Team_Position, msg.Value);
        }
    }

    /// <summary>
    /// Toggles skill AI for every living hero without touching movement AI.
    /// </summary>
    public void OnClick_SkillAuto(UIMessage msg)
    {
        Debug.LogWarning("SkillAuto!!");
        IsSkillAuto = !IsSkillAuto;
        if (IsSkillAuto)
        {
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsSkillAI = true;
            }
        }
        else
        {
            for (int i = 0; i < List_CheckHeroUnits.Count; i++)
            {
                if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
                {
                    continue;
                }
                List_CheckHeroUnits[i].IsSkillAI = false;
            }
        }
    }

    #region == < 유닛 동료 선택 > ============================

    /// <summary>
    /// Switches to single-hero control. Select_AllParty(false) clears Selected_Hero first, then the
    /// chosen living unit becomes Selected_Hero with control, while MyLeader stays the team leader.
    /// </summary>
    public void Select_ControlHero(Unit unit)
    {
        if (unit == null || unit.IsDead)
        {
            return;
        }

        Select_AllParty(false);

        if (unit == null || unit.IsDead)
        {
            return;
        }

        if(MyLeader != null)
        {
            MyLeader.IsControl = false;
        }

        Selected_Hero              = unit;
        Selected_Hero.IsControl    = true;

        Manager_BattleUI.Instance.Set_SkillTypeSystem();
    }

    /// <summary>
    /// Makes the unit both MyLeader and Selected_Hero and points every living teammate's MyLeader
    /// at it. A null or dead unit is only logged, and the method carries on.
    /// </summary>
    public void Set_Leader(Unit unit)
    {
        if (unit == null || unit.IsDead)
        {
            Debug.LogError("리더가 없거나 사망중");
        }
        // The outgoing selected hero loses control and is forced to Idle before the new leader is
        // set.
        if (Selected_Hero != null)
        {
            Selected_Hero.IsControl = false;
            Selected_Hero.Set_Force_State(Unit_State.Idle);
        }

        MyLeader = unit;
        MyLeader.IsControl = true;
        // The team's one leader: the old leader follows again (two leaders call each other's Set_SpeedDown without end).
        MyLeader.SetLeader();


        Set_CameraTargetChange();
        Selected_Hero = MyLeader;
        // Teammates come from the unit's own team entry, so Team_Index must be a valid position in
        // List_TeamInformations.
        for (int i = 0; i < List_TeamInformations[unit.Team_Index].List_TeamUnits.Count; i++)
        {
            if (List_TeamInformations[unit.Team_Index].List_TeamUnits[i] == null || List_TeamInformations[unit.Team_Index].List_TeamUnits[i].IsDead)
            {
                continue;
            }
            List_TeamInformations[unit.Team_Index].List_TeamUnits[i].MyLeader = MyLeader;
        }
    }

    /// <summary>
    /// The button value is a position in the hero check list. A dead or missing hero there returns
    /// with the current leader's control already removed.
    /// </summary>
    public void OnClick_Selected_Hero(UIMessage msg)
    {
        MyLeader.IsControl = false;

        // 다른 캐릭을 선택한 경우는.
        if (List_CheckHeroUnits[msg.Value] == null || List_CheckHeroUnits[msg.Value].IsDead)
        {
            return;
        }
        Set_Leader(List_CheckHeroUnits[msg.Value]);
        Set_CameraTargetChange();
        Set_EnemyTarget_Effect(MyLeader.Target_Enemy);

    }

    public void Set_CameraTargetChange()
    {
    }
    #endregion



    #region == < 몬스터 타겟팅 > =============================

    /// <summary>
    /// PvP uses the priority search; other modes pick the nearest present enemy by Distance_Enemy.
    /// Heroes refresh that value from their own info row first. With no candidate the unit goes
    /// Idle and null is returned.
    /// </summary>
    public Unit Find_MoveEnemy(Unit checkUnit)
    {
        switch (BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    return (Find_NearFightingEnemy_PVP(checkUnit));
                }
            default:
                {
                    float minDistance = 10000;
                    Unit minUnit = null;
                    for (int j = 0; j < checkUnit.List_Enemys.Count; j++)
                    {
                        if (checkUnit.List_Enemys[j] == null || checkUnit.List_Enemys[j].IsWait || checkUnit.List_Enemys[j].IsDead)
                        {
                            continue;
                        }
                        // 히어로만 우선순위가 측정되므로 측정해줘야 한다.
                        if (checkUnit.IsHero)
                        {
                            // The enemy's Team_Position indexes the hero's List_EnemyInfos, so
                            // that list must cover every enemy position.
                            checkUnit.List_Enemys[j].Distance_Enemy = checkUnit.List_EnemyInfos[checkUnit.List_Enemys[j].Team_Position].Distance;
                        }

                        if (checkUnit.List_Enemys[j].Distance_Enemy < minDistance)
                        {
                            minDistance = checkUnit.List_Enemys[j].Distance_Enemy;
                            minUnit = checkUnit.List_Enemys[j];
                        }
                    }

                    if (minUnit == null)
                    {
                        checkUnit.Set_Next_State(Unit_State.Idle);
                    }
                    return minUnit;
                }
        }
        
    }

    /// <summary>
    /// A dead target only clears the marker. A leader orders every present group member to move on
    /// the target, drops any reserved skill (-1), and marks that target's info row as forced. A
    /// non-leader retargets only itself.
    /// </summary>
    public void Set_EnemyTarget_Click(Unit_Base targetUnit)
    {
        if (targetUnit.IsDead)
        {
            Set_EnemyTarget_Effect(null);
            return;
        }
        if (MyLeader.IsLeader)
        {
            for (int i = 0; i < MyLeader.MyGroup.Count; i++)
            {
                if (MyLeader.MyGroup[i] == null || MyLeader.MyGroup[i].IsDead || MyLeader.MyGroup[i].IsWait)
                {
                    continue;
                }
                MyLeader.MyGroup[i].Reserved_Skill_Index = -1;
                MyLeader.MyGroup[i].Set_TargetEnemy(targetUnit);
                MyLeader.MyGroup[i].Set_Next_State(Unit_State.Move_Enemy);
                if(targetUnit.UnitType == Stage_Unit_Type.Map_Object)
                {
                    MyLeader.MyGroup[i].List_EnemyInfos[targetUnit.Team_Position].IsForce = true;
                }
                else
                {
                    MyLeader.MyGroup[i].List_EnemyInfos[targetUnit.Team_Position].IsForce = true;
                }
            }
        }
        else
        {

            MyLeader.Set_TargetEnemy(targetUnit);
            MyLeader.List_EnemyInfos[targetUnit.Team_Position].IsForce = true;
            MyLeader.Set_Next_State(Unit_State.Move_Enemy);

        }
        Set_EnemyTarget_Effect(targetUnit);
    }

    /// <summary>
    /// Releases the previous target's marking and moves the attack marker onto the new unit, 0.5
    /// above its Height. With no unit the marker is parked at y = 1000.
    /// </summary>
    public void Set_EnemyTarget_Effect(Unit_Base unit)
    {
        if (Last_Target != null)
        {
            Last_Target.Release_Marking_Material(Last_Target);
        }

        if (unit == null)
        {
            if (TargetAttackObj != null)
            {
                TargetAttackObj.transform.parent = null;
                TargetAttackObj.transform.position = new Vector3(0, 1000, 0);
            }
        }
        else
        {
            if (TargetAttackObj != null)
            {
                TargetAttackObj.transform.parent = null;
                TargetAttackObj.transform.localRotation = Quaternion.identity;
                TargetAttackObj.transform.parent = unit.transform;
                TargetAttackObj.transform.localPosition = new Vector3(0, 0, 0);
                TargetAttackObj_Height.transform.localPosition = new Vector3(0, unit.Height + 0.5f, 0);
                Last_Target = unit;
            }
        }
    }

    // 가장 가까운 적에게 이동하려고 시도합니다.
    public Unit Find_NearTargetEnemy(Unit checkUnit)
    {
        // Compares squared distances, so 40000 limits the search to 200 units (200 * 200 = 40000).
        // Dead units and the unit itself are skipped; waiting units are not.
        float minDistance = 40000.0f;
        Unit tempEnemy = null;
        float distance = 0.0f;
        for (int j = 0; j < checkUnit.List_Enemys.Count; j++)
        {

            if (checkUnit.List_Enemys[j] == null ||
                checkUnit.List_Enemys[j].IsDead ||
                checkUnit.List_Enemys[j] == checkUnit)
            {
                continue;
            }

            distance = Vector3.SqrMagnitude(checkUnit.List_Enemys[j].transform.position - checkUnit.transform.position);
            if (distance < minDistance)
            {
                tempEnemy = checkUnit.List_Enemys[j];
                minDistance = distance;
            }
        }
        return tempEnemy;
    }

    // 상대편 중 대상을 찾습니다.
    public Unit Find_NearFightingEnemy_PVP(Unit checkUnit)
    {
        // Tries three rules in order: the highest aggro, then the type counter, then the nearest
        // present enemy within Global.SightRange. A nearest pick gets aggro 100; finding none
        // switches on the current zone's warp.
        float minDistance = Global.SightRange;
        Unit tempEnemy = null;


        tempEnemy = Find_Aggro_Unit(checkUnit);

        if (tempEnemy == null)
        {
            tempEnemy = Find_FightEnemy_ByType(checkUnit);
        }

        if (tempEnemy == null)
        {
            // 우선 거리를 모든 케릭을 계싼해 봅니다.
            for (int j = 0; j < checkUnit.List_Enemys.Count; j++)
            {

                if (checkUnit.List_Enemys[j] == null ||
                    checkUnit.List_Enemys[j].IsWait ||
                    checkUnit.List_Enemys[j].IsDead ||
                    checkUnit.List_Enemys[j] == checkUnit)
                {
                    continue;
                }

                // When the enemy's info list is too short to hold this unit's Team_Position, the
                // enemy recalculates distances before the row is read.
                if (checkUnit.Team_Position >= checkUnit.List_Enemys[j].List_EnemyInfos.Count)
                {
                    checkUnit.List_Enemys[j].CheckDistance();
                }

                if (checkUnit.List_Enemys[j].List_EnemyInfos[checkUnit.Team_Position].Distance < minDistance)
                {
                    minDistance = checkUnit.List_Enemys[j].List_EnemyInfos[checkUnit.Team_Position].Distance;
                    tempEnemy = checkUnit.List_Enemys[j];
                }
            }
            // 근거리 적을 찾을 수 없는 경우
            if (tempEnemy == null)
            {
                // 원정대를 못찾으면 워프를 열어준다.
                Field_Event warpTrigger = Find_CurrentZoneWarp();

                if (warpTrigger != null)
                {
                    warpTrigger.IsOn = true;
                }
            }
            else
            {
                checkUnit.Set_Aggro(tempEnemy, 100.0f);
            }
            
        }
        return tempEnemy;
    }

    /// <summary>
    /// Returns the present enemy with the largest Aggressive value. Rows at 0 or below never win,
    /// so with no aggro it returns null.
    /// </summary>
    private Unit Find_Aggro_Unit(Unit checkUnit)
    {
        Unit findEnemyUnit = null;
        float maxAggro = 0.0f;
        for (int j = 0; j < checkUnit.List_EnemyInfos.Count; j++)
        {

            if (checkUnit.List_EnemyInfos[j].Enemy == null ||
                checkUnit.List_EnemyInfos[j].Enemy.IsDead ||
                checkUnit.List_EnemyInfos[j].Enemy.IsWait)
            {
                continue;
            }

            if (checkUnit.List_EnemyInfos[j].Aggressive > maxAggro)
            {
                findEnemyUnit = (Unit)checkUnit.List_EnemyInfos[j].Enemy;
                maxAggro = checkUnit.List_EnemyInfos[j].Aggressive;
            }
        }
        return findEnemyUnit;
    }

    /// <summary>
    /// Counter rule: a tank takes the first melee dealer, a melee dealer the first ranged dealer,
    /// and a ranged dealer the first tank. The match gets aggro 100 and is returned; with no match,
    /// or another unit type, it returns null.
    /// </summary>
    private Unit Find_FightEnemy_ByType(Unit checkUnit)
    {
        Unit findEnemyUnit = null;

        for (int j = 0; j < checkUnit.List_Enemys.Count; j++)
        {

            if (checkUnit.List_Enemys[j] == null ||
                checkUnit.List_Enemys[j].IsWait ||
                checkUnit.List_Enemys[j].IsDead ||
                checkUnit.List_Enemys[j] == checkUnit)
            {
                continue;
            }
            // 각 유형별 ex 근거리 > 원거리
            Unit targetEnemy = checkUnit.List_Enemys[j];
            switch (checkUnit.BattleData.Base.UnitType)
            {
                case Unit_Type.탱커:
                    {
                        if (targetEnemy.BattleData.Base.UnitType == Unit_Type.근접딜러)
                        {
                            if (checkUnit.IsHero)
                            {
                                Debug.LogWarning(string.Format("[아군] 타겟팅 {0} -> {1} 타겟 : 탱커 -> 근접딜러", checkUnit.UnitData.Title, targetEnemy.UnitData.Title));
                            }
                            else
                            {
                                Debug.LogWarning(string.Format("[적군] 타겟팅 {0} -> {1} 타겟 : 탱커 -> 근접딜러", checkUnit.UnitData.Title, targetEnemy.UnitData.Title));
                            }
                            checkUnit.Set_Aggro(targetEnemy, 100.0f);
                            return targetEnemy;
                        }
                        break;
                    }
                case Unit_Type.근접딜러:
                    {
                        if (targetEnemy.BattleData.Base.UnitType == Unit_Type.원거리딜러)
                        {
                            if (checkUnit.IsHero)
                            {
                                Debug.LogWarning(string.Format("[아군] 타겟팅 {0} -> {1} 타겟 : 근접딜러 -> 원거리딜러", checkUnit.UnitData.Title, targetEnemy.UnitData.Title));
                            }
                            else
                            {
                                Debug.LogWarning(string.Format("[적군] 타겟팅 {0} -> {1} 타겟 : 근접딜러 -> 원거리딜러", checkUnit.UnitData.Title, targetEnemy.UnitData.Title));
                            }
                            checkUnit.Set_Aggro(targetEnemy, 100.0f);
                            return targetEnemy;
                        }
                        break;
                    }
                case Unit_Type.원거리딜러:
                    {
                        if (targetEnemy.BattleData.Base.UnitType == Unit_Type.탱커)
                        {
                            if (checkUnit.IsHero)
                            {
                                Debug.LogWarning(string.Format("[아군] 타겟팅 {0} -> {1} 타겟 : 원거리딜러 -> 탱커", checkUnit.UnitData.Title, targetEnemy.UnitData.Title));
                            }
                            else
                            {
                                Debug.LogWarning(string.Format("[적군] 타겟팅 {0} -> {1} 타겟 : 원거리딜러 -> 탱커", checkUnit.UnitData.Title, targetEnemy.UnitData.Title));
                            }
                            checkUnit.Set_Aggro(targetEnemy, 100.0f);
                            return targetEnemy;
                        }
                        break;
                    }
            }
        }
        return findEnemyUnit;
    }

    // 가장 가까운 적에게 이동하려고 시도합니다.
    public Unit Find_NearFightingEnemy(Unit checkUnit)
    {
        // PvP goes to the priority search. Other modes take the nearest present enemy within
        // Global.SightRange, read from the enemy's info row for this unit, and switch on the zone
        // warp when none is found.
        switch(BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    return (Find_NearFightingEnemy_PVP(checkUnit));
                }
        }


        float minDistance = Global.SightRange;
        Unit tempEnemy = null;

        // 우선 거리를 모든 케릭을 계싼해 봅니다.
        for (int j = 0; j < checkUnit.List_Enemys.Count; j++)
        {

            if (checkUnit.List_Enemys[j] == null ||
                checkUnit.List_Enemys[j].IsWait ||
                checkUnit.List_Enemys[j].IsDead ||
                checkUnit.List_Enemys[j] == checkUnit)
            {
                continue;
            }

            if (checkUnit.Team_Position >= checkUnit.List_Enemys[j].List_EnemyInfos.Count)
            {
                checkUnit.List_Enemys[j].CheckDistance();
            }

            if (checkUnit.List_Enemys[j].List_EnemyInfos[checkUnit.Team_Position].Distance < minDistance)
            {
                minDistance = checkUnit.List_Enemys[j].List_EnemyInfos[checkUnit.Team_Position].Distance;
                tempEnemy = checkUnit.List_Enemys[j];
            }
        }
        // 근거리 적을 찾을 수 없는 경우
        if (tempEnemy == null)
        {
            // 원정대를 못찾으면 워프를 열어준다.
            Field_Event warpTrigger = Find_CurrentZoneWarp();

            if (warpTrigger != null)
            {
                warpTrigger.IsOn = true;
            }
        }

        return tempEnemy;
    }

    /// <summary>
    /// Returns the current zone's warp event. In the last linked zone there is none, so it returns
    /// null and the stage ends instead of warping.
    /// </summary>
    public Field_Event Find_CurrentZoneWarp()
    {
        if ((List_LinkZone.Count - 1) == Current_Zone)
        {
            return null;
        }
        for (int i = 0; i < List_Triggers.Count; i++)
        {
            if (List_Triggers[i].Zone_Index == List_LinkZone[Current_Zone] &&
                List_Triggers[i].Type == Event_Type.Zone_Warp)
            {
                return List_Triggers[i];
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Linear search by Trigger_Index. Index 0 and a missing trigger are logged as errors, and the
    /// miss returns null.
    /// </summary>
    public Field_Event Find_Trigger(int nTriggerIndex)
    {
        Debug.LogWarning("Find_Trigger : " + nTriggerIndex);
        if (nTriggerIndex == 0) { Debug.LogError("트리거 인덱스 번호가 잘못되었습니다."); }
        for (int i = 0; i < List_Triggers.Count; i++)
        {
            if (List_Triggers[i].Trigger_Index == nTriggerIndex)
            {
                return List_Triggers[i];
            }
        }
        Debug.LogError("트리거를 찾지 못하였습니다 : " + nTriggerIndex);
        return null;
    }
    #endregion
    #region = < Death > ========================

    // 오브젝트 사망 처리
    private void Dead_MapObject(Unit_Base _deadUnit)
    {
        // Gold boxes count toward Count_DestroyGoldBox and play an effect. Every map object plays
        // its death animation, and heroes targeting it drop the target and reset Distance_Enemy to
        // 400.
        Unit_MapObject un = _deadUnit as Unit_MapObject;

        if (un.Data.Style == MapObject_Style.상자)
        {
            Count_DestroyGoldBox++;
            Debug.LogWarning("골드 상자를 뽀갰습니다! : " + Count_DestroyGoldBox);
            Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_074,_deadUnit, _deadUnit.transform.position);
            
        }

        // 사망 연출
        _deadUnit.Set_Next_State(Unit_State.Dead);
        _deadUnit.Avatar.Play("die");

        _deadUnit.Release_Marking_Material(null);
        // 리스트에서 제거 한다.
        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i].Target_Enemy == _deadUnit)
            {
                List_CheckHeroUnits[i].Set_TargetEnemy(null);
                List_CheckHeroUnits[i].Distance_Enemy = 400;
            }
        }
    }

    // 적군 사망 처리
    private void Dead_Enemy(Unit deadUnit)
    {
        // Bosses raise only the boss tally. Other kills raise the monster tally, lower
        // Live_MonsterCount and refresh the kill display in timed and dungeon modes.
        if (deadUnit.IsBoss)
        {
            User_Boss_Kill_Count++;
        }
        else
        {
            User_Monster_Kill_Count++;
            Live_MonsterCount--;
            switch (BattleType)
            {
                case Battle_Type.Time_Attack:
                case Battle_Type.Daily_Dungeon:
                case Battle_Type.Infinity_Dungeon:
                    {
                        Manager_BattleUI.Instance.Update_TimeAttack_KillCount();
                        break;
                    }
            }
        }


        switch (BattleType)
        {
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Battle:
                {
                    deadUnit.Release_AllBuff();
                    break;
                }
        }


        // A monster holding a trigger index reveals that trigger's object and plays a spawn effect
        // at each of its children when it dies.
        if (deadUnit.Trigger_Index != -1)
        {
            Field_Event trigger = Find_Trigger(deadUnit.Trigger_Index);
            trigger.gameObject.SetActive(true);
            for (int i = 0; i < trigger.transform.childCount; i++)
            {
                Manager_Effect.Create_Effect_Position(Effect_Type.Effect_065_몬스터생성, trigger.transform.GetChild(i).position);
            }
        }

        // Each living enemy of the dead unit gets distance 99999 in the dead unit's row, which
        // pushes it out of every nearest-enemy search.
        for (int i = 0; i < deadUnit.List_Enemys.Count; i++)
        {
            if (deadUnit.List_Enemys[i] == null ||
                deadUnit.List_Enemys[i].IsWait ||
                deadUnit.List_Enemys[i].IsDead)
            {
                continue;
            }
            // 적군의 스킬 사용 정보를 갱신한다.
            if (deadUnit.List_Enemys[i].List_EnemyInfos.Count > deadUnit.Team_Position)
            {
                deadUnit.List_Enemys[i].List_EnemyInfos[deadUnit.Team_Position].Distance = 99999;
            }
        }

        Drop_Item_Check(deadUnit);
        Enemy_Dead_Count++;
        Zone_Enemy_Dead_Count++;

        // 리스트에서 제거 한다.
        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead)
            {
                continue;
            }
            if (List_CheckHeroUnits[i].Target_Enemy == deadUnit)
            {
                List_CheckHeroUnits[i].Set_TargetEnemy(null);
                List_CheckHeroUnits[i].Distance_Enemy = 400;
            }
        }

        Set_EnemyTarget_Effect(null);

        // 스테이지 클리어 처리.
        if (BattleType == Battle_Type.Infinity_Dungeon || BattleType == Battle_Type.Daily_Dungeon)
        {
            // Dungeon modes stop here; zone clear, warp and stage clear below apply only to other
            // modes.
            return;
        }
        else if (Zone_Enemy_Dead_Count == List_ZoneEnemyUnits.Count)
        {
            Debug.LogWarning("몬스터 다잡았음");
            // 문이 열렸는지 없는지 검사
            Field_Event warpTrigger = Find_CurrentZoneWarp();
            // With every zone enemy dead and another zone linked, the warp is revealed and
            // switched on. In the last zone the stage clears only when total kills equal
            // Stage_MonsterCount; otherwise heroes idle while the counts differ.
            if (warpTrigger != null)
            {
                Debug.LogWarning("트리거 오픈");
                warpTrigger.gameObject.SetActive(true);

                // 워프로 간다는 처리.
                warpTrigger.IsOn = true;

                IsNextZoneProcess = true;
            }
            else
            {
                if (Stage_MonsterCount == Enemy_Dead_Count)
                {
                    Debug.LogWarning("타워 외 스테이지 클리어!!");
                    Set_Stage_Clear();
                }
                else
                {
                    Debug.LogWarning(string.Format("스테이지 몬스터수와 킬수가 다름 : {0}/{1} 대기함", Enemy_Dead_Count, Stage_MonsterCount));
                    for (int i = 0; i < List_CheckHeroUnits.Count; i++)
                    {
                        if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead || List_CheckHeroUnits[i].IsWait)
                        {
                            continue;
                        }
                        List_CheckHeroUnits[i].Set_Next_State(Unit_State.Idle);
                    }
                }
            }
        }
    }

    // 아군 사망 처리
    private void Dead_Hero(Unit deadUnit)
    {
        // Counts the death, strips buffs, and greys out the hero's UI slot when one exists for its
        // Team_Position.
        User_Hero_Dead_Count++;
        deadUnit.Release_AllBuff();

        if(deadUnit.Team_Position < Manager_BattleUI.Instance.List_HeroUI.Count &&
            Manager_BattleUI.Instance.List_HeroUI[deadUnit.Team_Position].Button_Select != null)
        {
            Manager_BattleUI.Instance.List_HeroUI[deadUnit.Team_Position].Button_Select.isEnabled = false;
            Manager_BattleUI.Instance.List_HeroUI[deadUnit.Team_Position].Spr_Disable.gameObject.SetActive(true);
        }
        Debug.Log("Dead Hero : " + deadUnit.name + " : "+deadUnit.IsControl);

        // A dead team leader hands leadership to the first living member of its group that is not
        // already a leader.
        if(deadUnit.IsLeader)
        {
            for (int i = 0; i < deadUnit.MyGroup.Count; i++)
            {
                if (deadUnit.MyGroup[i] == null || deadUnit.MyGroup[i].IsDead)
                {
                    continue;
                }
                if (deadUnit.MyGroup[i].IsDead == false && deadUnit.MyGroup[i].IsLeader == false)
                {
                    deadUnit.IsLeader = false;
                    deadUnit.MyGroup[i].IsLeader = true;
                    break;
                }
            }
        }

        // A hero under single control that is no longer leader returns the party to group control.
        if (deadUnit.IsControl == true && deadUnit.IsLeader == false)
        {
            deadUnit.IsControl = false;
            Select_AllParty(true);
        }
        Set_EnemyTarget_Effect(MyLeader.Target_Enemy);

        // When the dead hero is still flagged as leader, no living member took over; outside raids
        // that ends the battle as a failure.
        if (deadUnit.IsLeader)
        {
            switch (Manager_Game.Instance.BattleType)
            {
                case Battle_Type.Boss_Raid:
                case Battle_Type.Guild_Raid:
                    {
                        break;
                    }


                default:
                    {
                        Debug.LogWarning("Game Over");
                        StartCoroutine(Set_Stage_Fail());
                        break;
                    }
            }
        }
        // When the player's leader dies, the group member now flagged as leader becomes MyLeader
        // and the whole party is selected.
        if (deadUnit == MyLeader)
        {
            for (int i = 0; i < deadUnit.MyGroup.Count; i++)
            {
                if (deadUnit.MyGroup[i] == null || deadUnit.MyGroup[i].IsDead)
                {
                    continue;
                }
                if (deadUnit.MyGroup[i].IsLeader)
                {
                    Set_Leader(deadUnit.MyGroup[i]);
                    Select_AllParty(true);
                    break;
                }
            }
        }
        if (Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid)
        {
            Debug.LogWarning("List_CheckHeroUnits.Count : " + List_CheckHeroUnits.Count);
            // Raids end when the death count reaches the hero list size: failure in Boss_Raid,
            // clear in Guild_Raid, where the damage dealt is what counts.
            if (User_Hero_Dead_Count == List_CheckHeroUnits.Count)
            {
                Debug.LogWarning("Game Over");
                StartCoroutine(Set_Stage_Fail());
            }

        }
        else if (Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
        {
            if (User_Hero_Dead_Count == List_CheckHeroUnits.Count)
            {
                Debug.LogWarning("Game Over");
                Set_Stage_Clear();
            }

        }

        // 리스트에서 제거 한다.
        for (int i = 0; i < List_CheckEnemyUnits.Count; i++)
        {
            if (List_CheckEnemyUnits[i] == null || List_CheckEnemyUnits[i].IsDead)
            {
                continue;
            }
            // Enemies targeting the dead hero drop it, reset Distance_Enemy to 400 and go Idle to
            // choose again.
            if (List_CheckEnemyUnits[i].Target_Enemy == deadUnit)
            {
                List_CheckEnemyUnits[i].Set_TargetEnemy(null);
                List_CheckEnemyUnits[i].Distance_Enemy = 400;
                List_CheckEnemyUnits[i].Set_Next_State(Unit_State.Idle);
            }
        }
    }

    // 사망 처리
    public void Set_Dead(Unit_Base _deadUnit)
    {
        // Units already flagged dead are ignored, so a repeated death call cannot double-count
        // kills.
        if (_deadUnit.IsDead)
        {
            return;
        }
        // 오브젝트는 구분 처리한다
        if (_deadUnit.UnitType == Stage_Unit_Type.Map_Object)
        {
            // The map-object handler does not set IsDead itself, so any later call for the same
            // object runs again unless other code sets the flag.
            Dead_MapObject(_deadUnit);
        }

        else // 아군과 적군이 구분이 된다.
        {
            // Marks the unit dead before the animation, material and UI cleanup, then hands off to
            // the hero or enemy handler by flag.
            _deadUnit.IsDead = true;
            // 사망 연출
            Unit deadUnit = (Unit)_deadUnit;
            deadUnit.Set_Force_State(Unit_State.Dead);
            deadUnit.Set_TargetEnemy(null);

            deadUnit.Avatar.SetBool("IsHit", false);
            deadUnit.Avatar.Play("die");
            deadUnit.Avatar.SetBool("IsDead", true);

            deadUnit.Release_Marking_Material(null);
            deadUnit.Make_DeadMaterial();
            if (deadUnit.Control_UI != null)
            {
                deadUnit.Control_UI.Release();
            }
            GameObject.Destroy(Util.Find_ChildObject(deadUnit.transform, "character_ring"));
            if (deadUnit.BattleData.IsCalcPassive)
            {
                deadUnit.Check_Passive_Skill_Release();
            }
            if (deadUnit.IsHero)
            {
                Dead_Hero(deadUnit);
            }
            else if (deadUnit.IsEnemy)
            {
                Dead_Enemy(deadUnit);
            }
        }
    }

    // 아이템 드랍 체크
    public void Drop_Item_Check(Unit unit)
    {
        // Drops happen only in Stage battles and only while Left_DropItemCount is above 0.
        if (Manager_Game.Instance.BattleType != Battle_Type.Stage)
        {
            return;
        }

        bool s_Drop_Item = false;

        if (Left_DropItemCount == 0)
        {
            return;
        }

        // Range(0, 100000) returns 0 to 99999, so rand < 5000 is a 5% chance. That roll applies
        // only while more than one drop is left.
        int rand = UnityEngine.Random.Range(0, 100000);
        if (Left_DropItemCount > 1 && rand < 5000)
        {
            s_Drop_Item = true;

        }
        else
        {
            if (unit.UnitType == Stage_Unit_Type.Enemy_Stage_Boss)
            {
                s_Drop_Item = true;
            }
            else
            {
                // In the last linked zone a drop is forced once kills plus remaining drops reach
                // the stage total. Example: 20 monsters, 2 drops left and 18 kills give 20 >= 20,
                // so this kill drops.
                if ((List_LinkZone.Count - 1) == Current_Zone &&
                    User_Monster_Kill_Count + Left_DropItemCount >= Stage_MonsterCount)
                {
                    Debug.Log(User_Monster_Kill_Count + Left_DropItemCount);
                    Debug.Log(Stage_MonsterCount);
                    s_Drop_Item = true;
                }

            }
        }

        // 아이템 드랍 처리
        if (s_Drop_Item)
        {
            Left_DropItemCount--;
            // 드랍되는 위치를 찾아낸다.
            Quaternion currentAngle = Quaternion.LookRotation(-unit.transform.forward);
            Vector3 dropPos = currentAngle * Vector3.one + unit.transform.position;
            dropPos.y = 0.0f;
            GameObject obj = Instantiate(Prefab_DropBox, dropPos, unit.transform.rotation) as GameObject;
            Destroy(obj, 1.5f);
        }
    }

    /// <summary>
    /// Ends the battle as a clear. It stops the run, closes chat, disables buttons, stops AI and
    /// movement for every present unit, stops camera shake, and starts the clear sequence. The
    /// shared flag makes repeat calls, or a clear after a failure, return at once.
    /// </summary>
    public void Set_Stage_Clear()
    {
        if(Is_StageClear_Process)
        {
            return;
        }

        IsStart = false;
        Manager_Chatting.Instance.OnClick_Close();
        Manager_BattleUI.Instance.Disable_ButtonUI();

        Is_StageClear_Process = true;
        for (int i = 0; i < List_AllUnits.Count; i++)
        {
            if (List_AllUnits[i] == null || List_AllUnits[i].IsDead || List_AllUnits[i].IsWait)
            {
                continue;
            }
            List_AllUnits[i].IsAI = false;
            List_AllUnits[i].IsSkillAI = false;

            List_AllUnits[i].Set_Force_State(Unit_State.Idle);
            List_AllUnits[i].Control_Move.Stop_Move();
        }
        CanPause = false;
        StageStatus = StagePlay_Status.Clear;
        ControlCamera.ReleaseShake();
        StartCoroutine(Stage_Clear_Process());
    }

    /// <summary>
    /// Reports stage progress for analytics, plays the end script, zooms in and poses the heroes,
    /// then slows time. The tutorial goes back to the main menu. Other modes submit the result,
    /// restore time, wait for the server and show the result popup two seconds later.
    /// </summary>
    private IEnumerator Stage_Clear_Process()
    {
        if (Manager_Game.Instance.BattleType == Battle_Type.Stage)
        {
            int mode = Document.PlayingData.Selected_Leveling;
            int world = Document.PlayingData.Selected_World;
            int stage = Document.PlayingData.Selected_Stage;

            // Each value is shown 1-based. Example: mode 0, world 1, stage 2 gives "1|2-3".
            string level = (mode + 1).ToString() + "|" + (world + 1).ToString() + "-" + (stage + 1).ToString();

            Dictionary<string, string> ican_level = new Dictionary<string, string>();
            Debug.Log("level  ican_level " + level);
            ican_level.Add("level", level);
            ican_level.Add("server", AppsFlyerScript.serverid.ToString());

            AppsFlyer.trackRichEvent("ican_level", ican_level);
        }
        Debug.LogWarning("스테이지 종료");
        Debug.LogWarning("시간체크");
        Debug.LogWarning(string.Format("{0} + {1} = {2}", NUser_PlayTime, ReverseNUser_PlayTime, NUser_PlayTime + ReverseNUser_PlayTime));
        Manager_Sound.Instance.PlayBGM(SOUND_BGM.None);

        if (Manager_Script.Instance.Check_Script(Script_Part_Type.전투종료))
        {
            yield return StartCoroutine(Manager_Script.Instance.Check_Script_Play(Script_Part_Type.전투종료));
        }
        Debug.LogWarning("Stage_Clear_Process() 시작되었습니다.");
        ControlCamera.TrackingCamera.zoomSpeed = 2.0f;
        ControlCamera.TrackingCamera.Set_Camera(4, ControlCamera.TrackingCamera.heightMax, 6, ControlCamera.TrackingCamera.distanceMax);
        ControlCamera.TrackingCamera.SetZoom(0);

        for (int i = 0; i < List_CheckHeroUnits.Count; i++)
        {
            if (List_CheckHeroUnits[i] == null || List_CheckHeroUnits[i].IsDead || List_CheckHeroUnits[i].IsWait)
            {
                continue;
            }
            List_CheckHeroUnits[i].Set_Force_State(Unit_State.WinPos);
        }
        int nStep = 0;
        if(Manager_Game.Instance.State == Game_State.Tutorial)
        {
            // Time slows by 10% each 0.1 s step until it is at or below 0.5. Starting at 1.0 that
            // takes 7 steps and ends near 0.478. On the first step the camera turns to the
            // leader's rotation.
            while (Time.timeScale > 0.5f)
            {
                Time.timeScale *= 0.9f;
                nStep++;

                yield return new WaitForSeconds(0.1f);

                if (nStep == 1)
                {
                    ControlCamera.TrackingCamera.Set_RotationTo(Manager_Stage.Instance.MyLeader.transform.localRotation.eulerAngles);
                }
            }

            yield return new WaitForSeconds(0.2f);

            Time.timeScale = 1.0f;


            yield return new WaitForSeconds(0.5f);

            Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_014_승리, Manager_StagePopup.Instance.gameObject, Manager_StagePopup.Instance.gameObject.transform.position);
            Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_011_MAPCLEARSUCCESS);
            yield return new WaitForSeconds(1.0f);

            Manager_Game.Instance.Load_Scene("Scene_MainMenu", Game_State.MainMenu);
            Manager_Game.Set_State(Game_State.Battle);
        }
        else
        {
            // When the stat check fails it has already shown an alert, and nothing is sent or
            // shown here.
            if (Check_Hero_Stat())
            {

                if (Manager_Game.Instance.BattleType == Battle_Type.Stage ||
                    Manager_Game.Instance.BattleType == Battle_Type.Tower ||
                    Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid ||
                    Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid ||
                    Manager_Game.Instance.BattleType == Battle_Type.Colosseum ||
                    Manager_Game.Instance.BattleType == Battle_Type.Time_Attack ||
                    Manager_Game.Instance.BattleType == Battle_Type.Daily_Dungeon ||
                    Manager_Game.Instance.BattleType == Battle_Type.Guild_Battle)
                {
                    NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Result, Result_Network,
                                                                              Document.PlayingData.Last_StagePlay.StagePlayID, StageStatus,
                                                                              (int)User_StageDamage, (int)User_Monster_Kill_Count, (int)User_Boss_Kill_Count, (int)User_Hero_Dead_Count, NUser_PlayTime, (int)Count_DestroyGoldBox);
                    // 4. 수동 입장은 다음 층 갈시 타워층수 1층을 올려주자.
                    if (Manager_Game.Instance.BattleType == Battle_Type.Tower)
                    {
                        // Clearing the highest cleared tower floor raises that record by one.
                        if (Document.PlayingData.Selected_Stage == Document.PlayingData.Max_Clear_Tower)
                        {
                            Document.PlayingData.Max_Clear_Tower++;
                        }
                    }
                }
                else
                {
                    Debug.LogError("레절트 화면이 없는 모드는 대기합니다.");
                    yield return 0;
                }

                while (Time.timeScale > 0.5f)
                {
                    Time.timeScale *= 0.9f;
                    nStep++;

                    yield return new WaitForSeconds(0.1f);

                    if (nStep == 1)
                    {
                        ControlCamera.TrackingCamera.Set_RotationTo(Manager_Stage.Instance.MyLeader.transform.localRotation.eulerAngles);
                    }
                }

                yield return new WaitForSeconds(0.2f);

                Time.timeScale = 1.0f;


                yield return new WaitForSeconds(0.5f);

                Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_014_승리, Manager_StagePopup.Instance.gameObject, Manager_StagePopup.Instance.gameObject.transform.position);
                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_011_MAPCLEARSUCCESS);
                yield return new WaitForSeconds(1.0f);

                // Time speeds back up by 30% per step. Example: 0.478 goes to 0.621, 0.808 and
                // 1.05, and is then set to exactly 1.
                while (Time.timeScale < 1.0f)
                {
                    Time.timeScale *= 1.3f;

                    yield return new WaitForSeconds(0.1f);
                }

                Time.timeScale = 1.0f;

                // The result popup waits until every pending message, including the result just
                // sent, has been answered.
                while(Instance.NetworkStatus > 0)
                {
                    yield return 0;
                }

                Invoke("Invoke_ShowPopup", 2.0f);
            }
        }
    }

    /// <summary>
    /// Verifies the battle before a result is sent. The play-time pair must still sum to 100000000
    /// and the stored data check must pass. The first four heroes' ATK, DEF, MaxHP and critical
    /// chance are then rebuilt from base, equipment, map buff and passive data and must match the
    /// live values. Any failure shows an alert whose action exits the application, and returns
    /// false.
    /// </summary>
    private bool Check_Hero_Stat()
    {
        // 전투 중에 발생한 상태에 따른 검증 코드 넣자
        if (NUser_PlayTime + ReverseNUser_PlayTime != 100000000)
        {
            // The two play-time counters move by equal amounts every frame, so any other sum means
            // one was changed outside LateUpdate.
            Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code:16");
            return false;
        }
        if (DB.Instance.Check_MPData() == false)
        {
            Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code:15");
            return false;
        }
        bool checkHack = false;
        List<Battle_Data_Unit> stats = new List<Battle_Data_Unit>();
        // Only the first four heroes (one team), or fewer if the list is shorter, are rebuilt, and
        // stats index j matches hero list index j.
        for (int i = 0; i < Mathf.Min(4, Instance.List_CheckHeroUnits.Count); i++)
        {
            Unit unit = Instance.List_CheckHeroUnits[i];
            if(unit == null)
            {
                stats.Add(null);
                continue;
            }
            
            // 데이버 버프 전부 제외
            unit.Release_AllBuff();

            // Rebuilds the hero from level, force and super force with every buff released, so
            // buffs active at the end of battle cannot cause a mismatch.
            Battle_Data_Unit infomation = new Battle_Data_Unit();
            infomation.Hero_Index = unit.BattleData.Hero_Index;
            infomation.Level = unit.BattleData.Level;
            infomation.Force = unit.BattleData.Force;
            infomation.Super_Force = unit.BattleData.Super_Force;
            infomation.IsDead = unit.IsDead;
            Calculate_BattleData.Calc_Hero_Stat(ref infomation);
            Calculate_BattleData.Calc_Equipment_Stat(ref infomation, unit.PlayData);
            if(unit.BattleData.MapBuff_Stat.Calculate)
            {
                Calculate_BattleData.Calc_MapBuff_Stat(ref infomation);
            }


            switch(Instance.BattleType)
            {
                case Battle_Type.Colosseum:
                case Battle_Type.Guild_Battle:
                {
                        // PvP applies the same multipliers as the live stats. Example: MaxHP 1000
                        // becomes 3000, and DEF 50 becomes (int)(50 * 0.8) = 40.
                        infomation.Last_Stat.MaxHP = (ObscuredInt)(int)((int)infomation.Last_Stat.MaxHP * 3.0f);
                        infomation.Last_Stat.DEF = (ObscuredInt)(int)((int)infomation.Last_Stat.DEF * 0.8f);
                        break;
                }
            }

            stats.Add(infomation);
        }
        // Adds each living hero's passive to the rebuilt stats: to itself, to each group member,
        // or to each team member. Slots at or beyond stats.Count are skipped, and null slots are
        // skipped for group and team passives.
        Battle_Data_Unit unitStats = null;
        for (int i = 0; i < Instance.List_CheckHeroUnits.Count; i++)
        {
            Unit unit = Instance.List_CheckHeroUnits[i];
            if(unit == null)
            {
                continue;
            }
            // 히어로만 패시브 점수 추가
            if (!unit.IsDead)
            {
                // 본인의 데이터
                if (unit.BattleData.Passive.Target == Passive_Target.자신)
                {
                    if (unit.Team_Position >= stats.Count) { continue; }

                    // Passive strength grows with grade above the base grade. Example: Value 10,
                    // Increase_Factor 2, grade 5 and MinGrade 3 give 10 + 2 * 2 = 14.
                    float increaseValue = unit.BattleData.Passive.Value + unit.BattleData.Passive.Increase_Factor * (unit.PlayData.Data.Grade - unit.PlayData.Base.MinGrade);

                    unitStats = stats[i];
                    Calculate_BattleData.Calc_Passive_Stat(ref unitStats, unit.BattleData.Passive, increaseValue , true);
                }
                // 파티원의 데이터
                else if (unit.BattleData.Passive.Target == Passive_Target.아군파티)
                {
                    for (int j = 0; j < unit.MyGroup.Count; j++)
                    {
                        if(unit.MyGroup[j].Team_Position >= stats.Count) { continue; }
                        unitStats = stats[unit.MyGroup[j].Team_Position];
                        if(unitStats ==null)
                        {
                            continue;
                        }
                        float increaseValue = unit.BattleData.Passive.Value   + unit.BattleData.Passive.Increase_Factor * (unit.PlayData.Data.Grade - unit.PlayData.Base.MinGrade);
                        Calculate_BattleData.Calc_Passive_Stat(ref unitStats, unit.BattleData.Passive, increaseValue , true);
                    }
                }
                else if (unit.BattleData.Passive.Target == Passive_Target.아군전체)
                {
                    for (int j = 0; j < unit.List_MyTeam.Count; j++)
                    {
                        if (unit.List_MyTeam[j].Team_Position >= stats.Count) { continue; }
                        unitStats = stats[unit.List_MyTeam[j].Team_Position];
                        if (unitStats == null)
                        {
                            continue;
                        }
                        float increaseValue = unit.BattleData.Passive.Value  + unit.BattleData.Passive.Increase_Factor * (unit.PlayData.Data.Grade - unit.PlayData.Base.MinGrade);
                        Calculate_BattleData.Calc_Passive_Stat(ref unitStats, unit.BattleData.Passive, increaseValue , true);
                    }
                }
            }
        }
        

        // 오류코드 일단 알림
        // 1. 공격력 체크
        for (int j = 0; j < Mathf.Min(4, Instance.List_CheckHeroUnits.Count); j++)
        {
            Unit unit = Instance.List_CheckHeroUnits[j];
            if (unit == null)
            {
                Debug.Log("hero null : " + j);
                continue;
            }
            // checkHack is true for a present hero unless every one of the four compared stats
            // matches. The first mismatching hero stops the check with a debugger break and
            // returns false.
            checkHack = true;
            Debug.Log("I : " + j + " : " + unit.Data_Index);
            if (unit.BattleData.ATK != stats[j].ATK)
            {
                Debug.Log(unit.BattleData.ATK + " / " + stats[j].ATK);
                Debug.Log(unit.BattleData.Body_Stat.ATK + " / " + stats[j].Body_Stat.ATK);
                Debug.Log(unit.BattleData.Buff_Stat.ATK + " / " + stats[j].Buff_Stat.ATK);
                Debug.Log(unit.BattleData.MapBuff_Stat.ATK + " / " + stats[j].MapBuff_Stat.ATK);
                Debug.Log(unit.BattleData.Passive_Stat.ATK + " / " + stats[j].Passive_Stat.ATK);




                Debug.LogError("ATK 오류");
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code:11");
                

            }
            else if (unit.BattleData.DEF != stats[j].DEF)
            {
                Debug.Log(unit.BattleData.DEF + " / " + stats[j].DEF);
                Debug.Log(unit.BattleData.Body_Stat.DEF + " / " + stats[j].Body_Stat.DEF);
                Debug.Log(unit.BattleData.Buff_Stat.DEF + " / " + stats[j].Buff_Stat.DEF);
                Debug.Log(unit.BattleData.MapBuff_Stat.DEF + " / " + stats[j].MapBuff_Stat.DEF);
                Debug.Log(unit.BattleData.Passive_Stat.DEF + " / " + stats[j].Passive_Stat.DEF);
                Debug.LogError("DEF 오류");
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code:12");

            }
            else if (unit.BattleData.MaxHP != stats[j].MaxHP)
            {
                Debug.Log(unit.BattleData.MaxHP + " / " + stats[j].MaxHP);
                Debug.Log(unit.BattleData.Body_Stat.MaxHP + " / " + stats[j].Body_Stat.MaxHP);
                Debug.Log(unit.BattleData.Buff_Stat.MaxHP + " / " + stats[j].Buff_Stat.MaxHP);
                Debug.Log(unit.BattleData.MapBuff_Stat.MaxHP + " / " + stats[j].MapBuff_Stat.MaxHP);
                Debug.Log(unit.BattleData.Passive_Stat.MaxHP + " / " + stats[j].Passive_Stat.MaxHP);
                Debug.LogError("MaxHP 오류");
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code:13");

            }
            else if (unit.BattleData.Critical_Chance != stats[j].Critical_Chance)
            {
                Debug.Log(unit.BattleData.Critical_Chance + " / " + stats[j].Critical_Chance);
                Debug.Log(unit.BattleData.Body_Stat.Critical_Chance + " / " + stats[j].Body_Stat.Critical_Chance);
                Debug.Log(unit.BattleData.Buff_Stat.Critical_Chance + " / " + stats[j].Buff_Stat.Critical_Chance);
                Debug.Log(unit.BattleData.MapBuff_Stat.Critical_Chance + " / " + stats[j].MapBuff_Stat.Critical_Chance);
                Debug.Log(unit.BattleData.Passive_Stat.Critical_Chance + " / " + stats[j].Passive_Stat.Critical_Chance);
                Debug.LogError("Critical_Chance 오류");
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조) + "Code:14");
            }
            else
            {
                checkHack = false;
            }

            if (checkHack)
            {
                Debug.LogWarning("Break!");
                Debug.Break();
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Ends the battle as a failure unless a clear or fail already ran. It disables buttons, plays
    /// the fail sound, and after the stat check submits the result and waits for the server before
    /// the popup shows one second later.
    /// </summary>
    public IEnumerator Set_Stage_Fail()
    {
        Manager_BattleUI.Instance.Disable_ButtonUI();
        if (Is_StageClear_Process == false)
        {
            Manager_Chatting.Instance.OnClick_Close();
            Is_StageClear_Process = true;

            CanPause = false;
            Manager_Sound.Instance.PlayBGM(SOUND_BGM.None);


            // Effect
            Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_012_MAPCLEARFAILED);

            // A failed stat check leaves StageStatus unchanged and shows no popup; the alert from
            // the check is all the player sees.
            if (Check_Hero_Stat())
            {
                StageStatus = StagePlay_Status.Fail;

                if(Manager_Game.Instance.BattleType == Battle_Type.Stage ||
                    Manager_Game.Instance.BattleType == Battle_Type.Tower ||
                    Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid ||
                    Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid ||
                    Manager_Game.Instance.BattleType == Battle_Type.Colosseum ||
                    Manager_Game.Instance.BattleType == Battle_Type.Guild_Battle ||
                    Manager_Game.Instance.BattleType == Battle_Type.Time_Attack ||
                    Manager_Game.Instance.BattleType == Battle_Type.Daily_Dungeon)
                {
                    NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Result, Result_Network,
                                                                              Document.PlayingData.Last_StagePlay.StagePlayID, StageStatus,
                                                                              (int)User_StageDamage, (int)User_Monster_Kill_Count, (int)User_Boss_Kill_Count, (int)User_Hero_Dead_Count, NUser_PlayTime, (int)Count_DestroyGoldBox);
                }
                else
                {
                    Debug.Log("레절트 화면이 없는 모드는 대기합니다.");
                }
                while(Instance.NetworkStatus > 0)
                {
                    yield return 0;
                }

                Invoke("Invoke_ShowPopup", 1.0f);
            }
        }
    }

    /// <summary>
    /// Modes with the battle result screen use it; any other mode shows the stage result popup with
    /// the final status.
    /// </summary>
    private void Invoke_ShowPopup()
    {
        Debug.Log("Invoke_ShowPopup()");
        switch (BattleType)
        {
            case Battle_Type.Stage:
            case Battle_Type.Tower:
            case Battle_Type.Boss_Raid:
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Raid:
            case Battle_Type.Time_Attack:
            case Battle_Type.Daily_Dungeon:
            case Battle_Type.Guild_Battle:
                ControlUI_Result_Battle.Instance.Show_Result();
                break;

            default:
                PopupContents_StageResult.Instance.Show_Popup(Document.PlayingData.Last_StagePlay, StageStatus);
                break;
        }
    }

    /// <summary>
    /// Replay asks the server to enter the same stage again, and only with no pending message and
    /// no scene loading. Result_Network loads the scene when the answer arrives.
    /// </summary>
    public void Replay_CurrentStage()
    {
        if (NetworkStatus == 0 && Manager_Game.Instance.IsLoading == false)
        {
            StageStatus = StagePlay_Status.Start;
            NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Enter, Result_Network,
                Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage, Manager_Game.Instance.BattleType);
        }
    }

    public void Play_NextStage()
    {
        if (NetworkStatus == 0 && Manager_Game.Instance.IsLoading == false)
        {
            if (Manager_Game.Instance.BattleType == Battle_Type.Stage)
            {
                // Stage indices stop at 9, so advancing works from indices 0 to 8; at 9 the player
                // gets an alert.
                if (Document.PlayingData.Selected_Stage < 9)
                {
                    Document.PlayingData.Selected_Stage++;

                    NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Enter, Result_Network,
                        Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage, Manager_Game.Instance.BattleType);
                }
                else
                {
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_다음스테이지_불가));
                }
            }
            else if (Manager_Game.Instance.BattleType == Battle_Type.Tower)
            {
                // Tower floors advance while the current index is below the number of tower stage
                // entries.
                if (Document.PlayingData.Selected_Stage < Document.Data.List_FantasyStageDatas.Count)
                {
                    Document.PlayingData.Selected_Stage++;
                    NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Enter, Result_Network,
                        Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage, Manager_Game.Instance.BattleType);
                }
                else
                {
                    Debug.LogError("더이상 탑이 없음");
                }
            }
        }
    }

    /// <summary>
    /// Answers every message this manager sends. Errors re-enable the result UI buttons for a
    /// retry; a successful Stage_Enter loads the battle scene for the mode, and result messages
    /// record the code. Every call ends by subtracting its message ID from NetworkStatus.
    /// </summary>
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);

        Debug.LogWarning("에너지 시간 : "+Document.PlayingData.Get_LastEnergyTime());
        Debug.LogWarning("티켓 시간 : "+Document.PlayingData.Get_LastTicketTime());

        if (error < 0)
        {
            // 오류가 일단은 재시도
            Debug.LogWarning(string.Format("네트워크 오류 : {0} - {1}",(int)error, error.ToString()));
            if (PopupContents_StageResult.Instance != null)
            {
                PopupContents_StageResult.Instance.IsClickProcess = false;
            }
            if(ControlUI_Result_Battle.Instance != null)
            {
                ControlUI_Result_Battle.Instance.IsClickProcess = false;
            }
        }
        else
        {
            switch (msg)
            {
                case Network_Message_Type.Stage_Enter:
                {
                    Debug.Log("here");
                    StageStatus = StagePlay_Status.Start;
                    if (Manager_Game.Instance.BattleType == Battle_Type.Stage)
                    {
                        // Stage battles load the world's scene. Example: world 2 gives
                        // "Scene_Battle_02_00". Time attack uses the selected stage number in the
                        // same pattern.
                        string sceneName = string.Format("Scene_Battle_{0:00}_{1:00}", Document.PlayingData.Selected_World, 0);
                        Load_Scene(sceneName, Game_State.Battle);
                    }
                    else if (Manager_Game.Instance.BattleType == Battle_Type.Colosseum ||
                             Manager_Game.Instance.BattleType == Battle_Type.Guild_Battle)
                    {
                        Load_Scene("Scene_Battle_PVP", Game_State.Battle);
                    }
                    else if (Manager_Game.Instance.BattleType == Battle_Type.Tower)
                    {
                        Load_Scene("Scene_Battle_Tower", Game_State.Battle);
                    }
                    else if (Manager_Game.Instance.BattleType == Battle_Type.Time_Attack)
                    {
                        Debug.LogWarning("타임어택");
                        string sceneName = string.Format("Scene_Battle_{0:00}_{1:00}", Document.PlayingData.Selected_Stage, 0);
                        Load_Scene(sceneName, Game_State.Battle);
                    }

                    break;
                }
                case Network_Message_Type.Stage_Result:
                    {
                        int[] resultData = objResultData as int[];
                        // 로그만 찍고 끝
                        this.resultCode = error;
                        if(NetworkStatus != 0)
                        {
                            if(PopupContents_StageResult.Instance != null)
                            {
                                PopupContents_StageResult.Instance.IsClickProcess = false;
                            }
                            if(ControlUI_Result_Battle.Instance != null)
                            {
                                ControlUI_Result_Battle.Instance.IsClickProcess = false;
                            }
                        }
                        break;
                    }
                case Network_Message_Type.PVP_Rank_Result:
                    {
                        this.resultCode = error;
                        if (NetworkStatus != 0)
                        {
                            PopupContents_StageResult.Instance.IsClickProcess = false;
                        }
                        if(ControlUI_Result_Battle.Instance != null)
                        {
                            ControlUI_Result_Battle.Instance.IsClickProcess = false;
                        }
                        break;
                    }
            }
        }

        // Pairs with the addition made when the message was sent, so NetworkStatus returns to zero
        // once all answers have arrived, whether they succeeded or failed.
        NetworkStatus -= nMessageID;
    }

    #endregion
}
