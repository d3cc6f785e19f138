/*
 * Keeps the game's shared runtime state on one MonoBehaviour singleton and exposes it through
 * static properties: server data, saved user and app data, current play data, and two id-to-text
 * dictionaries. Awake registers the first instance, so every static accessor needs it to exist.
 * Init_Document loads or creates both save files, counts the launch, writes both files back, then
 * starts the translation and speech tables. Text lookups by an object's Hash read the dictionaries
 * filled by Make_TextData, and table lookups go through DB.Data.
 */
using UnityEngine;
using System.Collections.Generic;

//수정일 : 2014. 7. 7
// 모든 Data를 할당하기 위한 상관 객체
// 세이브 할때는 string 이나 rawValue를 Save 할 것.
//Document는 data와, Table
//SaveData는 세이브에 필요한 데이터
//모두 static 형태
public class Document : MonoBehaviour{
	//서버가 바이너리 형식의 data를 요구시 저장
	//"블라블라" , "블라블라" /n
	//정보를 나누어 줌
	public Server_Data m_serverData = new Server_Data();

	/// <summary>
	/// The single live instance. Every static property dereferences it, so they throw until Awake
	/// has run, and a second Document destroys its own GameObject instead of replacing it.
	/// </summary>
	static Document m_this = null;
	public static Server_Data ServerData
	{
		get { return m_this.m_serverData; }
		set { m_this.m_serverData = value; }
	}
	public static SaveData UserData{
		get { return m_this.m_SaveData;}
	}
	public static SaveAppData AppData{
		get { return m_this.m_SaveAppData;} 
	}

	public static PlayData_Game PlayingData{
		get { return m_this.m_playData;}
		set { m_this.m_playData = value;}
	}

	public static Document Instance{
		get { return m_this;}
	}
	//언어 데이터 리스트
	private Dictionary<int,string> textData_Name = new Dictionary<int, string>();
	private Dictionary<int,string> textData_Desc = new Dictionary<int, string>();
	
	public static Dictionary<int,string> Data_Name{
		get { return m_this.textData_Name;}
	}
	
	public static Dictionary<int,string> Data_Desc{
		get { return m_this.textData_Desc;}
	}
	
	public static MPData Data{
		get{ return DB.Data;}
	}

	//Save Values
	public bool m_firstLoginUser = false;
	public PlayData_Game m_playData;
	public SaveData m_SaveData;
	public SaveAppData m_SaveAppData;
	public string PushID;

