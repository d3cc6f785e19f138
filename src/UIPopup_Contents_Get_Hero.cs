/*
 * Shows a hero that was just obtained, or the result of a hero enhancement. InitPopup_Hero takes
 * an object array holding the hero data, the result type as an int and, for cash gacha, the shop
 * package. It spawns a unit model and plays a win or death animation. It then fills the title,
 * description, cost, stat comparison and button layout according to the type. The retry button and
 * closing both reach back to the parent control when it is the shop popup, and a combine result
 * keeps OK disabled for two seconds.
 */
using UnityEngine;


/// <summary>
/// 영웅 획득, 강화 결과를 보여주는 팝업.
/// </summary>
public class UIPopup_Contents_Get_Hero : UIPopup_Contents
{
	public Transform Hero_Transform;
	public UIItem_Unit Item_Unit;

	public UILabel Text_Title;
	public UILabel Text_Decription;
	public UILabel Text_Bunus;
	
	public UISprite Spr_Cost;
	public UILabel Text_Cost;

	public UITexture Texture_BG;

	public GameObject ObjRoot_ForceResult;
	public UILabel[] Teext_HPs;
	public UILabel[] Teext_ATKs;
	public UILabel[] Teext_Defs;
	public UIButton Btn_Regacha;
	public UIButton Btn_OK;

	public Show_Get_Hero_Type ShowType;

	public PlayData_Hero Current_Data;
	public UISprite Spr_Grade;

	#region Click UI

	// 다시뽑기
	public void OnClick_ReGacha()
	{
		// Both buttons are disabled before the shop draws again, so a second tap cannot start
		// another draw. Parents_Control must be the shop popup, or the cast throws.
		Btn_Regacha.isEnabled = false;
		Btn_OK.isEnabled = false;
		UIPopup_Contents_Shop shop = (UIPopup_Contents_Shop)Parents_Control;
		shop.Gacha_Hero(this);
	}

	public override void OnClick_Close()
	{
		// Closing resets the shop's Monster_ContinuosCount, and other parents are left untouched.
		if(Parents_Control is UIPopup_Contents_Shop)
		{
			UIPopup_Contents_Shop shop = (UIPopup_Contents_Shop)Parents_Control;
			shop.Monster_ContinuosCount = 0;
		}

		base.OnClick_Close();
	}

	private void Timer_Close()
	{
		OnClick_Close();
	}
	#endregion

