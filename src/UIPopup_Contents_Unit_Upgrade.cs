/*
 * Lets the player pick two heroes of the same grade from the shared scroll list and combine them
 * into a new hero, paying gold or, for a premium combine, gems. Selections live in the two slots
 * of Data_Heros, and OnMessage_ClickUnit and OnClick_TargetHero keep Selected_Hero_Count and
 * Selected_Hero_Grade in step with them. Each slot has a matching item, placeholder, label, info
 * panel and effect at the same index. Update_UI derives costs, buttons and list marks from the
 * slots. Combine_Process sends the request, clears the slots, polls nNetworkStatus until
 * Result_Network zeroes it, then shows the new hero and rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopup_Contents_Unit_Upgrade : UIPopup_Contents									
{
	#region 변수
	
	/// <summary>
	/// Forwards to the shared scroll list singleton; OnClick_Close releases and hides it.
	/// </summary>
	public UIControl_PartyView_Scroll 	PartyView				{ get { return UIControl_PartyView_Scroll.Instance; } }

	public UI_HeroInfo[] 				UI_HeroInfos ;
	/// <summary>
	/// Parents for the item created when a hero fills slot 0 or 1.
	/// </summary>
	public Transform[] 					Hero_Transforms 		= new Transform[2];

	/// <summary>
	/// Placeholders shown while a slot is empty and hidden while it holds a hero.
	/// </summary>
	public GameObject[]                 Dummy_UI_Chars          = null;
	
	/// <summary>
	/// One item per filled slot; it is destroyed when that slot is cleared.
	/// </summary>
	public UIItem_Unit[] 				Hero_Items 		= new UIItem_Unit[2];
	
	public UILabel[] 					UI_Labels ;	//장비 비교 텍스트 : 0 : 2단계, 1 : 3단계, 2 : 4단계, 3단계 : 합성 조합 결과, 4단계 : 합성 조건, 5단계 : 프리미엄 합성 조합 결과
	
	/// <summary>
	/// A slot is null when empty; after a deselection a hero may sit in slot 1 while slot 0 is
	/// empty.
	/// </summary>
	private PlayData_Hero[] 			Data_Heros 		= new PlayData_Hero[2];					// 합성에 선택된 영웅 리스트  2명
	
	public UIButton Btn_Combine;
	public UIButton Btn_Combine_Premium;
	
	/// <summary>
	/// False while Combine_Process runs; selection and closing are refused until it is set back.
	/// </summary>
	public bool IsEnable = true;
	/// <summary>
	/// Pending-request counter: sends add the returned ID and Result_Network subtracts it, so zero
	/// means no reply is outstanding.
	/// </summary>
	private int nNetworkStatus = 0;
	public ResultCode resultCode;

	public ForceView_Type ViewType;

	#endregion

	public void InitPopup()	//초기화
	{
		PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Combine_List, 1);

		Update_UI();
	}


	/// <summary>
	/// Checks gold first and shows an alert instead of starting when it falls short; otherwise the
	/// button is disabled and a gold combine (type 0) starts.
	/// </summary>
	public void OnClick_Combine()	//합성 버튼 눌렀을때
	{
		if (nNetworkStatus > 0) return;

		if (nNetworkStatus == 0)	//합성 애니메이션 실행
		{
			if(Cost > Document.PlayingData.Gold)
			{
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Combine_NotEnoughGold));
			}
			else
			{
				Btn_Combine.isEnabled = false; //여러번 호출 불가하게 처리
				StartCoroutine(Combine_Process(0));
			}			
		}
	}

	public void OnClick_Combine_Premium()	//합성 버튼 눌렀을때
	{
		if (nNetworkStatus > 0) return;
		
		if (nNetworkStatus == 0)	//합성 애니메이션 실행
		{
			// The premium combine checks gems and runs as type 1.
			if(CostCash > Document.PlayingData.Cash)
			{
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_프리미엄합성_보석부족));
			}
			else
			{
				Btn_Combine_Premium.isEnabled = false; //여러번 호출 불가하게 처리
				StartCoroutine(Combine_Process(1));
			}			
		}
	}
	
	public UILabel Text_Cost_Gold; //합성에 필요한 비용
	public UILabel Text_Cost_Gem;
	public UILabel Text_Description; //합성 조합 결과 텍스트
	public UILabel Text_Description2; //프리미엄 조합 결과 텍스트
	/// <summary>
	/// Gold price by grade: the index is the hero's Grade, so a grade 3 pair costs 6000 gold.
	/// </summary>
	private int[] ListCost = new int[]{0, 1500, 3000, 6000, 12000, 30000};
	/// <summary>
	/// Gem price by grade; zero below grade 4, so a grade 5 pair costs 100 gems.
	/// </summary>
	private int[] ListCostCash = new int[]{0, 0, 0, 0, 50, 100};
	
	private int         Cost                        // 합성 비용
	{
		get
		{
			// The price comes from the first filled slot; both slots share a grade, so either slot
			// gives the same value. 0 means no hero is selected.
			for (int i = 0; i < Data_Heros.Length; i++)	// 골드 합성 가격 비교
			{
				if (Data_Heros[i] != null)
				{
					return ListCost[Data_Heros[i].Data.Grade];
				}
			}
			return 0;
		}
	}
	private int CostCash
	{
		get
		{
			// Reads slot 0 only; Update_UI uses it once both slots are filled.
			if (Data_Heros[0] != null)			// 보석 합성 비용
			{
				return ListCostCash[Data_Heros[0].Data.Grade];
			}
			return 0;
		}
	}

	private void Update_UI()	//UI 초기화
	{
		if (Selected_Hero_Count == 0)	//선택 없음 갱신
		{
			// Effects are pushed far along z instead of being deactivated; a local position of
			// zero brings them back.
			for (int i = 0; i < Obj_UIEffect_Upgrade.Length; i++)		//이펙트 끄기
			{
				Obj_UIEffect_Upgrade[i].transform.localPosition = new Vector3(0, 0, 1000000);
			}
			Text_Description.text = TranslateMessage.Write(Message_Translate.알림_합성조건);
			Text_Description2.text = TranslateMessage.Write(Message_Translate.알림_프리미엄합성);
			Text_Cost_Gold.text = "0";	//합성 Cost 표시
			Text_Cost_Gem.text = "0";

			for (int i = 0; i < Data_Heros.Length; i++)	
			{
				UI_HeroInfos[i].gameObject.SetActive(false);
			}

			Btn_Combine.isEnabled = false;
			Btn_Combine_Premium.isEnabled = false;
		}
		else	//1명 이상 선택
		{
			// This format keeps a 0 for zero and groups thousands, so 12000 shows as 12,000.
			Text_Cost_Gold.text = string.Format("{0:#,###,##0}",  Cost);	//합성 Cost 표시
			if (Cost > Document.PlayingData.Gold)
			{
				Text_Cost_Gold.color = Color.red;
			}
			else
			{
				Text_Cost_Gold.color = Color.white;
			}
			Text_Cost_Gem.text = "0";

			for (int i=0;i < Data_Heros.Length; i++)
			{
				if (Data_Heros[i] != null)
				{
					UI_HeroInfos[i].gameObject.SetActive(true);					
					UI_HeroInfos[i].Init(Data_Heros[i]);	
					Obj_UIEffect_Upgrade[i].transform.localPosition = new Vector3(0, 0, 0);	//이펙트 켜기
				}
				else
				{
					UI_HeroInfos[i].gameObject.SetActive(false);					
					Obj_UIEffect_Upgrade[i].transform.localPosition = new Vector3(0, 0, 1000000);	//이펙트 끄기
				}
			}
			
			
			// The gold combine needs both slots filled; the premium button and gem price
			// additionally need grade 4 or higher and the same UnitType on both heroes.
			if (Selected_Hero_Count == 2)
			{
				Text_Description.text = TranslateMessage.Write(Message_Translate.Alert_Combine_RemovedEquip);
				Btn_Combine.isEnabled = true;				
				
				if (Data_Heros[0].Data.Grade >= 4 && Data_Heros[0].Base.UnitType == Data_Heros[1].Base.UnitType)
				{
					Btn_Combine_Premium.isEnabled = true;
					Text_Cost_Gem.text = string.Format("{0:#,###,##0}",  CostCash);
					if (CostCash > Document.PlayingData.Cash)
					{
						Text_Cost_Gem.color = Color.red;
					}
					else
					{
						Text_Cost_Gem.color = Color.white;
					}
				}				
			}
			else 
			{
				Text_Description.text = TranslateMessage.Write((Message_Translate.알림_합성조건));
				Btn_Combine.isEnabled = false;
				Btn_Combine_Premium.isEnabled = false;
			}	
		}
		
		// Mirrors each slot onto the list's selection marks; an empty slot passes null with false.
		for (int i=0;i < Data_Heros.Length; i++)	//합성에 필요한 영웅리스트 선택상태 업데이트
		{                                   
			if (Data_Heros[i] == null)
			{                     
				PartyView.ScrollView_HeroList.Set_Select_Hero(Data_Heros[i], false);
			}                                   
			else                                
			{                                   
   				PartyView.ScrollView_HeroList.Set_Select_Hero(Data_Heros[i], true);
			}                                   
		}                                                 
	}
	
	#region 네트워크 통신
	
	#region [합성 네트워크]
	
	private void DelegateYes_ResultPopup(UIPopup popup)
	{
		OnClick_Close();
	}	
	
	private void DelegateYes_Combine(UIPopup popup)
	{
		StartCoroutine (Combine_Process(0));
	}
	
	/// <summary>
	/// Only ResultCode.OK stores data, but the counter drops for every reply, so the waiting
	/// coroutine resumes even on failure.
	/// </summary>
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)    
	{
		resultCode = error;
		
		if(resultCode == ResultCode.OK)
		{
			switch (msg)
			{
			case Network_Message_Type.Combine_Hero:
				// The reply data is the ID of the new hero, looked up after the wait in
				// Combine_Process.
				NewHeroID = (int)objResultData; // 만들어진 영웅 ID
				if (UIControl_0600_Quest.Instance != null)
				{
					UIControl_0600_Quest.Instance.SetRefreshTime();
				}
				break;
			default:
				break;
			}
		}
		
		nNetworkStatus -= nMessageID;
	}

	private int NewHeroID = -1;//합성으로 만들어진 결과의 ID
	/// <summary>
	/// type 0 pays gold and 1 pays gems; the value is sent to the server along with both slot IDs.
	/// </summary>
	private IEnumerator Combine_Process(int type)		//합성 진행 IEnumerator 
	{      	
		// Cost and CostCash read the slots, which are cleared below, so the price is captured
		// first for the consumption report.
		int spentCost = (type == 0) ? Cost : CostCash;

		// Zeroing the count and IsEnable blocks new selections and closing while the request runs.
		Selected_Hero_Count = 0;		
		IsEnable = false;

		Debug.LogWarning("합성진행!!");
		Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_019_MIX_SUCCESS);
		// Both slots must be filled here, which Update_UI ensures by enabling the buttons only for
		// two heroes; the IDs are read before the loop below nulls them.
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Combine_Hero, new Network_Result(Result_Network), 
		                                                      Data_Heros[0].ID, Data_Heros[1].ID,	type);		
		//합성재료 영웅들 제거
		for (int i=0;i < Data_Heros.Length; i++)
		{  			
			PartyView.ScrollView_HeroList.Set_Select_Hero(Data_Heros[i], false);		
			Data_Heros[i] = null;    
			// DestroyImmediate removes the slot items within this frame rather than at its end.
			DestroyImmediate(Hero_Items[i].gameObject);
			Dummy_UI_Chars[i].gameObject.SetActive(false);
			UI_Labels[i].gameObject.SetActive(false);
			UI_HeroInfos[i].gameObject.SetActive(false);
		}
    
		while (nNetworkStatus > 0)
			yield return 0;

		if(resultCode  == ResultCode.OK)
		{
			if(type == 0)
			{
				// Consumption is reported only after a successful reply, using the price captured
				// before the slots were cleared.
				Manager_Platform.Instance.Data_eye_coin_consume("Combine", "Gold", spentCost, Document.PlayingData.Gold);
			}
			else
			{
				Manager_Platform.Instance.Data_eye_coin_consume("Combine", "Cash", spentCost, Document.PlayingData.Cash);
			}
			Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_020_합성결과, gameObject, transform.position);

			for (int i = 0; i < Obj_UIEffect_Upgrade.Length; i++)		//이펙트 끄기
			{
				Obj_UIEffect_Upgrade[i].transform.localPosition = new Vector3(0, 0, 100000);
			}

			// Gives the result effect 1.5 seconds before the new-hero popup opens.
			yield return new WaitForSeconds(1.5f);			
			
			PlayData_Hero newUnit				= Document.PlayingData.Get_MYHero(NewHeroID);

			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.GetHero, this, 
			                           Util.MakeArgs(newUnit, Show_Get_Hero_Type.Combine_Result),
			                           new Delegate_Popup(Delegate_Back), null);

			// Heroes of grade 5 or higher are announced in chat.
			if (newUnit.Data.Grade >= 5)
			{
				Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero, TranslateMessage.Write(Message_Translate.Info_SuccessCombination), newUnit.Hero_Index);
			}

			// 합성리스트 갱신
			PartyView.Release_HeroList();		
			PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Combine_List, 1);

			Update_UI();
		}
		
		// Runs on failure too; the final Update_UI hides the info panels again because no hero is
		// selected.
		for (int i = 0; i < 2; i++)		//이펙트 끄기
		{
			Obj_UIEffect_Upgrade[i].transform.localPosition = new Vector3(0, 0, 100000);
			UI_Labels[i].gameObject.SetActive(true);
			UI_HeroInfos[i].gameObject.SetActive(true);
		}
		// Reopens selection and closing.
		IsEnable = true;

		Update_UI();
	
	}
	
	private void Delegate_Back(UIPopup popup)
	{
		// After the result popup closes, each slot's placeholder and label return and the list is
		// built again.
		for(int i=0; i<Dummy_UI_Chars.Length; ++i)
		{
			Dummy_UI_Chars[i].gameObject.SetActive(true);
			UI_Labels[i].gameObject.SetActive(true);
		}
		
		PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Combine_List, 1);
		Update_UI();
	}
	
	#endregion
	#endregion

	public override void OnClick_Close()
	{
		// Closing is refused while combining or while a reply is pending.
		if (!IsEnable || nNetworkStatus > 0) return;
		
		PartyView.Release_HeroList();
		PartyView.Hide_HeroList();
		base.OnClick_Close();
	}
	
	public void Set_MaterialUnit(PlayData_Hero hero)
	{
	}

	public GameObject[] 				Obj_Heros;			// HeroList선택 영웅

	public GameObject[] Obj_UIEffect_Upgrade;
	
	/// <summary>
	/// Kept in step with the non-null slots by the click handlers, and reset to 0 by
	/// Combine_Process.
	/// </summary>
	public int Selected_Hero_Count = 0;			//선택된 영웅의 갯수
	/// <summary>
	/// Grade of the first chosen hero; a second pick of another grade is ignored.
	/// </summary>
	public int Selected_Hero_Grade = 0;			//선택된 영웅의 Grade(다른 등급 선택불가하게)

	public	void OnMessage_ClickUnit(object clickObj)	//영웅 선택
	{			
		if (!IsEnable || nNetworkStatus > 0) return;

		UIScrollItem_Unit unit	= (UIScrollItem_Unit)clickObj;						

		Debug.Log ("PartyView : OnMessage_ClickUnit() : " + unit.Data_Hero.Data.Name);

		bool isTouchedHero = false;		//영웅 선택되었는가?
		// Clicking a hero that is already in a slot deselects it and restores that slot's
		// placeholder and label.
		for (int i=0;i < Data_Heros.Length; i++) 
		{
			if (Data_Heros[i] == unit.Data_Hero)		//영웅이 중복 선택되었을때(선택해제)
			{
				PartyView.ScrollView_HeroList.Set_Select_Hero(Data_Heros[i], false);
				Data_Heros[i] = null;
				Selected_Hero_Count--;
				Destroy(Hero_Items[i].gameObject);
				Dummy_UI_Chars[i].gameObject.SetActive(true);
				UI_Labels[i].gameObject.SetActive(true);
				isTouchedHero = true;
			}
		}
		if (isTouchedHero == true)	//정보 업데이트
		{
			if (Selected_Hero_Count == 0)
			{
				Selected_Hero_Grade = 0;
			}
			
			Update_UI();
		}    
		else	//처음 선택되었을때
		{    	    		
			// A first pick always goes to slot 0 and fixes the required grade.
			if (Selected_Hero_Count == 0)
			{
				Data_Heros[0] = unit.Data_Hero;
				GameObject obj = NGUITools.AddChild(Hero_Transforms[0].gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
				Hero_Items[0] = obj.GetComponent<UIItem_Unit>();
				Hero_Items[0].Set_Data(this, Data_Heros[0], 160, false, false, false, OnClick_TargetHero);		//영웅구성 틀을 붙인다
				Dummy_UI_Chars[0].gameObject.SetActive(false);
				UI_Labels[0].gameObject.SetActive(false);

				Selected_Hero_Grade = Data_Heros[0].Data.Grade;
				Selected_Hero_Count++;
			}
			else if (Selected_Hero_Count == 1)
			{
				if (Selected_Hero_Grade != unit.Data_Hero.Data.Grade)
					return;
				
				// The empty slot is found by a scan; with one slot filled exactly one is null, so
				// if slot 0 was cleared earlier the new hero lands in slot 0.
				int pos = -1;
				for (int i=0;i < Data_Heros.Length; i++)
				{
					if (Data_Heros[i] == null) pos = i;
				}

				Data_Heros[pos] = unit.Data_Hero;
				GameObject obj = NGUITools.AddChild(Hero_Transforms[pos].gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
				Hero_Items[pos] = obj.GetComponent<UIItem_Unit>();
				Hero_Items[pos].Set_Data(this, Data_Heros[pos], 160, false, false, false, OnClick_TargetHero);
				Dummy_UI_Chars[pos].gameObject.SetActive(false);
				UI_Labels[pos].gameObject.SetActive(false);
				Selected_Hero_Count++;
			}
			else
			{
				// A third pick is ignored while both slots are full.
				return;
			}
			Update_UI();
		}
	}

	
	/// <summary>
	/// Passed to each slot item as its click callback, so tapping a placed hero removes it the same
	/// way a second click in the list does.
	/// </summary>
	private void OnClick_TargetHero(object targetObj)			
	{	
		if (!IsEnable || nNetworkStatus > 0) return;
		
		UIItem_Unit item				= (UIItem_Unit)targetObj;
		
		for (int i=0;i < Data_Heros.Length; i++) 
		{
			if (Data_Heros[i] == item.Data)		//영웅이 중복 선택되었을때(선택해제)
			{
				PartyView.ScrollView_HeroList.Set_Select_Hero(Data_Heros[i], false);
				Data_Heros[i] = null;
				Selected_Hero_Count--;
				Destroy(Hero_Items[i].gameObject);
				Dummy_UI_Chars[i].gameObject.SetActive(true);
				UI_Labels[i].gameObject.SetActive(true);
			}
		}
		
		if (Selected_Hero_Count == 0)
		{
			Selected_Hero_Grade = 0;
		}
		
		Update_UI();
	}
}
