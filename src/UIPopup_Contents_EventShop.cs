/*
 * Shows an event-shop notice for a purchasable package and runs its purchase. Init_Popup gathers
 * Event_Shop notices, or the given array, and picks the first one whose Description parses to the
 * ID of an existing shop package; if none matches, it closes at once. Buying asks for
 * confirmation, then either reserves a billing order and hands the returned product ID and payload
 * to the in-app billing manager, or sends a direct shop purchase for other currencies.
 * Obj_Network_Block stays active from the billing request until Purchase_JobEnd reports ok or
 * Purchase_Fail arrives. Closing asks yes/no and, if the check mark is on, saves a don't-show flag
 * with the current time.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 이벤트 상점 팝업.
/// </summary>
public class UIPopup_Contents_EventShop : UIPopup_Contents
{
	public UILabel Text_Title;
	public UILabel Text_Description;
	public UIButton Btn_OK;
	public UIButton Btn_Current;

	public UITexture Texture_EventBG;
	public UISprite Spr_CheckMark;

	public PlayData_Shop_Package Selected_Package = null;

	public GameObject Obj_Network_Block = null;
	/// <summary>
	/// Adds each value Send_NetworkMessage returns and subtracts nMessageID in Result_Network; the
	/// tally is kept only inside this class.
	/// </summary>
	private int nNetworkStatus = 0;

	/// <summary>
	/// Stays -1 when no notice maps to a package, which makes Init_Popup close the popup.
	/// </summary>
	private int Current_Index = -1;

	public List<PlayData_Notice> List_Notices = new List<PlayData_Notice>();

	public PlayData_Notice Current_Notice
	{
		get{ return List_Notices[Current_Index];}
	}

	// Awake.
	void Awake()
	{
		Obj_Network_Block.gameObject.SetActive(false);
	}

	public void Init_Popup( PlayData_Notice[] data )
	{
		Current_Index = -1;

		List_Notices.Clear();

		if(data == null)
		{
			for(int i=0; i<Document.PlayingData.List_Notice.Count; ++i)
			{
				if(Document.PlayingData.List_Notice[i].Type == Notice_Type.Event_Shop)
				{
					List_Notices.Add(Document.PlayingData.List_Notice[i]);
				}
			}

			for(int i=0; i<List_Notices.Count; ++i)
			{
				// int.Parse throws if Description is not an integer. A notice whose ID finds no
				// package is skipped, and Selected_Package is left null when every notice is
				// skipped.
				Selected_Package = Document.PlayingData.Find_ShopPacakage_ByID(int.Parse(List_Notices[i].Description));
				if(Selected_Package != null)
				{
					Current_Index = i;
					break;
				}
			}
		}
		else
		{
			for(int i=0; i<data.Length; ++i)
			{
				List_Notices.Add(data[i]);
			}

			// 보여줄 공지를 결정한다.
			for(int i=0; i<List_Notices.Count; ++i)
			{
				Selected_Package = Document.PlayingData.Find_ShopPacakage_ByID(int.Parse(List_Notices[i].Description));
				if(Selected_Package != null)
				{
					Current_Index = i;
					break;
				}
			}
		}

		// When no package matched, the popup closes through the base class and skips the
		// confirmation dialog of this class's override.
		if(Current_Index == -1)
		{
			base.OnClick_Close();
		}
		else
		{
			Update_UI();
		}
	}

	void PopupResult_Yes(UIPopup popup)
	{
		// The check mark's visibility holds the don't-show choice that OnClick_DontShow toggles.
		if(Spr_CheckMark.gameObject.activeSelf)
		{
			// 오늘 하루 보지 않기를 선택하고 끈거니, 내 상태에 보여질 타임을 저장해준다.
			Document.UserData.DontShowEventShop = true;
			Document.UserData.Time_DontShowEvent = System.DateTime.Now;
			Document.Save_UserData();
		}

		base.OnClick_Close();
	}

	void PopupResult_No(UIPopup popup)
	{
	}

	public void OnClick_DontShow()
	{
		if(Spr_CheckMark.gameObject.activeSelf)
		{
			Spr_CheckMark.gameObject.SetActive(false);
		}
		else
		{
			Spr_CheckMark.gameObject.SetActive(true);
		}
	}

	public override void OnClick_Close()
	{
		// Closing only asks here. The actual close happens in PopupResult_Yes, while choosing No
		// leaves the popup open.
		Manager_Popup.Create_YesNo(Popup_Size.Small, PopupResult_Yes, PopupResult_No, new string[]{TranslateMessage.Write(Message_Translate.알림_이벤트팝업_종료)});
	}

	#region Click UI

	public void OnClick_Buy_Package()
	{
		if(Selected_Package != null)
		{
			Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Popup_Buy_Yes, null, new string[]{TranslateMessage.Format(Message_Translate.YesNo_Purchase, Selected_Package.Title)});
		}
		else
		{
			Debug.LogError("상품 데이터가 존재하지 않습니다.");
		}
	}

	void Shop_Buy_Item(PlayData_Shop_Package package)
	{
	}

	void Delegate_Popup_Buy_Yes( UIPopup popup )
	{
		// Real-money packages go through a billing reservation first, and the block object stops
		// further input until the purchase result returns.
		if(Selected_Package.PayType == Item_Type.Money)
		{
			Debug.Log( string.Format("Platform : {0}, Package : {1}, Market : {2}", Util.Get_Platform_Index(), Selected_Package.ID, Manager_Game.Instance.MarketPlatform) );

			Obj_Network_Block.gameObject.SetActive( true );
			nNetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Billing_Reserve, Result_Network,
				Util.Get_Platform_Index(), // Platform
				Selected_Package.ID, // package 
				(int)Manager_Game.Instance.MarketPlatform ); // marketType

		}
		else
		{
			// 다른 화폐단위 처리.
			nNetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Buy_Shop_Item, Result_Network, Selected_Package.ID, Selected_Package.Cost );
		}
	}

	private void Update_UI()
	{
		if(string.IsNullOrEmpty(Current_Notice.ImageUrl) == false)
		{	
			Manager_Icon.Instance.Set_ImageDownload(Texture_EventBG, Current_Notice.ImageUrl, 0, 0);
		}
	}

	public void OnClick_This()
	{
		if(Current_Notice.IsUrl)
		{
			Application.OpenURL(Current_Notice.LinkUrl);
		}
	}
	#endregion

	public void Result_Network( Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData )
	{
		Debug.Log( base.name + " Result_Network : " + msg +", " + error + ", " + nMessageID );

		// On failure only the block is lifted; the selection and check mark stay as they were.
		if((int)error < 0)
		{
			Obj_Network_Block.gameObject.SetActive( false );
		}
		else
		{
			Show_Get_Hero_Type hero_type = Show_Get_Hero_Type.None;

			if( msg == Network_Message_Type.Billing_Reserve )
			{
				// 리퀘스트에 성공했으니, IAB 시스템을 연다.
				object[] objs = ( object[] )objResultData;
				// The reply data must be an object array whose first two entries are the product
				// ID and payload strings.
				string _pid = ( string )objs[ 0 ];
				string _payload = ( string )objs[ 1 ];

				Debug.Log( string.Format( "Billing Reserve : PID : {0}, Payload : {1}", _pid, _payload ) );

				int result = Manager_IAB.Instance.Purchase( _pid, _payload );
				Debug.Log ("Return code : " + result);

				// 결제 후 팝업에 콜백 처리를 하도록 설정.
				Manager_Platform.Instance.UIPopupEventShop = this;
			}
			else
			{
				Debug.LogError("이벤트 상품, 이쪽은 들어올 수 없는 곳입니다.");
			}
		}

		nNetworkStatus -= nMessageID;
	}

#region 사용준비중.
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
#endregion

#region 결제.
	public void Purchase_JobEnd( string str )
	{
		Debug.Log ("결제 완료 !!!");
		// Any string other than "ok" leaves the block active.
		if (str == "ok") {
			Obj_Network_Block.gameObject.SetActive( false );
			// Closes through the base class, so no confirmation dialog appears, then requests the
			// mail list.
			base.OnClick_Close();

			// 메일을 받아온다.
			HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.메일목록, null);
		}
	}

	public void Purchase_Fail( string str )
	{
		Debug.Log ("결제 실패 !!!" + str);

		Obj_Network_Block.gameObject.SetActive( false );
	}
		
	#endregion
}
