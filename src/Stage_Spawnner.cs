/*
 * Spawns stage monsters from pattern strings, one character per step. Init_Data collects the
 * Respawn_Position_NN objects and resets the counters. Once the stage has started, is unpaused and
 * the timer runs out, LateUpdate runs one of two modes. Wave mode reads patterns in the order
 * List_Waves gives, and random mode picks a new pattern after each one. IsWait holds spawning
 * until no monsters are alive, and IsEnd clears the stage once everything is dead after Max_Wave
 * waves.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_Spawnner : MonoBehaviour 
{
	private static Stage_Spawnner m_this = null;
	public static Stage_Spawnner Instance { get { return m_this; } }
	private void Awake() 
	{
		if(m_this == null)
		{
			m_this = this;
			return;
		}
		Debug.LogError("중복 생성됨");
	}

	public Monster_Spawn_Type SpawnType = Monster_Spawn_Type.None;
	public List<Data_StageMonster> List_SpawnMonsters = new List<Data_StageMonster>();

	public List<string> List_Patterns = new List<string>();
	public List<int> List_Waves = new List<int>();
	public int Current_Wave = -1, Current_Pattern = -1, Current_Step = -1;

	public int Max_Wave = -1;

	public float WaveTime = 1f;
	public float Left_TimeNextCreate = 0f;

	public List<Transform> List_Resapwn_Positions = new List<Transform>();

	public bool IsWait, IsEnd;

	public void Init_Data(Monster_Spawn_Type type, int nMaxWave, List<Data_StageMonster> listMonster, List<string> listPattern, List<int> listWaves)
	{
		List_Resapwn_Positions.Clear();

		int indx = 0;

		// Respawn points are read in order from 00 upward and the search stops at the first
		// missing number, so a gap hides every later point.
		GameObject go = GameObject.Find(string.Format("Respawn_Position_{0:00}",indx));
		while(go != null)
		{
			List_Resapwn_Positions.Add(go.transform);

			indx++;
			
			go = GameObject.Find( string.Format("Respawn_Position_{0:00}",indx));
		}

		Max_Wave = nMaxWave;

		SpawnType = type;
		List_SpawnMonsters = listMonster;
		List_Patterns = listPattern;
		Left_TimeNextCreate = 1f;

		List_Waves = listWaves;
		// RandomPattern mode indexes List_Patterns with Current_Pattern, so the first wave picks a
		// random pattern here.
		Current_Pattern = Random.Range(0, List_Patterns.Count);
		Current_Wave = 0;
		Current_Step = 0;
	}

	private void LateUpdate()
	{
		if(!Manager_Stage.Instance.IsStart)
			return;

		if(Manager_Stage.IsPause)
			return;
		
		// IsEnd is checked first, so after the last wave nothing more spawns and only the clear
		// check runs.
		if(IsEnd)
		{
			if(Manager_Stage.Instance.Live_MonsterCount == 0)
				Manager_Stage.Instance.Set_Stage_Clear();

			return;
		}		
		if(IsWait)
		{			
			if(Manager_Stage.Instance.Live_MonsterCount == 0)
				IsWait = false;
			else
				return;
		}
		
		Left_TimeNextCreate -= Manager_Stage.DeltaTime;
		if(0 > Left_TimeNextCreate)
		{
			switch(SpawnType)
			{
			case Monster_Spawn_Type.Wave:
				Create_Monster_ByWave();
				break;

			case Monster_Spawn_Type.RandomPattern:
				Create_Monster_ByPattern();
				break;
			}
		}
	}

	/// <summary>
	/// Each digit spawns the monster at that index in List_SpawnMonsters at a random respawn point,
	/// one second apart; only single digits 0 to 9 are possible. The last character ends the wave:
	/// C waits three seconds, and W waits until all monsters die. For example, 01W spawns monster
	/// 0, then monster 1, then waits.
	/// </summary>
	private void Create_Monster_ByPattern()
	{
		string pattern = List_Patterns[Current_Pattern];

		if (Current_Step < pattern.Length) 
		{
			if(Current_Step == pattern.Length -1)
			{
				if(pattern[Current_Step] == 'C')
				{
					Left_TimeNextCreate = 3f;
				}
				else if(pattern[Current_Step] == 'W')
				{
					IsWait = true;
				}
				else
				{
					Debug.LogError("패턴 마지막 글자 틀림");
				}

				Current_Wave ++;
				Current_Step = 0;
				
				Current_Pattern = Random.Range(0, List_Patterns.Count);

				if(Current_Wave == Max_Wave)
					IsEnd = true;
			}
			else
			{
				int nMonIndx = int.Parse(pattern[Current_Step].ToString());
				Data_StageMonster data = List_SpawnMonsters[nMonIndx];
				
				int respawn = Random.Range(0, List_Resapwn_Positions.Count);
				
				Manager_Stage.Instance.Create_Monster(data, List_Resapwn_Positions[respawn]);
				Left_TimeNextCreate = 1f;
				Current_Step++;
			}
		}
	}

	private void Create_Monster_ByWave()
	{
		// Follows the same step rules as pattern mode, but steps are spaced by WaveTime and the
		// wave number picks the pattern through List_Waves. For example, List_Waves [2, 0] uses
		// pattern 2 first.
		string pattern = List_Patterns[List_Waves[Current_Wave]];
		
		if (Current_Step < pattern.Length) 
		{
			if(Current_Step == pattern.Length -1)
			{
				if(pattern[Current_Step] == 'C')
				{
					Left_TimeNextCreate = WaveTime * 3f;
				}
				else if(pattern[Current_Step] == 'W')
				{
					IsWait = true;
				}
				
				Current_Step = 0;
				Current_Wave ++;
				
				if(Current_Wave == Max_Wave)
					IsEnd = true;
			}
			else
			{
				int nMonIndx = int.Parse(pattern[Current_Step].ToString());
				Data_StageMonster data = List_SpawnMonsters[nMonIndx];
				
				int respawn = Random.Range(0, List_Resapwn_Positions.Count);
				
				Manager_Stage.Instance.Create_Monster(data, List_Resapwn_Positions[respawn]);
				Left_TimeNextCreate = WaveTime;
				Current_Step++;
			}
		}
	}
}
