/*
 * Plays scripted dialogue and tutorial scenes as one persistent singleton, driven by the player's
 * saved script step. The Check_ and Have_Quest_ methods compare the part at UserDB.Script_Step
 * with the selected level, world and stage. Check_Script_Play then runs Script_Start, which builds
 * the UI from a prefab, and SetNextScript, which makes a fresh Scrpit_Player for each line.
 * Sript_Start sends that line to a step coroutine, and every step ends by setting Player.IsEnd.
 * Each LateUpdate, Script_Update reads IsEnd, IsWait, button flags and keys to advance, finish the
 * typing or request AllSkip. AllSkip reports the next step to the server, waits for the shared
 * NetworkStatus counter to drain, tears the UI down and sets AllIsEnd, which Check_Script_Play
 * waits on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// LateUpdate only acts on Script. AllSkip sets Exit, and Script_Update sets None just before
/// starting AllSkip, so the update loop stops while teardown runs.
/// </summary>
public enum ChatScriptMode { None, Script, Exit };
public class Manager_Script : MonoBehaviour
{
	#region SINGLETON PATTERN
	/// <summary>
	/// Set by the first instance to reach Awake; later copies are destroyed before they can
	/// overwrite it.
	/// </summary>
	private static Manager_Script m_this = null;
	public static Manager_Script Instance { get { return m_this; } }
	#endregion

	#region GUI Control Script
	/// <summary>
	/// NGUI button handlers wired in Script_Start; they only raise flags, which Script_Update
	/// consumes in the next LateUpdate.
	/// </summary>
	public void Click_BtnAllSkip() { Click_AllSkip = true; }
	public void Click_BtnFocus() { Click_Focus = true; }
	public void Click_BtnSkip() { Click_Skip = true; }
	#endregion

	public int Text_Episode = 1;
	public int Test_Level = 1;
	public int Test_World = 1;
	public int Test_Stage = 1;
	public Script_Part_Type TestParts = Script_Part_Type.None;
	public Data_Script dataScript;
	public ChatScriptMode Mode = ChatScriptMode.None;
	/// <summary>
	/// Set by Script_Start through Find_Part. Its PartType decides which stage or menu UI AllSkip
	/// restores, and its Index decides whether the all-skip button is offered.
	/// </summary>
	public Data_Script_Part Current_Script;
	public List<Data_Script_Line> Lines;
	/// <summary>
	/// Seconds between typed characters in Script_Talk_Update; a 40-character line takes about 1.2
	/// seconds to type out.
	/// </summary>
	private float TextProcessInterval = 0.03f;
	/// <summary>
	/// Starts at -1 so the first SetNextScript increments it to 0, the first entry of Lines.
	/// </summary>
	public int Current_Line = -1;
	/// <summary>
	/// Length of the current line's Description. Skip writes it into TextProcess to end the typing
	/// loop at once.
	/// </summary>
	public int MaxText = 0;
	public bool AllIsEnd = false;
	public bool Click_Skip = false;
	public bool Click_AllSkip = false;
	public bool Click_Focus = false;
	/// <summary>
	/// 0 means normal play and 1 means an all-skip was requested; the next Script_Update then
	/// starts AllSkip. Script_Update also returns early when it holds 2.
	/// </summary>
	public int AllSkip_Step = 0;
	public int LanguageIndex = 0;
	/// <summary>
	/// Last layout shown: 0 description bubble, 1 left speaker, 2 right speaker, 3 after a fade.
	/// Script_Talk_Update compares against it to decide whether the other bubbles must fade out
	/// first.
	/// </summary>
	public int Prev_Talk = -1;

	/// <summary>
	/// Set by Script_Process_Enter and cleared by AllSkip; Script_Update does nothing while it is
	/// false.
	/// </summary>
	public bool IsPlaying = false;
	/// <summary>
	/// Per-line state, replaced by SetNextScript and set to null by AllSkip, which is why the step
	/// coroutines check it for null before setting IsEnd.
	/// </summary>
	public Scrpit_Player Player = null;
	public UIObject_Script Prefab_Obj_Script = null;
	public UIObject_Script Obj_Script = null;

	/// <summary>
	/// Running sum of message IDs in flight: each send adds the value Send_NetworkMessage returns,
	/// and Result_Network subtracts the ID it receives. For example, a send returning 7 keeps it at
	/// 7 until the reply with ID 7 arrives, and then it is back to 0, which means nothing is
	/// pending.
	/// </summary>
	private int NetworkStatus = 0;

	/// <summary>
	/// Filled from nameKor in Awake so IndexOf can find a name's position for NameFromLanguage.
	/// </summary>
	List<string> List_NameKor = new List<string>();
	string[] nameKor = {
		"레오", "에밀리", "몬스터 버섯", "용병단원", "크로우", "누군가", "로버트 공작", "리본", "대룡", "미쉘", "엘르",
		"다렌", "쉐도우 송", "리치퀸", "미노킹", "드래곤", "에반젤린", "킹스패로우", "토라"
	};
	/// <summary>
	/// Parallel to nameKor: the entry at each index is the replacement for the nameKor entry at the
	/// same index, so both arrays must keep the same order and length.
	/// </summary>
	string[] nameTWN = {
		"雷歐", "小愛", "香菇怪", "傭兵團員", "克勞德", "誰", "羅伯特公爵", "黎玻恩", "花漾春麗", "蜜雪兒", "艾勒兒",
		"塔磊恩", "幻影", "水蛭女王", "米諾王", "龍", "伊凡潔琳", "蘭斯洛", "托拉"
	};

	/// <summary>
	/// A second instance destroys itself immediately, so a scene copy never replaces the one kept
	/// alive by DontDestroyOnLoad.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
			return;
		}
		m_this = this;
		DontDestroyOnLoad(gameObject);

		List_NameKor.AddRange(nameKor);
	}

	/// <summary>
	/// Uses Manager_Game's LanguageIndex, not this class's field. With 0 the name is returned
	/// unchanged. With 1 its position in nameKor picks the nameTWN entry at the same position, and
	/// a name not in the list comes back unchanged. With any other value it returns an empty
	/// string.
	/// </summary>
	string NameFromLanguage(string strName)
	{
		Debug.Log(strName);
		Debug.Log(List_NameKor.IndexOf(strName));
		if (Manager_Game.Instance.LanguageIndex == 0)
			return strName;
		else if (Manager_Game.Instance.LanguageIndex == 1)
		{
			int nameIndex = List_NameKor.IndexOf(strName);
			if (nameIndex < 0)
				return strName;
			return nameTWN[nameIndex];
		}
		else if (Manager_Game.Instance.LanguageIndex == 2)
			return string.Empty;
		return string.Empty;
	}

	void Start () 
	{
		
	}
	
	/// <summary>
	/// True only when the pending part has Episode 0, matches the selected level and world, and has
	/// Stage one below Selected_Stage, and its type is None or 튜토리얼. For example, Selected_Stage 3
	/// matches a part whose Stage is 2. A step past the end of the list returns false.
	/// </summary>
	public bool CheckForceBattleToMenu()
	{
		if (Document.PlayingData.UserDB.Script_Step >= dataScript.List_ScirptPart.Count)
		{
			Debug.LogWarning("더이상 스크립트가 없습니다.");
			return false;
		}
		else
		{
			Data_Script_Part findScript = dataScript.List_ScirptPart[Document.PlayingData.UserDB.Script_Step];
			if (
				findScript.Episode == 0 &&
				findScript.Level == Document.PlayingData.Selected_Leveling &&
				findScript.World == Document.PlayingData.Selected_World &&
				findScript.Stage == Document.PlayingData.Selected_Stage - 1
				)
			{
				if (findScript.PartType == Script_Part_Type.None || findScript.PartType == Script_Part_Type.튜토리얼)
				{
					Debug.LogWarning("지금 메인 메뉴에 메뉴진입이나 튜토리얼 스크립트가 존재한다!! 메뉴로 가자");
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only the Level of the pending part is compared; world and stage are ignored.
	/// </summary>
	public bool Have_Quest_Level(int nLevel)
	{
		if (Document.PlayingData.UserDB.Script_Step >= dataScript.List_ScirptPart.Count)
		{
			Debug.LogWarning("더이상 스크립트가 없습니다.");
			return false;
		}
		else
		{
			Data_Script_Part findScript = dataScript.List_ScirptPart[Document.PlayingData.UserDB.Script_Step];
			if (findScript.Level == nLevel)
				return true;
		}
		return false;
	}
	public bool Have_Quest_World(int nLevel, int nWorld)
	{
		if (Document.PlayingData.UserDB.Script_Step >= dataScript.List_ScirptPart.Count)
		{
			Debug.LogWarning("더이상 스크립트가 없습니다.");
			return false;
		}
		else
		{
			Data_Script_Part findScript = dataScript.List_ScirptPart[Document.PlayingData.UserDB.Script_Step];
			if (findScript.Level == nLevel && findScript.World == nWorld)
				return true;
		}
		return false;
	}

	/// <summary>
	/// As in CheckForceBattleToMenu, the part's Stage is compared against nStage minus one.
	/// </summary>
	public bool Have_Quest_Stage(int nLevel, int nWorld, int nStage)
	{
		if (Document.PlayingData.UserDB.Script_Step >= dataScript.List_ScirptPart.Count)
		{
			Debug.LogWarning("더이상 스크립트가 없습니다.");
			return false;
		}
		else
		{
			Data_Script_Part findScript = dataScript.List_ScirptPart[Document.PlayingData.UserDB.Script_Step];
			if (
				findScript.Level == nLevel &&
				findScript.World == nWorld &&
				findScript.Stage == nStage - 1
				)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The saved step indexes List_ScirptPart directly, so only the next unplayed part can ever
	/// match. A step past the end falls through to the final false.
	/// </summary>
	public bool Check_Script(Script_Part_Type partType)
	{
		Debug.LogWarning("Current Script Step : " + Document.PlayingData.UserDB.Script_Step);
		if (Document.PlayingData.UserDB.Script_Step >= dataScript.List_ScirptPart.Count)
		{
			Debug.LogWarning("더이상 스크립트가 없습니다.");
		}
		else
		{
			Data_Script_Part findScript = dataScript.List_ScirptPart[Document.PlayingData.UserDB.Script_Step];
			if (partType == Script_Part_Type.None || partType == Script_Part_Type.튜토리얼)
			{
				// At step 0, None or 튜토리얼 returns true without checking the position or the part
				// type.
				if (Document.PlayingData.UserDB.Script_Step == 0)
				{
					Debug.LogWarning("1번 스크립트 강제");
					return true;
				}

				Debug.LogWarning(string.Format("{0}, {1}, {2}, {3}, {4}", 
					findScript.Episode, findScript.Level, findScript.World, findScript.Stage, findScript.PartType));
				Debug.LogWarning(string.Format("{0}, {1}, {2}, {3}, {4}", 
					0, Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage, partType));

				Debug.LogWarning("1 : " + (findScript.Level == Document.PlayingData.Selected_Leveling));
				Debug.LogWarning("2 : " + (findScript.World == Document.PlayingData.Selected_World));
				Debug.LogWarning("3 : " + (findScript.Stage == Document.PlayingData.Selected_Stage - 1));
				Debug.LogWarning("4 : " + (findScript.PartType == partType));

				if (
					findScript.Episode == 0 &&
					findScript.Level == Document.PlayingData.Selected_Leveling &&
					findScript.World == Document.PlayingData.Selected_World &&
					findScript.Stage == Document.PlayingData.Selected_Stage - 1 &&
					findScript.PartType == partType
					)
				{
					Debug.LogWarning("스크립트가 있습니다!!!!!");
					return true;
				}
			}
			else
			{
				Debug.LogWarning(string.Format("{0}, {1}, {2}, {3}, {4}", 
					findScript.Episode, findScript.Level, findScript.World, findScript.Stage, findScript.PartType));
				Debug.LogWarning(string.Format("{0}, {1}, {2}, {3}, {4}", 
					0, Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage - 1, partType));
				Debug.LogWarning("1 : " + (findScript.Level == Document.PlayingData.Selected_Leveling));
				Debug.LogWarning("2 : " + (findScript.World == Document.PlayingData.Selected_World));
				Debug.LogWarning("3 : " + (findScript.Stage == Document.PlayingData.Selected_Stage - 1));
				Debug.LogWarning("4 : " + (findScript.PartType == partType));

				if (
					findScript.Episode == 0 &&
					findScript.Level == Document.PlayingData.Selected_Leveling &&
					findScript.World == Document.PlayingData.Selected_World &&
					findScript.Stage == Document.PlayingData.Selected_Stage - 1 &&
					findScript.PartType == partType
					)
				{
					Debug.LogWarning("스크립트가 있습니다!!!!!");
					return true;
				}
			}
		}
		Debug.LogWarning("스크립트가 없습니다!!!!!");
		return false;
	}

	/// <summary>
	/// Callers that yield on this resume only after the scene has fully ended, because Script_Start
	/// returns as soon as it has launched Script_Process_Enter. The requested partType, not the
	/// stored part's type, is what Script_Start passes to Find_Part.
	/// </summary>
	public IEnumerator Check_Script_Play(Script_Part_Type partType)
	{
		if (Check_Script(partType))
		{
			Data_Script_Part findScript = dataScript.List_ScirptPart[Document.PlayingData.UserDB.Script_Step];
			yield return StartCoroutine(Script_Start(findScript.Episode, 
				findScript.Level, findScript.World, findScript.Stage, partType));

			// This loop is what spans the whole scene; it ends when AllSkip sets AllIsEnd as its
			// last step.
			while (!AllIsEnd)
				yield return 0;

			Debug.LogWarning("Check Script Play() 가 종료되었습니다.");
		}
	}

	/// <summary>
	/// Fetches a version number first, then reuses the cached script.dat in persistentDataPath only
	/// when its Version equals that number; otherwise it downloads, writes and reloads the file. A
	/// failed version request leaves scriptVersion at 0, so the cache is then kept only if its
	/// Version is 0. Text that is not a number makes int.Parse throw.
	/// </summary>
	IEnumerator Download_ScriptData()
	{
		Debug.Log(name + " Download_ScriptData()");
		int scriptVersion = 0;
		using (WWW www = new WWW(Global.CDN_ROOT + "/etc/script_version.txt"))
		{
			while (!www.isDone)
				yield return 0;
			if (www.error == null)
			{
				scriptVersion = int.Parse(www.text);
			}
			else
			{
				Debug.LogError(www.error);
			}
		}

		string fileName = Application.persistentDataPath + "/script.dat";
		bool bLoad = false;
		if (System.IO.File.Exists(fileName))
		{
			dataScript = Manager_File.Load_Secret<Data_Script>("script.dat");
			if (dataScript.Version == scriptVersion)
				bLoad = true;
		}
		else
		{
			bLoad = false;
		}
		if(!bLoad)
		{
			WWW wwwdata = new WWW(Global.CDN_ROOT + "/etc/script.dat");
			while (!wwwdata.isDone)
				yield return 0;
			if (wwwdata.error == null)
			{
				// The download overwrites any cached file before it is loaded. If the download
				// fails, dataScript keeps whatever the cache step loaded.
				System.IO.File.WriteAllBytes(fileName, wwwdata.bytes);
				dataScript = Manager_File.Load_Secret<Data_Script>("script.dat");
			}
			else
			{
				Debug.LogError("scriptdata download fail");
			}
		}
	}

	/// <summary>
	/// Shows the first nLength characters of str. Substring throws if nLength exceeds the length,
	/// and Script_Talk_Update's index never goes past it.
	/// </summary>
	public void SetTalk(string str, int nLength)
	{
		Obj_Script.txtTalk.text = str.Substring(0, nLength);
	}
	
	/// <summary>
	/// Returns the first summary whose Episode, Scenario and Part are all 0, whatever script is
	/// current; it returns an empty string if there is none.
	/// </summary>
	public string Get_Current_Summary() {
		for(int i=0; i<dataScript.Summary.List_Summaries.Count; i++) {
			Data_Stage_Summary_Detail temp = dataScript.Summary.List_Summaries[i];
			if( temp.Episode == 0 && temp.Scenario == 0 && temp.Part == 0 ) {
				return temp.Description;
      }
		}

		Debug.Log("not found");
		return string.Empty;
	}

	public void SetTalk(string str)
	{
		Obj_Script.txtTalk.text = str;
	}

	/// <summary>
	/// The caller's Level and World arrive as nSenario and nPart. The method resets all per-scene
	/// state before the UI is built, so flags left over from a previous scene cannot skip this one.
	/// </summary>
	IEnumerator Script_Start(int nEpisode, int nSenario, int nPart, int nStage, Script_Part_Type type)
	{
		Debug.Log(string.Format("Script_Start!! : {0}, {1}, {2}, {3}, {4}", 
			nEpisode, nSenario, nPart, nStage, type), this);

		Mode = ChatScriptMode.Script;

		Current_Script = dataScript.Find_Part(nEpisode, nSenario, nPart, nStage, type);
		Lines = Current_Script.List_Lines;

		Current_Line = -1;
		AllIsEnd = false;
		Click_Skip = false;
		Click_AllSkip = false;
		AllSkip_Step = 0;

		// Any UIObject_Script already present has that component destroyed before a fresh prefab
		// copy is added under "UI Root", which must exist in the scene.
		if (FindObjectOfType<UIObject_Script>() != null)
		{
			DestroyImmediate(FindObjectOfType<UIObject_Script>());
		}
		GameObject obj = NGUITools.AddChild(GameObject.Find("UI Root").gameObject, Prefab_Obj_Script.gameObject);
		Obj_Script = obj.GetComponent<UIObject_Script>();

		// 스킵 버튼이 눌렸을때 호출.
		Obj_Script.btnSkip.onClick.Add(new EventDelegate(Click_BtnSkip));
		// 포커스 버튼이 눌렸을때 호출.
		Obj_Script.Btn_Focus.onClick.Add(new EventDelegate(Click_BtnFocus));
		Obj_Script.Root_Focus.gameObject.SetActive(false);

		// Parts with Index 0 get the all-skip button hidden and never wired up. The others start
		// it transparent and wired, and SetNextScript fades it in at the fifth line.
		if (Current_Script.Index == 0)
		{
			TweenColor.Begin(Obj_Script.btnAllSkip.gameObject, 0.01f, new Color(1f, 1f, 1f, 0f));
			Obj_Script.btnAllSkip.gameObject.SetActive(false);
		}
		else
		{
			TweenColor.Begin(Obj_Script.btnAllSkip.gameObject, 0.01f, new Color(1f, 1f, 1f, 0f));
			Obj_Script.btnAllSkip.onClick.Add(new EventDelegate(Click_BtnAllSkip));
		}

		Obj_Script.txtName.text = string.Empty;
		Obj_Script.txtName.alpha = 0f;
		Obj_Script.txtTalk.text = string.Empty;
		Obj_Script.txtTalk.text = string.Empty;
		Debug.Log(string.Format("Script_Start({0}, {1}, {2}, {3}) : ", nEpisode, nSenario, nPart, nStage, type));
		Debug.LogWarning("Current_Script.PartType : " + Current_Script.PartType);
		// Both battle part types fade to black over 0.5 seconds and then move the stage UI root to
		// z 1000000, out of view. AllSkip moves it back to 0.
		if (Manager_Game.Instance.State == Game_State.Battle)
		{
			switch (Current_Script.PartType)
			{
				case Script_Part_Type.전투진입:
					yield return StartCoroutine(FadeTo(new Color(0f, 0f, 0f, 0f), Color.black, 0.5f));
					Manager_Stage.Instance.Transition.gameObject.SetActive(false);
					Manager_Stage.Instance.UIRootObj.transform.localPosition = new Vector3(0f, 0f, 1000000f);
					break;
				case Script_Part_Type.전투종료:
					yield return StartCoroutine(FadeTo(new Color(0f, 0f, 0f, 0f), Color.black, 0.5f));
					Manager_Stage.Instance.UIRootObj.transform.localPosition = new Vector3(0f, 0f, 1000000f);
					break;
			}
		}
		else if (Manager_Game.Instance.State == Game_State.MainMenu)
		{
			switch (Current_Script.PartType)
			{
				// In the main menu the menu transition is switched off and the script background
				// is set to black. Tutorials also hide the all-skip button outright.
				case Script_Part_Type.메뉴진입:
					Obj_Script.Current_BG.color = Color.black;
					Manager_MainMenu.Instance.Transition.gameObject.SetActive(false);
					break;
				case Script_Part_Type.튜토리얼:
					{
						Debug.Log("메뉴진입!! 다 다까메져!!");
						TweenAlpha.Begin(Obj_Script.btnAllSkip.gameObject, 0.01f, 0f);
						Obj_Script.btnAllSkip.gameObject.SetActive(false);

						Obj_Script.Current_BG.color = Color.black;
						Manager_MainMenu.Instance.Transition.gameObject.SetActive(false);
						Debug.Log("Script : Transition.gameObject.SetActive(false)");
						Debug.Log(Manager_MainMenu.Instance.Transition.gameObject.activeSelf);
					}
					break;
				default:
					break;
			}
		}
		// This coroutine is not yielded on, so Script_Start finishes right after the first line is
		// queued.
		StartCoroutine(Script_Process_Enter());
	}

	IEnumerator Script_Process_Enter()
	{
		Debug.Log("Script_Process_Enter()");
		IsPlaying = true;
		yield return StartCoroutine(SetNextScript());
	}

	/// <summary>
	/// LateUpdate runs after every Update, so button flags set during this frame are already
	/// visible here.
	/// </summary>
	void LateUpdate()
	{
		switch (Mode)
		{
			case ChatScriptMode.Script:
				Script_Update();
				break;
		}
	}

	/// <summary>
	/// When a step has finished (IsEnd) and is waiting for input (IsWait, talk lines only), a skip
	/// click or Space advances, and an all-skip request starts teardown. A finished step that does
	/// not wait advances on the next frame. While text is still typing, a skip click or Space
	/// reveals the whole line, and all-skip reveals it and starts teardown.
	/// </summary>
	void Script_Update()
	{
		if (AllIsEnd)
			return;

		// AllSkip sets Player to null and IsPlaying to false, so the flags stop being read once
		// teardown has begun.
		if (!IsPlaying || Player == null || AllSkip_Step == 2) return;

		// Skip 요청 들어옴
		if (AllSkip_Step == 1)
		{
			Debug.Log("올스킵스텝 확인");
			Mode = ChatScriptMode.None;
			StartCoroutine(AllSkip());
			return;
		}
		// Tab only raises the flag, and the flag is acted on in a later frame through the branches
		// below.
		if( Input.GetKeyDown(KeyCode.Tab) )
		{
			Click_AllSkip = true;
		}
		else
		{
			if (Player.IsEnd)
			{
				if (Player.IsWait && Click_AllSkip)
				{
					Debug.LogWarning("Allskip 1");
					// StopAllCoroutines halts every coroutine started through this component,
					// including the running step and any FadeTo, before AllSkip is requested.
					StopAllCoroutines();
					AllSkip_Step = 1;
					Click_AllSkip = false;
				}
				else if (Player.IsWait)
				{
					if (Click_Skip)
					{
						Debug.Log("Wait and NextScript");
						StartCoroutine(SetNextScript());
						Click_Skip = false;
					}
					else if (Input.GetKeyDown(KeyCode.Space))
					{
						StartCoroutine(SetNextScript());
					}
					
				}
				else
				{
					// Steps that do not wait for input, such as sound or background steps, chain
					// straight into the next line.
					StartCoroutine(SetNextScript());
				}
			}
			else
			{
				if (Click_Skip)
				{
					// Skip moves TextProcess to MaxText, so the typing loop exits after its
					// current wait and the full line is shown.
					Skip();
					Click_Skip = false;
				}
				else if (Click_AllSkip)
				{
					Debug.LogWarning("Allskip 2");
					Skip();
					Click_Skip = false;
					StopAllCoroutines();
					AllSkip_Step = 1;
					Click_AllSkip = false;
				}
				else if (Input.GetKeyDown(KeyCode.Space))
				{
					Skip();
				}
			}
		}
	}
	/// <summary>
	/// The order matters: the step update is sent first, the UI is hidden behind a black fade, the
	/// stage or menu UI is restored, and then the method waits until every pending reply has
	/// arrived. Only after that does it fade back in and destroy the UI. AllIsEnd is set last so
	/// Check_Script_Play resumes only after teardown.
	/// </summary>
	IEnumerator AllSkip()
	{
		Mode = ChatScriptMode.Exit;
		Debug.LogWarning("AllSkip Enter");
		NetworkStatus += Manager_Network.Send_NetworkMessage(
			Network_Message_Type.Set_Simple_value, new Network_Result(Result_Network),
					Simple_Value_Type.ScriptStep, Document.PlayingData.UserDB.Script_Step + 1);
		// The fade is skipped when the fade texture is already exactly black, for example after a
		// black fade step.
		if( Obj_Script.Texture_Fade.color != Color.black ) {
			yield return StartCoroutine(FadeTo(new Color(0f, 0f, 0f, 0f), Color.black, 0.3f));
		}
		IsPlaying = false;
		Click_Skip = false;
		Click_AllSkip = false;
		Player = null;
		Script_Exit();

		if (Manager_Game.Instance.State == Game_State.Battle)
		{
			switch (Current_Script.PartType)
			{
				case Script_Part_Type.전투종료:
					Manager_Stage.Instance.UIRootObj.transform.localPosition = new Vector3(0f, 0f, 0f);
					break;
				case Script_Part_Type.전투진입:
					Manager_Stage.Instance.Transition.gameObject.SetActive(true);
					Manager_Stage.Instance.UIRootObj.transform.localPosition = new Vector3(0f, 0f, 0f);
					break;
			}
		}
		else
		{
			switch (Current_Script.PartType)
			{
				case Script_Part_Type.메뉴진입:
				case Script_Part_Type.튜토리얼:
					Manager_MainMenu.Instance.Transition.gameObject.SetActive(true);
					break;
			}
		}
		// The counter is shared, so this also waits for any other request still pending, such as a
		// stage entry.
		while (NetworkStatus > 0)
			yield return 0;
		// The fade back is not yielded on; the 0.3-second delay on Destroy matches it, so the fade
		// texture stays until the fade has finished.
		StartCoroutine(FadeTo(Color.black, new Color(0f, 0f, 0f, 0f), 0.3f));
		if (Obj_Script != null)
		{
			Destroy(Obj_Script.gameObject, 0.3f);
			Obj_Script = null;
		}
		AllIsEnd = true;
	}

	/// <summary>
	/// Obj_Script must still exist here. The root is pushed to z 1000000 rather than destroyed, and
	/// both character faces are destroyed and their references cleared.
	/// </summary>
	void Script_Exit()
	{
		Debug.LogWarning("Script_Exit 호출됨");
		Obj_Script.UI_Script_RootObj.transform.localPosition = new Vector3(0f, 0f, 1000000f);
		Obj_Script.txtTalk.text = string.Empty;
		if (Obj_Script.Left_Character != null)
		{
			Destroy(Obj_Script.Left_Character.gameObject);
			Obj_Script.Left_Character = null;
		}
		if (Obj_Script.Right_Character != null)
		{
			Destroy(Obj_Script.Right_Character.gameObject);
			Obj_Script.Right_Character = null;
		}
	}

	/// <summary>
	/// Both running past the last line and an explicit all-skip end in AllSkip, so the server step
	/// update happens either way. Click flags are cleared so a click meant for the previous line
	/// does not skip this one.
	/// </summary>
	IEnumerator SetNextScript()
	{
		Debug.Log("SetNextScript() Start");
		Current_Line++;
		Click_Skip = false;
		Click_AllSkip = false;

		if (Lines.Count <= Current_Line)
		{
			Debug.Log("스크립트를 모두 완료했음");
			StartCoroutine(AllSkip());
		}
		else
		{
			// For example, on a part whose Index is 1, reaching Current_Line 4, the fifth line,
			// enables the all-skip button and fades it in over 0.5 seconds.
			if (Current_Line == 4 && Current_Script.Index != 0)
			{
				Obj_Script.btnAllSkip.isEnabled = true;
				TweenAlpha.Begin(Obj_Script.btnAllSkip.gameObject, 0.5f, 1f);
			}
			Debug.Log("스크립트 더있음");
			Player = new Scrpit_Player();
			Obj_Script.SprWait.color = new Color(0f, 0f, 0f, 0f);
			Player.IsWait = false;
			Player.IsEnd = false;
			Player.Line = Lines[Current_Line];
			Player.Line.CharacterName = Player.Line.CharacterName.Replace("[#", "[");
			Player.Line.Description = Player.Line.Description.Replace("[#", "[");
			Debug.Log("Current_Line : " + Current_Line + " / " + Player.Line.RunType + " / " + Player.Line.RunDetail + " / " + Player.Line.CharacterName);
			StartCoroutine(Sript_Start());
		}
		yield return 0;
	}

	/// <summary>
	/// Each case starts its step without waiting for it. The step itself must set Player.IsEnd for
	/// Script_Update to move on. 선택, and any run type not listed, starts no step, so IsEnd stays
	/// false for that line.
	/// </summary>
	IEnumerator Sript_Start()
	{
		switch (Player.Line.RunType)
		{
			case Script_Run_Type.선택:
				break;
			case Script_Run_Type.대사:
				StartCoroutine(Script_Talk_Update());
				break;
			case Script_Run_Type.설명:
				StartCoroutine(Script_Talk_Update());
				break;
			case Script_Run_Type.포커스설정:
				// The two focus variants differ only in the depth given to Root_Focus.
				StartCoroutine(Script_Set_FocusButton(601));
				break;
			case Script_Run_Type.포커스설정2:
				StartCoroutine(Script_Set_FocusButton(599));
				break;
			case Script_Run_Type.포커스대기:
				StartCoroutine(Script_Wait_Focus());
				break;
			case Script_Run_Type.등장:
			case Script_Run_Type.퇴장:
				StartCoroutine(Script_Character_Update());
				break;
			case Script_Run_Type.배경선택:
				StartCoroutine(Script_Set_BG());
				break;
			case Script_Run_Type.배경음재생:
				StartCoroutine(Script_Set_BGM());
				break;
			case Script_Run_Type.효과음재생:
				StartCoroutine(Script_Set_EffectSound());
				break;
			case Script_Run_Type.페이드화이트:
				StartCoroutine(Script_Set_Fade(Color.white));
				break;
			case Script_Run_Type.페이드블랙:
				StartCoroutine(Script_Set_Fade(Color.black));
				break;
			case Script_Run_Type.화면흔들기:
				StartCoroutine(Script_Set_CameraShake());
				break;
			case Script_Run_Type.캐릭터흔들기:
				StartCoroutine(Script_Set_CharacterShake());
				break;
			case Script_Run_Type.용병선택:
				StartCoroutine(Script_Set_Tutorial_Select_Character());
				break;
			case Script_Run_Type.로드씬:
				StartCoroutine(Script_SceneLoad());
				break;
			case Script_Run_Type.메뉴막기:
				StartCoroutine(Script_HideMenu());
				break;
		}
		yield return true;
	}
	/// <summary>
	/// Indices 0 to 7 pick points on the edge of a sizeX by sizeY box, stepping 45 degrees
	/// counterclockwise from the right middle. For example, size 200 by 100 with index 3 gives
	/// (-100, 50), the top-left corner. Any other index gives (0, 0).
	/// </summary>
	Vector2 GetHandPos(int index, int sizeX, int sizeY)
	{
		float halfX = sizeX * 0.5f;
		float halfY = sizeY * 0.5f;
		Vector2 pos = Vector2.zero;
		switch (index)
		{
			case 0:
				pos.x = halfX;
				break;
			case 1:
				pos.x = halfX;
				pos.y = halfY;
				break;
			case 2:
				pos.y = halfY;
				break;
			case 3:
				pos.x = -halfX;
				pos.y = halfY;
				break;
			case 4:
				pos.x = -halfX;
				break;
			case 5:
				pos.x = -halfX;
				pos.y = -halfY;
				break;
			case 6:
				pos.y = -halfY;
				break;
			case 7:
				pos.x = halfX;
				pos.y = -halfY;
				break;
		}
		return pos;
	}
	/// <summary>
	/// Expects RunDetail as "x,y,hand" and CharacterName as "width,height". For example,
	/// "100,-50,2" with "200,80" places a 200 by 80 button at (100,-50), and the hand at (0,32)
	/// rotated 90 degrees. Missing fields or non-numbers throw. The step ends after one frame,
	/// without waiting for a click.
	/// </summary>
	IEnumerator Script_Set_FocusButton(int depth)
	{
		string[] split = Player.Line.RunDetail.Split(',');
		Vector2 vecPos = new Vector2(int.Parse(split[0]), int.Parse(split[1]));
		int hand = int.Parse(split[2]);

		split = Player.Line.CharacterName.Split(',');
		Vector2 vecSize = new Vector2(int.Parse(split[0]), int.Parse(split[1]));
		Vector2 handPos = GetHandPos(hand, int.Parse(split[0]), int.Parse(split[1]));
		Vector3 handAngle = new Vector3(0f, 0f, 45f * hand);

		Obj_Script.Root_Focus.gameObject.SetActive(true);
		Obj_Script.Root_Focus.depth = depth;
		Obj_Script.Root_Focus.Update();
		Obj_Script.Btn_Focus.gameObject.SetActive(true);
		Obj_Script.Btn_Focus.tweenTarget.GetComponent<UISprite>().Set_Size((int)vecSize.x, (int)vecSize.y);
		Obj_Script.Btn_Focus.transform.localPosition = vecPos;
		Obj_Script.Btn_Focus.ResizeCollider();
		Obj_Script.Tr_Focus_Hand.localEulerAngles = handAngle;
		// The hand sits at 80% of the offset from the button's centre to the chosen edge point.
		Obj_Script.Tr_Focus_Hand.localPosition = handPos * 0.8f;
		yield return 0;
		if (Player != null)
			Player.IsEnd = true;
	}

	bool IsNextFocus = false;
	/// <summary>
	/// "next_focus" waits for the left mouse button pressed anywhere. Every other value waits for
	/// Btn_Focus and then runs the named menu or popup action. Click_Focus is reset first, so a
	/// click made before this step does not count.
	/// </summary>
	IEnumerator Script_Wait_Focus()
	{
		Click_Focus = false;
		IsNextFocus = false;
		if (Player.Line.RunDetail == "next_focus")
		{
			while (!IsNextFocus)
			{
				if (Input.GetMouseButton(0))
				{
					IsNextFocus = true;
				}
				yield return 0;
			}
		}
		else
		{
			while (!Click_Focus)
				yield return 0;

			Debug.Log(Player.Line.RunDetail);
			switch (Player.Line.RunDetail)
			{
				case "menu_hero":
					Manager_MainMenu.Instance.Set_ChangeMenu(1);
					break;
				case "menu_pup":
					Manager_MainMenu.Instance.Set_ChangeMenu(8);
					break;
				case "popup_hero_info":
					UIPopup_Contents_Party.Instance.Show_TeamHero(0);
					break;
				case "popup_hero_force":
					UIPopup_Contents_Party.Instance.Show_ForcePopup();
					break;
				case "close_all_from_unit_force":
					// Fades to black before closing the popups. GameObject.Find returns null when
					// a popup with that clone name is absent, which makes the GetComponent call
					// throw.
					yield return StartCoroutine(FadeTo(new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), 0.3f));
					Manager_MainMenu.Instance.Transition.gameObject.SetActive(true);
					GameObject.Find("Popup_004_PopupContents_UnitForce(Clone)").GetComponent<UIPopup_Contents_Unit_Force>().OnClick_Close();
					GameObject.Find("Popup_002_PopupContents_UnitInfo(Clone)").GetComponent<UIPopup_Contents_Unit_Info>().OnClick_Close();
					UIPopup_Contents_Party.Instance.OnClick_Close();
					break;
				case "close_pup":
					GameObject.Find("Popup_010_PopupContents_ShopHero_TW(Clone)").GetComponent<UIPopup_Contents_Shop>().OnClick_Close();
					break;
				case "menu_quest":
					Manager_MainMenu.Instance.Set_ChangeMenu(6);
					break;
				case "complete_quest":
					UIControl_0600_Quest.Instance.Get_Completed_TutorialMission();
					break;
				case "close_quest":
					Manager_MainMenu.Instance.OnClick_Back();
					break;
				default:
					// An unknown command is only logged, and the step still finishes and hides the
					// focus button.
					Debug.LogError("명령어 오타 : " + Player.Line.RunDetail);
					break;
			}
			yield return 0;
		}

		Obj_Script.Btn_Focus.gameObject.SetActive(false);
		if (Player != null)
			Player.IsEnd = true;
	}

	/// <summary>
	/// The two stage buttons are moved along z with +=, so each run of this step pushes them
	/// another 1000000 further.
	/// </summary>
	IEnumerator Script_HideMenu()
	{
		if (Manager_Stage.Instance != null)
		{
			Util.FindChild(Manager_Stage.Instance.name, "02_Button_MainMenu").gameObject.transform.localPosition += new Vector3(0f, 0f, 1000000f);
			Util.FindChild(Manager_Stage.Instance.name, "03_Button_Chat").gameObject.transform.localPosition += new Vector3(0f, 0f, 1000000f);
		}
		if (Player != null)
		{
			Player.IsEnd = true;
		}
		yield return 0;
	}

	/// <summary>
	/// RunDetail selects a battle type and Description gives "level,world,stage". The world number
	/// then overrides that type: 3 or less is Stage, 50 Boss_Raid, 60 Colosseum, 70 Tower and 80
	/// Guild_Raid. For example, "2,50,1" becomes Boss_Raid whatever RunDetail said, and other
	/// worlds keep RunDetail's choice.
	/// </summary>
	IEnumerator Script_SceneLoad()
	{
		switch (Player.Line.RunDetail)
		{
			case "Stage":
				Document.PlayingData.Selected_BattleType = Battle_Type.Stage;
				break;
			case "BossRaid":
				Document.PlayingData.Selected_BattleType = Battle_Type.Boss_Raid;
				break;
		}
		string[] splits = Player.Line.Description.Split(',');
		Document.PlayingData.Selected_Leveling = int.Parse(splits[0]);
		Document.PlayingData.Selected_World = int.Parse(splits[1]);
		Document.PlayingData.Selected_Stage = int.Parse(splits[2]);
		Manager_MainMenu.Instance.Transition.gameObject.SetActive(true);
		Manager_MainMenu.Instance.BG_2D.color = Color.black;

		if( Document.PlayingData.Selected_World <= 3 )
			Document.PlayingData.Selected_BattleType = Battle_Type.Stage;
		else if( Document.PlayingData.Selected_World == 50 )
			Document.PlayingData.Selected_BattleType = Battle_Type.Boss_Raid;
		else if( Document.PlayingData.Selected_World == 60 )
			Document.PlayingData.Selected_BattleType = Battle_Type.Colosseum;
		else if( Document.PlayingData.Selected_World == 70 )
			Document.PlayingData.Selected_BattleType = Battle_Type.Tower;
		else if( Document.PlayingData.Selected_World == 80 )
			Document.PlayingData.Selected_BattleType = Battle_Type.Guild_Raid;

		Manager_Game.Instance.BattleType = Document.PlayingData.Selected_BattleType;

		Send_Network_Stage_Enter();
		// If a request was already pending, Send_Network_Stage_Enter sends nothing, but this loop
		// still waits for that earlier reply.
		while (NetworkStatus != 0)
			yield return 0;


		if (Player != null)
		{
			Player.IsEnd = true;
		}
		yield return 0;
		// If no branch below matches the battle type, an empty scene name is passed to Load_Scene.
		string sceneName = string.Empty;
		if (Document.PlayingData.Selected_BattleType == Battle_Type.Stage)
		{
			// Stage scenes are named by world only, with the stage always 00. For example, world 2
			// loads "Scene_Battle_02_00".
			sceneName = string.Format("Scene_Battle_{0:00}_{1:00}", 
				Document.PlayingData.Selected_World, 0);
		}
		else if (Document.PlayingData.Selected_BattleType == Battle_Type.Boss_Raid || Document.PlayingData.Selected_BattleType == Battle_Type.Guild_Raid)
		{
			Debug.LogWarning("보스 신 로드");
			sceneName = "Scene_Battle_00_00";
		}
		else if (Document.PlayingData.Selected_BattleType == Battle_Type.Colosseum || Document.PlayingData.Selected_BattleType == Battle_Type.Guild_Battle)
		{
			sceneName = "Scene_Battle_PVP";
		}
		else if (Document.PlayingData.Selected_BattleType == Battle_Type.Tower)
		{
			sceneName = "Scene_Battle_Tower";
		}
		Manager_Game.Instance.Load_Scene(sceneName, Game_State.Battle);
	}

	/// <summary>
	/// Sends only when no reply is pending. Boss raids also send the first two entries of
	/// Raid_Rent_Friends, which must exist. Types other than Stage and Boss_Raid send level 0.
	/// </summary>
	void Send_Network_Stage_Enter()
	{
		Debug.LogWarning("에너지 시간 : " + Document.PlayingData.Get_LastEnergyTime());
		Debug.LogWarning("티켓 시간 : " + Document.PlayingData.Get_LastTicketTime());
		if (NetworkStatus == 0)
		{
			if (Document.PlayingData.Selected_BattleType == Battle_Type.Stage)
			{
				NetworkStatus += Manager_Network.Send_NetworkMessage(
					Network_Message_Type.Stage_Enter, new Network_Result(Result_Network),
					Document.PlayingData.Selected_Leveling,
					Document.PlayingData.Selected_World,
					Document.PlayingData.Selected_Stage,
					Document.PlayingData.Selected_BattleType);
			}
			else if (Document.PlayingData.Selected_BattleType == Battle_Type.Boss_Raid)
			{
				NetworkStatus += Manager_Network.Send_NetworkMessage(
					Network_Message_Type.Stage_Boss_Enter, new Network_Result(Result_Network),
					Document.PlayingData.Selected_Leveling,
					Document.PlayingData.Selected_World,
					Document.PlayingData.Selected_Stage,
					Document.PlayingData.Selected_BattleType,
					Document.PlayingData.Raid_Rent_Friends[0], Document.PlayingData.Raid_Rent_Friends[1]);
			}
			else
			{
				// 콜로세움 또는 월드!!
				NetworkStatus += Manager_Network.Send_NetworkMessage(
					Network_Message_Type.Stage_Enter, new Network_Result(Result_Network),
					0,
					Document.PlayingData.Selected_World,
					Document.PlayingData.Selected_Stage,
					Document.PlayingData.Selected_BattleType);
			}
		}
	}

	/// <summary>
	/// The message ID is subtracted whether or not the request failed, so a failed request still
	/// lets the waits on NetworkStatus end.
	/// </summary>
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		// Network Error.
		if (error != ResultCode.OK) { }
		else
		{
			switch (msg)
			{
				case Network_Message_Type.Stage_Enter:
				case Network_Message_Type.Stage_Boss_Enter:
					Debug.Log("Make PlayStageGame");
					break;
			}
		}
		NetworkStatus -= nMessageID;
	}
	/// <summary>
	/// Clears the talk UI, adds the selection prefab under the script root, and holds the line
	/// until the control reports IsDone.
	/// </summary>
	IEnumerator Script_Set_Tutorial_Select_Character()
	{
		Obj_Script.txtTalk.text = string.Empty;
		Obj_Script.txtName.text = string.Empty;
		Obj_Script.Obj_Bubble_Desc.color = new Color(0, 0, 0, 0);
		Obj_Script.Obj_Bubble_Left.color = new Color(0, 0, 0, 0);
		Obj_Script.Obj_Bubble_Right.color = new Color(0, 0, 0, 0);
		Obj_Script.SprWait.color = new Color(0, 0, 0, 0);

		ContorlUI_Tutorial_Unit_Select control = NGUITools.AddChild(Obj_Script.UI_Script_RootObj, 
			Manager_Resource.Instance.Prefab_Tutorial_Select.gameObject).GetComponent<ContorlUI_Tutorial_Unit_Select>();
		control.Init();
		while (!control.IsDone)
			yield return 0;
		if (Player != null)
			Player.IsEnd = true;
	}

	/// <summary>
	/// RunDetail is the background index and CharacterName is the duration in seconds. After
	/// waiting that duration plus 0.01 seconds, any current background is tinted black. An index of
	/// 0 or more then loads that texture, for example 7 gives "bg_story_07.png", and tints it
	/// white. An index of -2 tints black, -1 fades alpha to 0, and other negative values leave it
	/// unchanged.
	/// </summary>
	IEnumerator Script_Set_BG()
	{
		int nBGIndex = int.Parse(Player.Line.RunDetail);
		float fTime = float.Parse(Player.Line.CharacterName);
		float fWaitTime = fTime + 0.01f;
		while (fWaitTime > 0f)
		{
			fWaitTime -= Time.deltaTime;
			yield return 0;
		}
		if (Obj_Script.Current_BG.mainTexture != null)
		{
			Debug.LogWarning("이전 배경 까메져!!!!! : Load Resource BG");
			if (Obj_Script.Left_Character != null)
				Obj_Script.Left_Character.Hide(fWaitTime);
			if (Obj_Script.Right_Character != null)
				Obj_Script.Right_Character.Hide(fWaitTime);

			TweenAlpha.Begin(Obj_Script.txtTalk.gameObject, fWaitTime, 0f);
			TweenAlpha.Begin(Obj_Script.txtName.gameObject, fWaitTime, 0f);
			TweenAlpha.Begin(Obj_Script.ObjCharacterNameBG.gameObject, fWaitTime, 0f);
			TweenAlpha.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fWaitTime, 0f);
			TweenAlpha.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fWaitTime, 0f);
			TweenAlpha.Begin(Obj_Script.Obj_Bubble_Desc.gameObject, fWaitTime, 0f);
			TweenColor.Begin(Obj_Script.Current_BG.gameObject, fTime, Color.black);
			yield return new WaitForSeconds(fTime);
		}

		if (nBGIndex >= 0)
		{
			string bgName = string.Format("bg_story_{0:00}", nBGIndex);
			bgName = string.Format("{0}.png", bgName);
			Debug.LogWarning("배경 변경 !! : Load Resource BG");
			Manager_Icon.Instance.Set_Resources_Folder_Icon(Obj_Script.Current_BG, bgName, 1284, 723, new Color(0f, 0f, 0f, 1f));
			yield return 0;
			TweenColor.Begin(Obj_Script.Current_BG.gameObject, fTime, Color.white);
		}
		else if (nBGIndex == -2)
		{
			TweenColor.Begin(Obj_Script.Current_BG.gameObject, fTime, Color.black);
		}
		else if (nBGIndex == -1)
		{
			TweenAlpha.Begin(Obj_Script.Current_BG.gameObject, fTime, 0f);
		}

		// On the first two lines the fade texture goes from opaque black to clear, revealing the
		// scene from black.
		if (Current_Line <= 1)
			StartCoroutine(FadeTo(new Color(0f, 0f, 0f, 1f), new Color(0f, 0f, 0f, 0f), fTime));
		fWaitTime = fTime + 0.01f;
		while (fWaitTime > 0f)
		{
			fWaitTime -= Time.deltaTime;
			yield return 0;
		}
		if (Player != null)
			Player.IsEnd = true;
	}

	/// <summary>
	/// The line lasts a fixed one second after PlayBGM is called, whatever the track is.
	/// </summary>
	IEnumerator Script_Set_BGM()
	{
		float fTime = 1f;
		Manager_Sound.Instance.PlayBGM(Player.Line.RunDetail);
		float fWaitTime = fTime;
		while (fWaitTime > 0f)
		{
			fWaitTime -= Time.deltaTime;
			yield return 0;
		}
		if (Player != null)
			Player.IsEnd = true;
		yield return 0;
	}

	/// <summary>
	/// Waits a single frame after starting the sound, so the line advances almost at once.
	/// </summary>
	IEnumerator Script_Set_EffectSound()
	{
		float fTime = 0.02f;
		Manager_Sound.Instance.PlaySound(Player.Line.RunDetail, Vector3.zero);
		if (fTime > 0f)
		{
			fTime -= Time.deltaTime;
			yield return 0;
		}
		if (Player != null)
			Player.IsEnd = true;
		yield return 0;
	}

	/// <summary>
	/// The start color is applied at once, so any earlier tween on the texture is overridden.
	/// Callers that yield on this resume after fTime seconds.
	/// </summary>
	IEnumerator FadeTo(Color fromColor, Color toColor, float fTime)
	{
		Obj_Script.Texture_Fade.color = fromColor;
		TweenColor.Begin(Obj_Script.Texture_Fade.gameObject, fTime, toColor);
		yield return new WaitForSeconds(fTime);
	}

	/// <summary>
	/// RunDetail 1 fades from clear to opaque and 0 from opaque to clear; any other value stays
	/// opaque. CharacterName is the duration. For example, "1" with "0.5" on the white fade covers
	/// the screen in white over half a second.
	/// </summary>
	IEnumerator Script_Set_Fade(Color color)
	{
		float fadeTo = float.Parse(Player.Line.RunDetail);
		float fTime = float.Parse(Player.Line.CharacterName);
		Debug.Log("fade start : " + fadeTo);
		Color fromColor = new Color(color.r, color.g, color.b, 1f);
		Color toColor = new Color(color.r, color.g, color.b, 1f);
		if (fadeTo == 1)
			fromColor.a = 0f;
		else if (fadeTo == 0)
			toColor.a = 0f;
		yield return StartCoroutine(FadeTo(fromColor, toColor, fTime));

		// * 페이드하면 다 지워주도록.
		Obj_Script.txtTalk.text = string.Empty;
		Obj_Script.Obj_Bubble_Desc.color = new Color(0, 0, 0, 0);
		Obj_Script.Obj_Bubble_Left.color = new Color(0, 0, 0, 0);
		Obj_Script.Obj_Bubble_Right.color = new Color(0, 0, 0, 0);
		Obj_Script.SprWait.color = new Color(0, 0, 0, 0);
		// 3 matches none of the speaker states, so the next talk line re-runs its bubble
		// fade-outs.
		Prev_Talk = 3;
		Debug.Log("fade end");
		if (Player != null)
			Player.IsEnd = true;
	}

	/// <summary>
	/// RunDetail is the shake amplitude on x and y, CharacterName is the duration, and the line
	/// waits that same duration.
	/// </summary>
	IEnumerator Script_Set_CameraShake()
	{
		Camera targetCamera = Camera.mainCamera;
		float fShake = float.Parse(Player.Line.RunDetail);
		float fTime = float.Parse(Player.Line.CharacterName);
		iTween.ShakePosition(targetCamera.gameObject, new Vector3(fShake, fShake, 0f), fTime);
		while (fTime > 0f)
		{
			fTime -= Time.deltaTime;
			yield return 0;
		}
		if (Player != null)
			Player.IsEnd = true;
	}

	/// <summary>
	/// After a fixed 0.1-second wait, RunDetail picks the side, CharacterName the amplitude and
	/// Description the duration. A side value other than the two shown leaves target null.
	/// </summary>
	IEnumerator Script_Set_CharacterShake()
	{
		float fTime = 0.1f;
		while (fTime > 0f)
		{
			fTime -= Time.deltaTime;
			yield return 0;
		}
		GameObject target = null;
		if (Player.Line.RunDetail == "왼쪽")
		{
			target = Obj_Script.Left_Character.gameObject;
		}
		else if (Player.Line.RunDetail == "오른쪽")
		{
			target = Obj_Script.Right_Character.gameObject;
		}
		float fShake = float.Parse(Player.Line.CharacterName);
		fTime = float.Parse(Player.Line.Description);
		iTween.ShakePosition(target, new Vector3(fShake, fShake, 0f), fTime);
		while (fTime > 0f)
		{
			fTime -= Time.deltaTime;
			yield return 0;
		}
		if (Player != null)
			Player.IsEnd = true;
	}

	/// <summary>
	/// An entrance fades the name and bubbles out over 0.25 seconds and dims the opposite face. It
	/// hides the old face on this side and destroys it 0.01 seconds after that fade. Then it
	/// creates a new face from Prefab_CharacterFace, finds its index by name, shows it and records
	/// the speaker in Prev_Talk. The InitNew flag is false for left and true for right.
	/// </summary>
	IEnumerator Script_Character_Update()
	{
		float fTime = 0.2f;
		float fWaitTime = 0f;
		float fStartPos = 900f;
		if (Player.Line.RunType == Script_Run_Type.등장)
		{
			switch (Player.Line.RunDetail)
			{
				case "왼쪽":
					{
						fWaitTime = 0.25f;
						TweenAlpha.Begin(Obj_Script.txtName.gameObject, fWaitTime, 0f);
						TweenAlpha.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fWaitTime, 0f);
						TweenAlpha.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fWaitTime, 0f);
						TweenAlpha.Begin(Obj_Script.Obj_Bubble_Desc.gameObject, fWaitTime, 0f);
						Obj_Script.txtTalk.text = string.Empty;
						if (Obj_Script.Right_Character != null)
						{
							Obj_Script.Right_Character.Show(false, fWaitTime);
						}

						Obj_Script.txtName.text = NameFromLanguage(Player.Line.CharacterName);
						{
							if (Obj_Script.Left_Character != null)
							{
								Obj_Script.Left_Character.Hide(fWaitTime);
								Destroy(Obj_Script.Left_Character.gameObject, fWaitTime + 0.01f);
							}
							yield return new WaitForSeconds(fWaitTime);
							Obj_Script.txtName.text = NameFromLanguage(Player.Line.CharacterName);
							Debug.Log("캐릭터 이름 : " + Player.Line.CharacterName);
							fWaitTime = 0.25f;
							TweenAlpha.Begin(Obj_Script.txtName.gameObject, fWaitTime, 1f);
							TweenAlpha.Begin(Obj_Script.ObjCharacterNameBG.gameObject, fWaitTime, 1f);
							TweenAlpha.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fWaitTime, 1f);
							Obj_Script.Left_Character = Instantiate(Manager_Resource.Instance.Prefab_CharacterFace) as Control_ChatCharacter;
							Obj_Script.Left_Character.transform.parent = Obj_Script.UI_Script_RootObj.transform;
							Obj_Script.Left_Character.CharacterName = Player.Line.CharacterName;
							yield return StartCoroutine(Obj_Script.Left_Character.InitNew(false, fStartPos,
								Find_CharacterIndex(Player.Line.CharacterName),
								new Color(1, 1, 1, 0)));
							Obj_Script.Left_Character.Show(true, fWaitTime);
							Prev_Talk = 1;
						}

						break;
					}
				case "오른쪽":
					{
						{
							fWaitTime = 0.25f;
							TweenAlpha.Begin(Obj_Script.txtName.gameObject, fWaitTime, 0f);
							TweenAlpha.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fWaitTime, 0f);
							TweenAlpha.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fWaitTime, 0f);
							TweenAlpha.Begin(Obj_Script.Obj_Bubble_Desc.gameObject, fWaitTime, 0f);
							Obj_Script.txtTalk.text = string.Empty;
							if (Obj_Script.Left_Character != null)
							{
								Obj_Script.Left_Character.Show(false, fWaitTime);
							}
							if (Obj_Script.Right_Character != null)
							{
								Obj_Script.Right_Character.Hide(fWaitTime);
								Destroy(Obj_Script.Right_Character.gameObject, fWaitTime + 0.01f);
							}
							yield return new WaitForSeconds(fWaitTime);
							Obj_Script.txtName.text = NameFromLanguage(Player.Line.CharacterName);
							Debug.Log("캐릭터 이름 : " + Player.Line.CharacterName);
							fWaitTime = 0.25f;
							TweenAlpha.Begin(Obj_Script.txtName.gameObject, fWaitTime, 1f);
							TweenAlpha.Begin(Obj_Script.ObjCharacterNameBG.gameObject, fWaitTime, 1f);
							TweenAlpha.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fWaitTime, 1f);
							Obj_Script.Right_Character = Instantiate(Manager_Resource.Instance.Prefab_CharacterFace) as Control_ChatCharacter;
							Obj_Script.Right_Character.transform.parent = Obj_Script.UI_Script_RootObj.transform;
							Obj_Script.Right_Character.CharacterName = Player.Line.CharacterName;
							yield return StartCoroutine(Obj_Script.Right_Character.InitNew(true, fStartPos,
								Find_CharacterIndex(Player.Line.CharacterName),
								new Color(1, 1, 1, 0)));
							Obj_Script.Right_Character.Show(true, fWaitTime);
							Prev_Talk = 2;
						}

						break;
					}
			}
			// The entrance line then holds for 0.3 seconds more before IsEnd is set.
			fWaitTime = fTime + 0.1f;
			while ((fWaitTime -= Time.deltaTime) > 0f)
				yield return 0;
			if (Player != null)
				Player.IsEnd = true;
		}
		else if (Player.Line.RunType == Script_Run_Type.퇴장)
		{
			// For an exit, CharacterName is the fade duration and the face on the named side must
			// exist. 양쪽 also fades the name and all bubbles; the talk text is cleared after the
			// duration plus 0.02 seconds.
			fTime = float.Parse(Player.Line.CharacterName);
			switch (Player.Line.RunDetail)
			{
				case "왼쪽":
					Obj_Script.Left_Character.Hide(fTime);
					break;
				case "오른쪽":
					Obj_Script.Right_Character.Hide(fTime);
					break;
				case "양쪽":
					{
						Obj_Script.Left_Character.Hide(fTime);
						Obj_Script.Right_Character.Hide(fTime);
						TweenAlpha.Begin(Obj_Script.txtName.gameObject, fTime, 0f);
						TweenAlpha.Begin(Obj_Script.ObjCharacterNameBG.gameObject, fTime, 0f);
						TweenAlpha.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fTime, 0f);
						TweenAlpha.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fTime, 0f);
						TweenAlpha.Begin(Obj_Script.Obj_Bubble_Desc.gameObject, fTime, 0f);
						break;
					}
			}
			fTime += 0.02f;
			while ((fTime -= Time.deltaTime) > 0f)
				yield return 0;
			Obj_Script.txtTalk.text = string.Empty;
			if (Player != null)
				Player.IsEnd = true;
		}
		yield return 0;
	}

	/// <summary>
	/// A description line clears the name and hides both faces, and after 0.25 seconds shows the
	/// description bubble; it needs no extra wait. A spoken line uses RunDetail to pick the side,
	/// fades the other side's bubble only when the speaker changes, and waits 0.3 seconds. After
	/// that both kinds type the text one character at a time.
	/// </summary>
	IEnumerator Script_Talk_Update()
	{
		float fWaitTime = 0f;
		if (Player.Line.RunType == Script_Run_Type.설명)
		{
			Obj_Script.txtName.text = string.Empty;

			float fTime = 0.25f;
			if (Prev_Talk != 0)
			{
				TweenAlpha.Begin(Obj_Script.txtName.gameObject, fTime, 0f);
				TweenAlpha.Begin(Obj_Script.ObjCharacterNameBG.gameObject, fTime, 0f);
				TweenAlpha.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fTime, 0f);
				TweenAlpha.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fTime, 0f);
			}
			if (Obj_Script.Left_Character != null)
			{
				Obj_Script.Left_Character.Hide(fTime);
			}
			if (Obj_Script.Right_Character != null)
			{
				Obj_Script.Right_Character.Hide(fTime);
			}
			yield return new WaitForSeconds(fTime);
			TweenColor.Begin(Obj_Script.Obj_Bubble_Desc.gameObject, fTime, Color.white);
			TweenColor.Begin(Obj_Script.txtTalk.gameObject, fTime, Color.white);
			Prev_Talk = 0;
		}
		else
		{
			float fTime = 0.2f;
			if (Player.Line.RunDetail == "왼쪽")
			{
				if (Prev_Talk != 1)
				{
					Prev_Talk = 1;
					TweenAlpha.Begin(Obj_Script.Obj_Bubble_Desc.gameObject, fTime, 0f);
					TweenAlpha.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fTime, 0f);
					if (Obj_Script.Right_Character != null)
					{
						// fWaitTime is still 0 here, so the other face is dimmed without a
						// transition.
						Obj_Script.Right_Character.Show(false, fWaitTime);
					}
				}
				Obj_Script.txtName.text = NameFromLanguage(Obj_Script.Left_Character.CharacterName);
				TweenColor.Begin(Obj_Script.txtName.gameObject, fTime, Color.white);
				TweenColor.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fTime, Color.white);
				TweenColor.Begin(Obj_Script.txtTalk.gameObject, fTime, Color.white);
				if (Obj_Script.Left_Character != null)
				{
					Obj_Script.Left_Character.Show(true, fWaitTime);
				}
			}
			if (Player.Line.RunDetail == "오른쪽")
			{
				if (Prev_Talk != 2)
				{
					Prev_Talk = 2;
					TweenAlpha.Begin(Obj_Script.Obj_Bubble_Desc.gameObject, fTime, 0f);
					TweenAlpha.Begin(Obj_Script.Obj_Bubble_Left.gameObject, fTime, 0f);
					Obj_Script.Left_Character.Show(false, fWaitTime);
				}
				Obj_Script.txtName.text = NameFromLanguage(Obj_Script.Right_Character.CharacterName);
				TweenColor.Begin(Obj_Script.txtTalk.gameObject, fTime, Color.white);
				TweenColor.Begin(Obj_Script.txtName.gameObject, fTime, Color.white);
				TweenColor.Begin(Obj_Script.ObjCharacterNameBG.gameObject, fTime, Color.white);
				TweenColor.Begin(Obj_Script.Obj_Bubble_Right.gameObject, fTime, Color.white);
				Obj_Script.Right_Character.Show(true, fWaitTime);
			}
			fWaitTime = fTime + 0.1f;
		}
		while (fWaitTime > 0f)
		{
			fWaitTime -= Time.deltaTime;
			yield return 0;
		}
		// The loop stops at MaxText minus one, and the full text is then set after it. For
		// example, "Hello" is shown as 1 to 4 characters and then in full. An empty Description
		// skips typing entirely.
		MaxText = Player.Line.Description.Length;
		Player.TextProcess = 0;
		while (Player != null && Player.TextProcess < MaxText - 1)
		{
			if (Player.Line.RunType == Script_Run_Type.대사 ||
			  Player.Line.RunType == Script_Run_Type.설명)
			{
				// A tag is an eight-character run that starts with '[' and has ']' seven places
				// later. It is jumped over in one step, so markup never shows half-typed. For
				// example, at index 5 the index moves to 12 and then to 13. Lines whose text holds
				// "[#" were already rewritten to "[" in SetNextScript, so only the plain bracket
				// form is matched here. A '[' within seven characters of the end is typed as plain
				// text.
				if (Player.Line.Description[Player.TextProcess] == '[' &&
				  Player.TextProcess + 7 < Player.Line.Description.Length &&
				  Player.Line.Description[Player.TextProcess + 7] == ']')
				{
					Player.TextProcess += 7;
				}
				Player.TextProcess++;
				SetTalk(Player.Line.Description, Player.TextProcess);
				float fTime = TextProcessInterval;
				while (fTime > 0f)
				{
					fTime -= Time.deltaTime;
					yield return 0;
				}
			}
			else
			{
				Debug.Log("대사가 아니야 ");
				StopCoroutine("Script_Talk_Update");
			}
		}
		// Player is null if AllSkip ran meanwhile. Otherwise IsWait is set together with IsEnd, so
		// Script_Update waits for a skip click or Space instead of advancing by itself.
		if (Player != null)
		{
			SetTalk(Player.Line.Description);
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_000_PUSHMENU);
			Obj_Script.SprWait.color = Color.white;
			Player.IsEnd = true;
			Player.IsWait = true;
		}
	}

	/// <summary>
	/// Returns the first entry that contains the name as a substring, so a short name can match an
	/// earlier, longer entry. It returns -1 when nothing matches.
	/// </summary>
	int Find_CharacterIndex(string characgterName)
	{
		Debug.Log("Find_CharacterIndex : " + characgterName);
		for (int i = 0; i < dataScript.List_CharacterNames.Count; i++)
		{
			Debug.Log(i + " : " + dataScript.List_CharacterNames[i]);
			if (dataScript.List_CharacterNames[i].Contains(characgterName))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Exact name match over the face prefabs; it returns null when none matches.
	/// </summary>
	Control_ChatCharacter Find_Character(string characterName)
	{
		for (int i = 0; i < Manager_Resource.Instance.Prefab_CharacterFaces.Count; i++)
		{
			if (Manager_Resource.Instance.Prefab_CharacterFaces[i].CharacterName == characterName)
				return Manager_Resource.Instance.Prefab_CharacterFaces[i];
		}
		return null;
	}

	/// <summary>
	/// Has an effect only during normal play on typed lines; other run types are left to finish on
	/// their own.
	/// </summary>
	void Skip()
	{
		switch (AllSkip_Step)
		{
			case 0:
				switch (Player.Line.RunType)
				{
					case Script_Run_Type.대사:
					case Script_Run_Type.설명:
						Player.TextProcess = MaxText;
						break;
				}
				break;
		}
	}
}
