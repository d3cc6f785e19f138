/*
 * Drives the hero enhancement screen. The player picks a material hero, the screen shows success
 * chance, bonus chance and gold cost, and a confirmed action sends a Force_Hero request.
 * Set_MaterialUnit stores the material and redraws through Update_UI, which takes the chance from
 * the grade gap between target and material. Force_Process raises nNetworkStatus when it sends,
 * Result_Network lowers it and records resultCode, and the coroutine waits for the counter to
 * reach zero before it shows the result and discards the material. While IsForceProcess is set or
 * the counter is above zero, unit clicks and the action button are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIPopup_Contents_Unit_Force : UIPopup_Contents
{
	public UIControl_HeroInformation Control_HeroInfo;
	public GameObject UIEffect_ForceBG;
	public UILabel Text_Force_Description;
	public PlayData_Hero Target_Hero;
	/// <summary>
	/// Set only by Set_MaterialUnit and cleared after every enhancement attempt; while it is null,
	/// nGap is 6 and both chance properties return 0.
	/// </summary>
	PlayData_Hero Material_Hero;
	public Transform Material_Transform;
	public UIItem_Unit Target_HeroItem;

	/// <summary>
	/// Outstanding replies: Force_Process adds what Send_NetworkMessage returns and Result_Network
	/// subtracts each reply's nMessageID; any value above zero blocks input.
	/// </summary>
	public int nNetworkStatus;
	public ResultCode resultCode;

	public GameObject Obj_Hero;
	public GameObject Obj_HeroMaterial;
	public UIScrollItem_Unit ScrollItem_Unit;

	public UILabel Text_NextForce;
	public UILabel Text_ForceChance;
	public UILabel Text_ForceAddChance;
	public UILabel Text_Cost_Gold;
	public UILabel Text_Description;

	public bool IsForceProcess;
	public UIButton Button_Action;

	public ForceView_Type ViewType;

	/// <summary>
	/// Base success percent indexed by nGap, e.g. a gap of 2 gives 25%.
	/// </summary>
	int[] nGapChance = new int[] { 
		100 // 등급 갭이 0 일 때
		, 50 // 등급 갭이 1 일 때
		, 25 // 2일 때
		, 10 // 3일 때
		, 1 // 4일 때
		, 0 // 5일 때
		, 0 // 6일 때
	};

	int[] nChanceAdd = new int[] { 
		0// 등급 갭이 0 일 때 : 0
		, 25 // 1일 때 
		, 12 // 2일 때 
		, 5 // 3일 때 
		, 0 // 4일 때
		, 0 // 5일 때 
		, 0 // 6일 때 
	};
	
	int[] nGradeCost = new int[] { 
		0 // 등급별 강화에 필요한 골드 량
		, 400 // 1
		, 600 // 2
		, 800 // 3
		, 1200 // 4
		, 1800 // 5
		, 2500 // 6
	};

	/// <summary>
	/// Returns 6 with no material, 0 when the material outranks the target, and otherwise target
	/// grade minus material grade, e.g. grades 4 and 2 give 2. The 0 case maps to 100%, but
	/// Update_UI keeps the button disabled for it.
	/// </summary>
	int nGap
	{
		get
		{
			if (Material_Hero == null)
				return 6;

			// 재료의 등급이 더 높으면 제한
			if (Material_Hero.Data.Grade > Target_Hero.Data.Grade)
				return 0;

			return Target_Hero.Data.Grade - Material_Hero.Data.Grade;
		}
	}

	int nChance
	{
		get
		{
			if (Material_Hero == null)
				return 0;

			return nGapChance[nGap];
		}
	}

	int nChandAddPercent
	{
		get
		{
			if (Material_Hero == null)
				return 0;

			return nChanceAdd[nGap];
		}
	}


	/// <summary>
	/// Reads the table for the target's grade at the next enhancement level, e.g. grade 3 at
	/// Force_Count 1 reads index 2 of cost_unit_upgrade_grade_3.
	/// </summary>
	int Cost
	{
		get
		{
			// 등급별 강화 비용
			return Document.PlayingData.Dictionary_Datas["cost_unit_upgrade_grade_" + Target_Hero.Data.Grade][Target_Hero.Force_Count + 1];
		}
	}

	public UIControl_PartyView_Scroll PartyView
	{
		get
		{
			return UIControl_PartyView_Scroll.Instance;
		}
	}

	public void InitPopup_Hero(UIPopup popup, ForceView_Type type, object data)
	{
		this.ParentsPopup = popup;
		this.Target_Hero = (PlayData_Hero)data;
		this.ViewType = type;
		PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Force_List, 1, Target_Hero, true);
		this.Control_HeroInfo.Set_Data(this, this.Target_Hero);
		Update_UI();
	}
	
	/// <summary>
	/// Rebuilds every label from Target_Hero, Material_Hero and the player's gold; the button is
	/// disabled first, and only a valid material with enough gold turns it back on.
	/// </summary>
	void Update_UI()
	{
		Control_HeroInfo.Update_UI();
		Button_Action.isEnabled = false;
		this.Text_ForceAddChance.text = string.Empty;
		this.Text_ForceChance.text = string.Empty;
		// 강화상한 제한
		if (this.Target_Hero.Force_Count >= Target_Hero.Data.Grade + 1)
		{
			UIEffect_ForceBG.SetActive(false);
			this.Text_NextForce.text = "Max";
			this.Text_NextForce.spacingX = 3;
			this.Text_Force_Description.text = TranslateMessage.Write(Message_Translate.알림_강화_제한);
			this.Text_Description.text = TranslateMessage.Write(Message_Translate.알림_강화_제한);
			this.Text_Cost_Gold.text = "0";
		}
		// 강화 진행
		else
		{
			this.Text_NextForce.text = string.Format("+{0}", this.Target_Hero.Force_Count + 1);
			// The custom format adds thousands separators, e.g. 1800 shows as 1,800; a cost of 0
			// prints an empty string.
			this.Text_Cost_Gold.text = string.Format("{0:#,###,###}", Cost);
			this.Text_Force_Description.text = TranslateMessage.Format(Message_Translate.알림_강화_실패_확률증가, nChandAddPercent);



			if (Material_Hero != null)
			{
				UIEffect_ForceBG.SetActive(true);
                            
				// This equipment notice stays only if neither check below replaces the
				// description.
				if(Material_Hero.Count_EquipedItem > 0)
				{
					this.Text_Description.text = TranslateMessage.Write(Message_Translate.알림_강화_실패_장비);
				}
				else
				{
					this.Text_Description.text = string.Empty;
				}

				// 재료 등급이 더 높음
				if (Material_Hero.Data.Grade > Target_Hero.Data.Grade)
				{
					Button_Action.isEnabled = false;
					this.Text_Description.text = TranslateMessage.Write(Message_Translate.알림_강화_실패_등급);
				}
				else if (Document.PlayingData.Gold < Cost)
				{
					Button_Action.isEnabled = false;
					this.Text_Cost_Gold.color = Color.red;
					Text_Description.text = TranslateMessage.Write(Message_Translate.알림_강화_실패_골드);
				}
				else
				{
					Button_Action.isEnabled = true;
					this.Text_Cost_Gold.color = Color.white;
				}
			}

            
			// 재료가 없음
			else
			{
				UIEffect_ForceBG.SetActive(false);
				Button_Action.isEnabled = false;

				if (Document.PlayingData.Gold < Cost)
				{
					Text_Description.text = TranslateMessage.Write(Message_Translate.알림_강화_실패_골드);
					this.Text_Cost_Gold.color = Color.red;
				}
				else
				{
					Text_Description.text = TranslateMessage.Write(Message_Translate.알림_강화_재료_선택);
					this.Text_Cost_Gold.color = Color.white;
				}
			}

			this.Text_ForceChance.text = string.Format("{0}%", nChance);
			// Force_Chance from the target is shown beside the base chance, and a VIP bonus above
			// zero is appended inside NGUI colour tags.
			if (Target_Hero.Force_Chance > 0)
			{
				Text_ForceAddChance.gameObject.SetActive(true);
				this.Text_ForceAddChance.text = string.Format("+{0}%", Target_Hero.Force_Chance);
				if (Document.PlayingData.Get_VIP_Force_Bonus > 0)
				{
					this.Text_ForceAddChance.text = string.Format("+{0}% [D200FF]+{1}%(VIP)[FFFFFF]", Target_Hero.Force_Chance,Document.PlayingData.Get_VIP_Force_Bonus);
				}
			}
			else if(Document.PlayingData.Get_VIP_Force_Bonus > 0)
			{
				Text_ForceAddChance.gameObject.SetActive(true);
				this.Text_ForceAddChance.text = string.Format("[D200FF]+{0}%(VIP)[FFFFFF]",Document.PlayingData.Get_VIP_Force_Bonus);
			}
			else
			{
				Text_ForceAddChance.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Compares the equipment inventory count plus the material's equipped items against
	/// Max_Inventory and shows a failure or success alert, refreshing only on success; it reads
	/// Material_Hero, so a material must already be set.
	/// </summary>
	void Release_AllEquipment()
	{
		if (ScrollItem_Unit != null)
		{
			if(Document.PlayingData.Max_Inventory < Document.PlayingData.Get_EquipItem_InventoryList().Count + Material_Hero.Count_EquipedItem)
			{
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_RemovedEquip_Fail_NotEnoughInven));
			}
			else
			{
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_RemovedEquip_Success));            
				Update_UI();
			}
		}
	}

	
	/// <summary>
	/// Checks run in order: no material, cap reached, material wearing equipment, material already
	/// enhanced. The last two ask for confirmation and continue through Delegate_ForceYes; only the
	/// plain case disables the button and starts at once.
	/// </summary>
	public void OnClick_Action()
	{
		if (nNetworkStatus > 0 || IsForceProcess)
			return;

		if (ScrollItem_Unit == null)
		{
			Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_강화_재료_선택));
		}

		// 강화 상한선
		else if (Target_Hero.Force_Count >= Target_Hero.Data.Grade + 1)
		{
			Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_강화_제한));
		}
		else if (ScrollItem_Unit.Data_Hero.Count_EquipedItem > 0)
			{
				Manager_Popup.Create_YesNo(
					Popup_Size.Small,
					Delegate_ForceYes,
					null,
					TranslateMessage.Write(Message_Translate.질답_강화_장비_진행));
			}
		// 만약 재료로 선택한 용병이 강화가 된 상태인경우
		else if (ScrollItem_Unit.Data_Hero.Force_Count > 0)
		{
			Manager_Popup.Create_YesNo(
				Popup_Size.Small,
				Delegate_ForceYes,
				null,
				TranslateMessage.Format(Message_Translate.질답_강화_강화된용병, ScrollItem_Unit.Data_Hero.Force_Count));
		}
		else
		{
			Button_Action.isEnabled = false;
			StartCoroutine(Force_Process());
		}        
	}

	public void OnClick_ReleaseEquips()
	{
		Release_AllEquipment();
	}

	void Delegate_ForceYes(UIPopup popup)
	{
		StartCoroutine(Force_Process());
	}

	/// <summary>
	/// Success codes take the outcome from objResultData, and a failing Force_Hero reply stores the
	/// error itself; the counter drops for every reply.
	/// </summary>
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID);

		if (error >= 0)
		{
			switch (msg)
			{
				case Network_Message_Type.Force_Hero:
					resultCode = (ResultCode)objResultData;
					break;
			}
		}
		else if (msg == Network_Message_Type.Force_Hero)
		{
			resultCode = error;
		}

		// 신호 감소
		nNetworkStatus -= nMessageID;
	}

	void DelegateYes_ResultPopup(UIPopup popup)
	{
		this.Control_HeroInfo.UnitHero.gameObject.SetActive(true);
	}

	/// <summary>
	/// StartCoroutine runs this up to its first yield at once, so IsForceProcess is set before
	/// another click can be handled.
	/// </summary>
	IEnumerator Force_Process()
	{
		IsForceProcess = true;
		Debug.LogWarning("강화진행!!");
		nNetworkStatus += Manager_Network.Send_NetworkMessage(
			Network_Message_Type.Force_Hero
			, Result_Network
			, this.Target_Hero.ID
			, this.Material_Hero.ID);

		Manager_Platform.Instance.Data_eye_coin_consume("Force", "Gold",Cost,Document.PlayingData.Gold);
		Debug.Log("!+! : " + nNetworkStatus);
        
		// Keeps the sequence running for at least 1.2 seconds, then polls every frame until every
		// reply has been counted back.
		yield return new WaitForSeconds(1.2f);

		Debug.Log(nNetworkStatus);
		while (nNetworkStatus != 0)
		{
			yield return 0;
		}

		Debug.Log(resultCode);

		// ** 강화 결과 진행
		// 성공
		if (resultCode == ResultCode.Result_Force_Success)
		{
			Manager_Popup.Create_Popup(
				Popup_Size.Empty
				, Popup_Type.Back
				, Popup_Contents.GetHero
				, this
				, Util.MakeArgs(Target_Hero, Show_Get_Hero_Type.Force_Success, null)
				, DelegateYes_ResultPopup);
		}
		// 실패
		else if (resultCode == ResultCode.Result_Force_Fail)
		{
			Manager_Popup.Create_Popup(
				Popup_Size.Empty
				, Popup_Type.Back
				, Popup_Contents.ForceFail
				, this
				, Util.MakeArgs(Target_Hero, Show_Get_Hero_Type.Force_Fail)
				, DelegateYes_ResultPopup);
		}


		// Cleanup runs on every outcome. The material leaves the party list, its view is destroyed
		// and Material_Hero is cleared, so Update_UI shows the no-material state and the next
		// attempt needs a new pick.
		this.Control_HeroInfo.UnitHero.gameObject.SetActive(false);
		PartyView.PartView_Remove(Material_Hero);

		Destroy(Obj_HeroMaterial.gameObject);
		Material_Hero = null;
		Control_HeroInfo.Update_UI();

		// Contents Refresh
		UIPopup_Contents_Unit_Info control = (UIPopup_Contents_Unit_Info)this.Parents_Control;

		Update_UI();
		IsForceProcess = false;
	}

	public override void OnClick_Close()
	{
		PartyView.Release_HeroList();        
		base.OnClick_Close();
	}

	/// <summary>
	/// Replaces any earlier material view with a new scroll item in Material_View mode, then stores
	/// the hero and redraws, so chance, cost and button follow the new pick.
	/// </summary>
	public void Set_MaterialUnit(PlayData_Hero hero)
	{
		if (Obj_HeroMaterial != null)
		{
			Destroy(Obj_HeroMaterial);
		}
		Debug.Log("Set_MaterialUnit : " + hero.Data.Name);

		Obj_HeroMaterial =
			NGUITools.AddChild(
			Material_Transform.gameObject
			, Manager_MainUIResource.Instance.Prefab_ScrollItem_Unit.gameObject);
		ScrollItem_Unit = Obj_HeroMaterial.GetComponent<UIScrollItem_Unit>();
		ScrollItem_Unit.Set_Data(this, this.PartyView, hero, UIScrollItem_Unit_ViewType.Material_View, true);        
		this.Material_Hero = hero;
		Update_UI();
	}

	/// <summary>
	/// Ignored while a request is in flight; obj must be a UIScrollItem_Unit.
	/// </summary>
	public void OnMessage_ClickUnit(object obj)
	{
		if (nNetworkStatus > 0 || IsForceProcess)
			return;
		Debug.Log("PartyView : OnMessage_ClickUnit() : " + ViewType);
		UIScrollItem_Unit item = (UIScrollItem_Unit)obj;
		Set_MaterialUnit(item.Data_Hero);
	}

}