	public void InitPopup_Hero(UIPopup popup, object data)
	{
		// Expected layout: [0] is a PlayData_Hero, [1] is an int cast to Show_Get_Hero_Type, and
		// [2] is a PlayData_Shop_Package read only for Gacha_Cash.
		object[] Params = (object[])data;

		ParentsPopup = popup;
		// OnClick_ReGacha and OnClick_Close depend on the Parents_Control taken from the popup
		// here.
		Parents_Control = popup.Parents_Control;

		Current_Data = (PlayData_Hero)Params[0];
		ShowType = (Show_Get_Hero_Type)(int)Params[1];


		// 영웅이 나타날 코스튬.
		GameObject HeroCostumObject = (GameObject)NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
		Item_Unit = HeroCostumObject.GetComponent<UIItem_Unit>();

		Text_Title.transform.localPosition = new Vector3( Text_Title.transform.localPosition.x, Text_Title.transform.localPosition.y, -100);
		Text_Decription.transform.localPosition = new Vector3( Text_Decription.transform.localPosition.x, Text_Decription.transform.localPosition.y, -100);

		// 영웅에 대한 데이터로 초기화.
		Item_Unit.Set_Data(this, Current_Data, 160, false, false, true, null);
		Debug.LogWarning("ShowType : " + ShowType);
		// A failed enhancement plays the death animation and leaves the grade sprite and
		// background colour unchanged. Every other type sets them from the hero's grade; for
		// example, Grade 3 uses sprite grade_03.
		if(ShowType == Show_Get_Hero_Type.Force_Fail)
		{
			Item_Unit.MyUnit.PlayAnimation_Dead();
		}
		else
		{
			Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", Current_Data.Data.Grade));
			Item_Unit.MyUnit.PlayAnimation_Win();
			Texture_BG.color = Util.Get_GradeColor(Current_Data.Data.Grade);
		}

		if(ShowType == Show_Get_Hero_Type.Gacha_Cash)
		{
			
			Manager_Sound.Instance.PlaySound( SOUND_EFFECT.D3_HP_DRINK_POTION );

			Text_Decription.text = TranslateMessage.Format(Message_Translate.Info_GetHero_Success, Document.Get_HashText_Name(Current_Data.Data));
			Text_Title.text = TranslateMessage.Write(Message_Translate.Info_GetHero);
			PlayData_Shop_Package pac = (PlayData_Shop_Package)Params[2];
			// The displayed cost is 85% of the package cost, truncated to an int, so a cost of
			// 1000 shows 850.
			Text_Cost.text = string.Format("{0}", (int)(pac.Cost*0.85f));
			ObjRoot_ForceResult.SetActive(false);
		}
		else if(ShowType == Show_Get_Hero_Type.Gacha_Honor)
		{
			// 명예의 전당에 영웅을 구매했을때.
			Manager_Sound.Instance.PlaySound( SOUND_EFFECT.D3_HP_DRINK_POTION );

			Text_Decription.text = TranslateMessage.Format(Message_Translate.Info_GetHero_Success, Document.Get_HashText_Name(Current_Data.Data));
			Text_Title.text = TranslateMessage.Write(Message_Translate.Info_GetHero);
			ObjRoot_ForceResult.SetActive(false);

			// 뽑기, 확인 버튼배치.
			if(Btn_Regacha != null) 
			{
				// When a retry button exists, it is hidden and OK is centred at x 0 with its
				// height kept. The same layout repeats in the mail, enhancement, failure and
				// combine cases.
				Btn_Regacha.gameObject.SetActive(false);
				Btn_OK.transform.localPosition = new Vector3(0, Btn_OK.transform.localPosition.y, 0);
			}
		}
		else if(ShowType == Show_Get_Hero_Type.Get_Mail)
		{
			// 메일로 영웅을 받았을때.
			Manager_Sound.Instance.PlaySound( SOUND_EFFECT.D3_HP_DRINK_POTION );

			Text_Decription.text = TranslateMessage.Format(Message_Translate.Info_GetHero_Success, Document.Get_HashText_Name(Current_Data.Data));
			Text_Title.text = TranslateMessage.Write(Message_Translate.Info_GetHero);
			ObjRoot_ForceResult.SetActive(false);

			// 뽑기, 확인 버튼배치.
			if(Btn_Regacha != null) 
			{
				Btn_Regacha.gameObject.SetActive(false);
				Btn_OK.transform.localPosition = new Vector3(0, Btn_OK.transform.localPosition.y, 0);
			}

		}
		else if(ShowType == Show_Get_Hero_Type.Force_Success)
		{
			Manager_Sound.Instance.PlaySound( SOUND_EFFECT.SND_UI_009_REINFORCESUCCESS );

			// 영웅을 강화시도 해서 성공한 경우.
			if(Current_Data.Special_Force_Count > 0)
			{
				// In the title, a special enhancement count takes precedence over the normal
				// Force_Count.
				Text_Title.text = string.Format(TranslateMessage.Write(Message_Translate.표시_특별수련_성공), Current_Data.Special_Force_Count);
			}
			else
			{
				Text_Title.text = TranslateMessage.Format(Message_Translate.Info_Force_Success, Current_Data.Force_Count);
			}

			// The stat comparison panel is shown only for a successful enhancement; the other
			// branches that touch it hide it.
			ObjRoot_ForceResult.SetActive(true);
			Text_Decription.text = string.Empty;

			// Index 0 of each stat array is the value before this step and index 1 is the value
			// after it, formatted with thousands separators (1234 becomes 1,234).
			if(Current_Data.Special_Force_Count > 0)
			{
				// With specials, Force_Count stays fixed and only Special_Force_Count drops by one
				// for the before column.
				Teext_HPs[0].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_HP, Current_Data.Force_Count, Current_Data.Special_Force_Count - 1));
				Teext_HPs[1].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_HP, Current_Data.Force_Count, Current_Data.Special_Force_Count));

				Teext_ATKs[0].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_ATK, Current_Data.Force_Count, Current_Data.Special_Force_Count - 1));
				Teext_ATKs[1].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_ATK, Current_Data.Force_Count, Current_Data.Special_Force_Count));

				Teext_Defs[0].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_DEF, Current_Data.Force_Count, Current_Data.Special_Force_Count - 1));
				Teext_Defs[1].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_DEF, Current_Data.Force_Count, Current_Data.Special_Force_Count));
			}
			else
			{
				// Without specials, the before column uses Force_Count minus 1, so a Force_Count
				// of 4 compares the stat at 3 with the stat at 4.
				Teext_HPs[0].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_HP, Current_Data.Force_Count-1, 0));
				Teext_HPs[1].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_HP, Current_Data.Force_Count, 0));

				Teext_ATKs[0].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_ATK, Current_Data.Force_Count-1, 0));
				Teext_ATKs[1].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_ATK, Current_Data.Force_Count, 0));

				Teext_Defs[0].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_DEF, Current_Data.Force_Count-1, 0));
				Teext_Defs[1].text = string.Format("{0:#,##0}", Util.Calc_Simulator_Stat(30, Current_Data.Hero_Level, 
				                                                                        Current_Data.Data.Max_DEF, Current_Data.Force_Count, 0));
			}

			// 뽑기, 확인 버튼배치.
			if(Btn_Regacha != null) 
			{
				Btn_Regacha.gameObject.SetActive(false);
				Btn_OK.transform.localPosition = new Vector3(0, Btn_OK.transform.localPosition.y, 0);
			}
		}
		else if(ShowType == Show_Get_Hero_Type.Force_Fail)
		{
			// A failed attempt only sets the bonus label here; the title, description and stat
			// panel are not changed in this branch.
			Text_Bunus.text = TranslateMessage.Format(Message_Translate.Info_Force_Bonus, Current_Data.Force_Chance);
			
			Manager_Sound.Instance.PlaySound( SOUND_EFFECT.SND_UI_010_REINFORCEFAILED );

			// 뽑기, 확인 버튼배치.
			if(Btn_Regacha != null) 
			{
				Btn_Regacha.gameObject.SetActive(false);
				Btn_OK.transform.localPosition = new Vector3(0, Btn_OK.transform.localPosition.y, 0);
			}
		}
        else if(ShowType == Show_Get_Hero_Type.Combine_Result)
        {
            // 영웅을 조합으로 획득 했을때.
            Btn_OK.isEnabled = false;

            Manager_Sound.Instance.PlaySound( SOUND_EFFECT.D3_HP_DRINK_POTION );
            
            Text_Decription.text = TranslateMessage.Format( Message_Translate.Info_GetHero_Success, Document.Get_HashText_Name( Current_Data.Data ) );
            Text_Title.text = TranslateMessage.Write(Message_Translate.Info_Combine);
            ObjRoot_ForceResult.SetActive(false);

            // 뽑기, 확인 버튼배치.
            if(Btn_Regacha != null) 
            {
                Btn_Regacha.gameObject.SetActive( false );
                Btn_OK.transform.localPosition = new Vector3( 0, Btn_OK.transform.localPosition.y, 0 );
            }

            // Invoke finds the method by its name string, so renaming Invoke_Enable_Button_OK
            // would leave OK disabled after this 2 second delay.
            Invoke( "Invoke_Enable_Button_OK", 2.0f );
        }
		else
		{
			// Other types, such as collection or tower rewards, only hide the stat panel here and
			// get no title or description text.
			ObjRoot_ForceResult.SetActive(false);
		}

		Update_UI();
	}

	void Invoke_Enable_Button_OK()
	{
	    Btn_OK.isEnabled = true;
	}

	private void Update_UI()
	{
		switch(ShowType)
		{
            case Show_Get_Hero_Type.Gacha_Cash:
                break;

            case Show_Get_Hero_Type.Gacha_Honor:
                break;

            case Show_Get_Hero_Type.Get_Mail:
            break;

            case Show_Get_Hero_Type.Complete_Collection:
            case Show_Get_Hero_Type.Infinity_Tower:
                break;
            case Show_Get_Hero_Type.Other_User_View:
                break;
		}
	}

}
