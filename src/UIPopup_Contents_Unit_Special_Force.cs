/*
 * Drives a two-tab hero popup. Tab 0 lets the player pick a material hero from the shared party
 * scroll list and pay gold to raise the target hero's special-force count. Tab 1 spends gold on a
 * server recruit request for the target hero, which answers with two hero IDs that are shown
 * afterwards. Update_UI rebuilds every label and button from Target_Hero, Material_Hero, the gold
 * balance and CurrentTab, and is rerun after each selection, tab switch or successful server
 * result. Both actions run as coroutines that send a message, poll nNetworkStatus until
 * Result_Network brings it back to zero, then read resultCode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopup_Contents_Unit_Special_Force : UIPopup_Contents
{
	#region 변수


	/// <summary>
	/// Forwards to the scroll list singleton, so this popup works on the same list instance as
	/// others; OnClick_Close must release it.
	/// </summary>
	public UIControl_PartyView_Scroll 	PartyView									{ get { return UIControl_PartyView_Scroll.Instance; } }

	public 	PlayData_Hero				Target_Hero;				//강화대상영웅
	/// <summary>
	/// Set only through Set_MaterialUnit and cleared after a successful force; whether it is set
	/// decides if Update_UI can enable the force button.
	/// </summary>
	private PlayData_Hero				Material_Hero;				//강화재료영웅

	/// <summary>
	/// Pending-request counter: each send adds the value Send_NetworkMessage returns and
	/// Result_Network subtracts the matching message ID, so zero means no reply is outstanding; the
	/// action handlers and OnClick_Close refuse to run while it is above zero.
	/// </summary>
	private int							nNetworkStatus				= 0;			//Network 통신 여부
	/// <summary>
	/// Last server answer, written by Result_Network and read by the coroutines once the counter is
	/// back to zero.
	/// </summary>
	private ResultCode					resultCode					= ResultCode.OK;
	/// <summary>
	/// Filled by Result_Network with the two heroes from a recruit reply and handed to the result
	/// popup.
	/// </summary>
	public 	PlayData_Hero[] 			resultRecruit;								// 영입결과 영웅 표시

	private ForceView_Type				ViewType;									//View형태
	private int							CurrentTab					= 0;			//들어와있는 탭 : 0:강화, 1:영입

	public	UIControl_HeroInformation	Control_HeroInfo;				//영웅정보
 	public 	GameObject					Special_Force				= null;		//특별강화 가슴

	public	GameObject					UIEffect_ForceBG;							//강화불가 BG 이펙트
	public	bool						IsForceProcess					= false;	//강화 진행중

	public 	Transform					Material_Transform				= null;		//강화 재료 유닛 View
	public 	UIItem_Unit					Target_HeroItem					= null;		//강화 대상 유닛
	public 	UILabel						Text_Force_Description			= null;		//강화 설명 Text
	public 	UILabel						Text_Force_Cost					= null;		//강화 비용
	public	UIButton					Button_Force					= null;		//강화 버튼

	public GameObject 					Obj_Hero						= null;		// 캐릭 틀
	public GameObject 					Obj_HeroMaterial				= null;     // 캐릭 재료틀
	public UIScrollItem_Unit			ScrollItem_Unit					= null;     // 강화리스트 가슴
															
	public 	GameObject					Special_Recruit					= null;		// 가슴
	public	bool						IsRecruitProcess				= false;	//강화 진행중 

	public	UILabel						Text_Recruit_Cost				= null;		//영입 비용
	public	UILabel						Text_Recruit_Desc				= null;		//영입 설명
	public	UIButton					Button_Recruit					= null;		//영입 버튼

	/// <summary>
	/// Price of the next special force, looked up by how many have already been done: a hero with
	/// Special_Force_Count 2 pays entry 2 of the server table.
	/// </summary>
	private int 						Cost			{ get { return Document.ServerData.Special_Force_Cost[Target_Hero.Special_Force_Count]; } }		//강화 비용

	#endregion
	#region 기본

	/// <summary>
	/// Must run before the popup is used; data is cast to PlayData_Hero, so any other object throws
	/// InvalidCastException. The popup always opens on tab 0.
	/// </summary>
	public void InitPopup_Hero(UIPopup popup, ForceView_Type type, object data)	//초기화
	{
		ParentsPopup			= popup;
		Target_Hero				= (PlayData_Hero)data;

		ViewType				= type;

		Control_HeroInfo.Set_Data(this, Target_Hero);

		CurrentTab				= 0;

		Update_UI();
	}

	private void Update_UI()	//UI 업데이트
	{
		Control_HeroInfo.Update_UI();

		// Force tab: the checks run in a fixed order and the first failing one sets the message;
		// only a selected material plus enough gold leaves the button enabled.
		if(CurrentTab == 0)	//강화
		{
			PartyView.gameObject.SetActive(true);
			PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Special_Force_List, 1, Target_Hero, true);						

			Special_Force.SetActive(true);
			Special_Recruit.SetActive(false);
 			UIEffect_ForceBG.SetActive(false);

			// The hero first needs at least Grade + 1 normal forces: a grade 3 hero with
			// Force_Count 3 is rejected, with 4 it passes.
			if( Target_Hero.Force_Count < (Target_Hero.Data.Grade +1))	//강화 횟수 부족
			{
				Text_Force_Cost.text			= "-";
				Button_Force.isEnabled 			= false;
				Text_Force_Description.text		= TranslateMessage.Write(Message_Translate.표시_초강실패_강화);
			}			
			else if(Target_Hero.Special_Force_Count >= 5)					//특수강화 으흠총 초월 5회
			{
				Text_Force_Cost.text 			= "-";
				Button_Force.isEnabled 			= false;
				Text_Force_Description.text		= TranslateMessage.Write(Message_Translate.표시_초강실패_초월);
			}
 			else
			{
				// 강화 비용
				Text_Force_Cost.text 					= string.Format("{0:#,###,###}", Cost);
				Text_Force_Cost.color					= Color.white;

				if(Material_Hero != null)
				{
					UIEffect_ForceBG.SetActive(true);
			
					Button_Force.isEnabled				= true;
					Text_Force_Description.text			= TranslateMessage.Write(Message_Translate.표시_초강_가능);

					// Equipped items on the material only swap the description for a warning; the
					// button stays enabled unless the gold check below turns it off.
					if(Material_Hero.Count_EquipedItem > 0)	//장착장비 갯수
					{
						Text_Force_Description.text		= TranslateMessage.Write(Message_Translate.표시_초강실패_장비);	//강화재료 장비 확인					
					}		

					// Checked after the equipment test, so a gold shortage overrides both the
					// warning text and the enabled button.
					if(Document.PlayingData.Gold < Cost)	//재화부족
					{
						Button_Force.isEnabled			= false;

						Text_Force_Cost.color 			= Color.red;
						Text_Force_Description.text		= TranslateMessage.Write(Message_Translate.표시_초강실패_골드);
					}
				}
				else
				{
					// Without a material the button is disabled whatever the gold; only the
					// message and cost colour differ.
					if(Document.PlayingData.Gold < Cost)	//재화부족
					{
						Button_Force.isEnabled			= false;

						Text_Force_Cost.color 			= Color.red;
						Text_Force_Description.text		= TranslateMessage.Write(Message_Translate.표시_초강실패_골드);
					}
					else
					{
						Button_Force.isEnabled			= false;

						Text_Force_Cost.color 			= Color.white;
						Text_Force_Description.text		= TranslateMessage.Write(Message_Translate.표시_초강_재료선택);
					}
				}
			}
		}
		else				//영입
		{
			// The recruit tab hides the shared list; OnClick_Close turns it back on before
			// releasing it.
			PartyView.gameObject.SetActive(false);

			Special_Force.SetActive(false);
			Special_Recruit.SetActive(true);
 		 	
			Text_Recruit_Cost.text					= string.Format("{0:#,###,###}", Document.ServerData.Special_Delete_Cost);
			
			if(Document.PlayingData.Gold < Document.ServerData.Special_Delete_Cost)	//재화확인
			{
				Button_Recruit.isEnabled			= false;

				Text_Recruit_Cost.color = Color.red;
			}
			else
			{
				Text_Recruit_Cost.color = Color.white;
			}

			// Team, tour and gold are checked in this order, and the first match disables the
			// button with its message; every branch sets isEnabled, so the earlier gold check only
			// colours the price.
			if(Target_Hero.IsTeamSetting)	//팀편성에 포함
			{
				Button_Recruit.isEnabled			= false;
				Text_Recruit_Desc.text				= TranslateMessage.Write(Message_Translate.표시_특영실패_팀편성);
				
			}
			else if(Target_Hero.IsTour)							//투어중
			{
				Button_Recruit.isEnabled			= false;
				Text_Recruit_Desc.text				= TranslateMessage.Write(Message_Translate.표시_특영실패_투어);
			}
			else if(Document.PlayingData.Gold < Document.ServerData.Special_Delete_Cost)	//재화확인
			{
				Button_Recruit.isEnabled			= false;
				Text_Recruit_Cost.color				= Color.red;

				Text_Recruit_Desc.text				= TranslateMessage.Write(Message_Translate.표시_특영실패_골드);
			}
			else
			{
				Button_Recruit.isEnabled			= true;				//영입 가능

				Text_Recruit_Desc.text				= TranslateMessage.Format(Message_Translate.표시_특영, 
																			  Document.Get_UnitName(Target_Hero), 
																			  Document.ServerData.Special_Delete_Cost);
			}

		}
	}

	/// <summary>
	/// Tab values other than 0 and 1 are ignored and leave the current tab as it is.
	/// </summary>
	public void OnClick_Tab(UIMessage msg)	//탭 찍었을때
	{
		if(msg.Value == 0)
		{
			CurrentTab 				= 0;

			Update_UI();
		}
		else if(msg.Value == 1)
		{
			CurrentTab				= 1;
				
			Update_UI();
		}
	}

	public void OnClick_Force()				//강화 버튼 눌렀을때
	{
		// Rejected while any reply is pending or a force is running; disabling the button also
		// blocks repeated taps until Update_UI runs again.
		if (nNetworkStatus > 0  || IsForceProcess == true) return;

		Button_Force.isEnabled 	= false;

		StartCoroutine(Force_Process());				//특수강화 프로세스 실행
	}

	private void Delegate_ForceYes(UIPopup popup)
	{
		StartCoroutine(Force_Process());				//특수강화 프로세스 실행
	}


	public void OnClick_Recruit()			//특수히입 버튼 눌렀을때
	{
		if (nNetworkStatus > 0  || IsRecruitProcess == true) return;

		// Recruiting goes through a confirmation popup; only its yes delegate starts
		// Recruit_Process.
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UnitRecruitConfirm, this, Target_Hero, 
				   new Delegate_Popup(Delegate_RecruitYes), null);
	}

	private void Delegate_RecruitYes(UIPopup popup)
	{
		StartCoroutine(Recruit_Process());	//특수히입프로세스 실행	
	}

	#endregion
	#region 네트워크 연결

	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)    
	{
		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID);
		
		resultCode = error;
		
		// Only non-negative codes store result data, but the counter is decremented for every
		// reply, so a failed reply still releases the waiting coroutine.
		if(resultCode >= 0)
		{
			switch(msg)
			{
			case Network_Message_Type.SForce_Hero:
			break;

			case Network_Message_Type.SForce_Recruit:			// 영입 결과가 들어옴
				// A recruit reply is an object array whose first two entries are hero IDs, looked
				// up in the player's hero list.
				object[] data 	= (object[])objResultData;

				Debug.Log(string.Format("Result 0 : {0}, 1 : {1}", data[0], data[1]));

				resultRecruit 	= new PlayData_Hero[2];		// 영입결과 영웅 표시
				resultRecruit[0] = Document.PlayingData.Get_MYHero((int)data[0]);
				resultRecruit[1] = Document.PlayingData.Get_MYHero((int)data[1]);
			
				break;
			}
		}
		
		nNetworkStatus -= nMessageID;
	}

	private void DelegateYes_ForceResultPopup(UIPopup popup)
	{
		// Re-shows the hero model that Force_Process hid while the result popup is open.
		Control_HeroInfo.UnitHero.gameObject.SetActive(true);
	}

	private IEnumerator Force_Process()		//강화 진행(네트워크 전송, 애니메이션, 도큐먼트, 화면갱신)
	{
		IsForceProcess	= true;

		// Reports the gold about to be spent, together with the current balance, before the
		// request is sent.
		Manager_Platform.Instance.Data_eye_coin_consume("S_Force", "Gold", Cost, Document.PlayingData.Gold);
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.SForce_Hero, new Network_Result(Result_Network), Target_Hero.ID, Material_Hero.ID);
		// Yields one frame at a time until Result_Network brings the counter back to zero.
		while (nNetworkStatus != 0)	
			yield return 0;

		Debug.Log("특별수련 : " + resultCode);

		if (resultCode == ResultCode.OK)
		{
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.GetHero, this, 
			                           Util.MakeArgs(Target_Hero, Show_Get_Hero_Type.Force_Success, null),
			                           new Delegate_Popup(DelegateYes_ForceResultPopup), null);

			// Stays hidden until the result popup's yes delegate turns it back on.
			Control_HeroInfo.UnitHero.gameObject.SetActive(false);

			// The list is rebuilt, the consumed material is removed from it and its view
			// destroyed, and Material_Hero is cleared so Update_UI returns to the
			// choose-a-material state.
			PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Special_Force_List, 1, Target_Hero, true);
			PartyView.PartView_Remove(Material_Hero);
			Destroy(Obj_HeroMaterial.gameObject);
			Material_Hero	= null;

			Control_HeroInfo.Update_UI();
			Update_UI();

		}
		// Cleared whatever the result, so a failed force can be tried again.
		IsForceProcess = false;
	}

	private IEnumerator Recruit_Process()	//영입 진행(네트워크 전송, 애니메이션, 도큐먼트, 화면갱신)
	{	
		IsRecruitProcess	= true;

		Manager_Platform.Instance.Data_eye_coin_consume("Recruit", "Gold", Document.ServerData.Special_Delete_Cost, Document.PlayingData.Gold);
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.SForce_Recruit, new Network_Result(Result_Network), Target_Hero.ID);
		while (nNetworkStatus != 0)	
		{
			yield return 0;
		}

		// Cleared before the success branch because the OnClick_Close call at its end refuses to
		// close while this flag is set.
		IsRecruitProcess	= false;

		Debug.Log("특수영입 : " + resultCode);	

		if (resultCode == ResultCode.OK)
		{
			// The effect is placed 0.38 units above the hero model.
			Vector3 unitPos = new Vector3(Control_HeroInfo.UnitHero.transform.position.x, Control_HeroInfo.UnitHero.transform.position.y + 0.38f, 0);
			Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_026_특수영입, gameObject, unitPos);

			// Lets the effect play for 1.2 seconds before the result popup opens and this popup
			// closes.
			yield return new WaitForSeconds(1.2f);
			
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UnitRecruitResult, this, resultRecruit, null, null);	// 영입결과 UI
			OnClick_Close();
		}
	}

	public override void OnClick_Close()
	{
		// Closing is refused while a request or either process is running.
		if( nNetworkStatus > 0  || IsForceProcess == true || IsRecruitProcess == true ) return;

		// Turns the list back on in case the recruit tab hid it, then releases it before the base
		// close.
		PartyView.gameObject.SetActive(true);	
		PartyView.Release_HeroList();
		base.OnClick_Close();
	}

	#endregion
	#region 강화재료 나열

	public void Set_MaterialUnit(PlayData_Hero hero)
	{
		// Only one material view exists at a time; the previous one is destroyed before the new
		// item is created under Material_Transform.
		if(Obj_HeroMaterial 		!= null)	
		{
			Destroy(Obj_HeroMaterial);
		}
			
		Debug.Log("Set_MaterialUnit : " + hero.Data.Name);

		Obj_HeroMaterial 			= NGUITools.AddChild(Material_Transform.gameObject, Manager_MainUIResource.Instance.Prefab_ScrollItem_Unit.gameObject);
		ScrollItem_Unit 			= Obj_HeroMaterial.GetComponent<UIScrollItem_Unit>();
		// The new item is shown in material view mode and gets this popup and the list as its
		// owners.
		ScrollItem_Unit.Set_Data(this, PartyView, hero, UIScrollItem_Unit_ViewType.Material_View, true);

		Material_Hero				= hero;

		Update_UI();
	}

	public void OnMessage_ClickUnit(object obj)		//강화재료 선택
	{
		// Material changes are blocked while a request or a force is running, so the hero removed
		// from the list after success is the one that was sent.
		if (nNetworkStatus > 0  || IsForceProcess == true) return;	//강화 진행중일때 넘어감

		Debug.Log("PartyView : OnMessage_ClickUnit() : " + ViewType);

		// The cast throws if the message carries anything other than a UIScrollItem_Unit.
		UIScrollItem_Unit unit	= (UIScrollItem_Unit)obj;

		Set_MaterialUnit(unit.Data_Hero);
	}

	#endregion
}