	void Awake(){
		if(Document.Instance!=null){
			Destroy(gameObject);
			return;
		}	
		m_this = this;
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Reads the cumulative experience list for the grade, keyed as total_exp_grade_ plus the
	/// grade, and returns its entry at the level index. A missing key or an out-of-range level
	/// throws.
	/// </summary>
	public int Get_ExpMax(int nGrade , int nLevel)
	{
		return PlayingData.Dictionary_Datas[string.Format("total_exp_grade_{0}",nGrade)][nLevel];
	}

	public int Get_ExpCurrent(int nGrade , int nLevel)
	{
		return (Get_ExpMax(nGrade,nLevel) - Get_ExpMax(nGrade,nLevel -1));
	}

	/// <summary>
	/// Walks the cumulative list from nLevel up, moving to level i + 1 while nTotalExp is strictly
	/// greater than list[i], and stops at the first entry it does not exceed. Example: list 0, 100,
	/// 300, 600, nLevel 1, total 350 moves to 2, then 3, stops at 600 and returns 3. A total below
	/// list[1] returns nLevel unchanged, and the cap of 30 is reached only when the loop runs off
	/// the end.
	/// </summary>
	public int Calc_UnitLevel(int nGrade , int nLevel, int nTotalExp)
	{
		List<int> list = PlayingData.Dictionary_Datas[string.Format("total_exp_grade_{0}",nGrade)];
		int nCurrent = list[1];
		for(int i = nLevel; i < list.Count; i++)
		{
			if(nCurrent > nTotalExp)
				return nLevel;
			
			if(nTotalExp > list[i])
			{
				nLevel = i+1;
				nCurrent = list[i];
			}
			else
				return nLevel;
		}
		
		if(nLevel > 30)
			nLevel = 30;
		
		return nLevel;
	}

	// Text 문자열 데이터를 Data에 할당
	public void Make_TextData()
	{		
		// A filled name table counts as both tables loaded, so later calls do nothing.
		if(textData_Name.Count > 0)
			return;
		
		string src;
		if( Manager_Game.Instance.LanguageIndex == 0 )
			src = Manager_File.Load_Secret<string>("TextData_Name_KOR.dat",false) as string;
		else
		{
			TextAsset text = Resources.Load("TextData_Name_TW") as TextAsset;
			src = text.text;
		}
		
		// Each line is a five-digit id, one separator character, then the text: 10001 Sword gives
		// key 10001 and value Sword. Empty pieces are skipped, and a repeated id is logged before
		// Dictionary.Add throws on it.
		string[] arrtext = src.Split( '\n' );
		for(int i =0 ; i < arrtext.Length ; i++)
		{
			if(string.IsNullOrEmpty(arrtext[i]))
				continue;
			
			if(textData_Name.ContainsKey(int.Parse(arrtext[i].Substring(0,5))))
				Debug.LogError(arrtext[i]);
			
			textData_Name.Add( int.Parse(arrtext[i].Substring(0,5)) ,   arrtext[i].Substring(6) );
		}
		
		if( Manager_Game.Instance.LanguageIndex == 0 )
			src = Manager_File.Load_Secret<string>("TextData_Description_TW.dat",false) as string;
		else
		{
			TextAsset text = Resources.Load("TextData_Description_TW") as TextAsset;
			src = text.text;
		}
		arrtext = src.Split( '\n' );
		for(int i =0 ; i < arrtext.Length ; i++)
		{
			if(string.IsNullOrEmpty(arrtext[i]))
				continue;

			if(textData_Desc.ContainsKey(int.Parse(arrtext[i].Substring(0,5))))
				Debug.LogError(arrtext[i]);

			textData_Desc.Add( int.Parse(arrtext[i].Substring(0,5)) ,   arrtext[i].Substring(6) );
		}
	}

	/// <summary>
	/// Picks uniformly among units of the grade whose Hero_Index is below 8000; Random.Range
	/// excludes its upper bound, and with no match the indexing throws.
	/// </summary>
	public int Get_Test_RandomHero(int nGrade)
	{
		List<Data_Unit> list = new List<Data_Unit>();

		for(int i=0;i<DB.Data.List_DataUnits.Count;i++)
		{
			if(DB.Data.List_DataUnits[i].Grade == nGrade && DB.Data.List_DataUnits[i].Hero_Index < 8000)
				list.Add(DB.Data.List_DataUnits[i]);
		}

		int nRandom = Random.Range(0,list.Count);
		return list[nRandom].Hero_Index;
	}
	
	// 게임 최초 실행시 데이터 할당
	public void Init_Document()
	{

		if(Load_UserData())
		{
			Debug.LogWarning("유저 데이터 로드 : " + m_SaveData.Setup.On_BGM);
			m_firstLoginUser = false;
		}
		else
		{
			m_SaveData = new SaveData();
			Debug.LogWarning("게임을 처음으로 실행한 유저");
			m_firstLoginUser = true;	
		}

		if(Load_AppData())
		{
			Debug.LogWarning("앱 데이터 로드");
		}
		else
		{
			m_SaveAppData = new SaveAppData();
			Debug.LogWarning("게임을 진짜 최초로 실행함");
		}		

		m_SaveData.GamePlay_Count++;

		if(m_playData == null)
			m_playData = new PlayData_Game();

		// Writing both files here makes sure they exist, so the next launch takes the load
		// branches.
		Save_UserData();
		Save_AppData();

		// HeroSpeechManager.Init loads only once per process, so a call from Delete_Save does not
		// reload it.
		TranslateMessage.Init();

		HeroSpeechManager.Init();
	}

	//Make StageLog
	public void Make_StageLog()
	{		
		// Keeps one log per table stage, matched by leveling, world and stage index; an existing
		// log keeps its progress but gets the current table row and Idx. Needs m_playData, which
		// Init_Document creates.
		for(int i=0;i<Data.List_StageDatas.Count;i++)
		{
			PlayData_StageLog log = m_playData.Find_StageLog( (int)Data.List_StageDatas[i].Leveling, Data.List_StageDatas[i].World_Index, Data.List_StageDatas[i].Stage_Index);
			if(log == null)
			{
				log = new PlayData_StageLog();
				log.Data = Data.List_StageDatas[i];
				log.Stage_Idx = Data.List_StageDatas[i].Idx;

				m_playData.List_PlayStage.Add(log);
			}
			else
			{
				log.Data = Data.List_StageDatas[i];
				log.Stage_Idx = Data.List_StageDatas[i].Idx;
			}
		}	
	}
	
	//텍스트 호출 언어 데이터
	public static string Get_UnitName(PlayData_Hero hero)
	{
		return Get_HashText_Name(Data.Get_UnitData(hero.Hero_Index));
	}

	public static string Get_HashText_Name(Data_Object obj)
	{
		if(obj == null)
			return string.Empty;

		// Hash must be a numeric string or int.Parse throws. The two-character sequence backslash
		// n in the stored text becomes the platform newline, and an unknown id gives an empty
		// string.
		int i = int.Parse(obj.Hash);
			
		if(Data_Name.ContainsKey(i))
			return Data_Name[int.Parse(obj.Hash)].Replace("\\n",System.Environment.NewLine);
		else
			return string.Empty;
	}
	
	public static string Get_HashText_Description(Data_Object obj)
	{
		if(obj == null)
			return string.Empty;

		int i = int.Parse(obj.Hash);

		if(Data_Desc.ContainsKey(i))
			return Data_Desc[int.Parse(obj.Hash)].Replace("\\n",System.Environment.NewLine);
		else
			return string.Empty;
	}
	
	//Save / Load
	public static void Save_AppData(){
		Manager_File.Save_Secret("appdata.dat",m_this.m_SaveAppData, typeof(SaveAppData),false,true);
	}
	
	public static void Save_UserData(){
		// The current file is copied over userdata_backup.dat first, so the previous save stays on
		// disk after each write.
		if(System.IO.File.Exists(Application.persistentDataPath + "/userdata.dat"))
			System.IO.File.Copy(Application.persistentDataPath + "/userdata.dat", Application.persistentDataPath + "/userdata_backup.dat", true);
		
		Manager_File.Save_Secret("userdata.dat",m_this.m_SaveData, typeof(SaveData),false, true);
	}
	
	public static void Delete_Save(){
		if(System.IO.File.Exists(Application.persistentDataPath + "/userdata.dat"))
			System.IO.File.Delete(Application.persistentDataPath + "/userdata.dat");
		if(System.IO.File.Exists(Application.persistentDataPath + "/userdata_backup.dat"))
			System.IO.File.Delete(Application.persistentDataPath + "/userdata_backup.dat");
		
		// appdata.dat is kept. Init_Document then finds no user file, builds a fresh SaveData,
		// flags a first login and saves it.
		m_this.Init_Document();
	}
	
	bool Load_UserData(){
		if(System.IO.File.Exists(Application.persistentDataPath + "/userdata.dat")){
			m_SaveData = Manager_File.Load_Secret<SaveData>("userdata.dat",false);
			return true;
		}
		return false;
	}
	
	bool Load_AppData(){
		if(System.IO.File.Exists(Application.persistentDataPath + "/appdata.dat")){
			m_SaveAppData = Manager_File.Load_Secret<SaveAppData>("appdata.dat",false);		
			return true;
		}
		return false;
	}
	
	public void Delete_UserSaveFile()
	{
		if(System.IO.File.Exists(Application.persistentDataPath + "/userdata.dat")){
			System.IO.File.Delete(Application.persistentDataPath + "/userdata.dat");
			Application.Quit();
		}		
	}
}
