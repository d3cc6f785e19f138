/*
 * Runs the guild admin panel: the member list, join requests, notice editing, join type, member
 * grades, dismissal, leaving and disbanding. Init relabels the parent's buttons, selects the
 * current join-type toggle and builds the list. OnClick_Button_Index sends each button index to a
 * list switch, an editor panel, a confirmation popup or a network request. Requests add their
 * message ID to nNetworkStatus, and Result_Network subtracts it while applying each successful
 * reply to local data and the UI. strNotice, Set_Grade and Current_Item_User carry edits from the
 * input handlers to the button that sends them and on to the reply handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_9205_Admin : UIControl_Guild
{
	public GameObject 				Obj_Edit_Notice;
	public GameObject 				Obj_Edit_User;
	public UIInput					Input_Notice;
	/// <summary>
	/// 0 lists enabled members and 2 lists pending join requests; other values leave the list
	/// empty.
	/// </summary>
	public int						Current_Tap;

	public UILabel					Text_Description;

	public List<UIToggle>			List_Toggle_JoinType = new List<UIToggle>();
	public List<UIToggle>			List_Toggle_UserGrade = new List<UIToggle>();

	public string					strNotice = string.Empty;

	public bool 					IsUserEdit;
	/// <summary>
	/// Index of the chosen grade toggle, which SetGrade_To_Grade maps to the grade that is sent; -1
	/// means none is chosen.
	/// </summary>
	public int						Set_Grade = -1;

	public int Current_JoinType
	{
		get
		{ 
			// Returns the index of the first toggle that is on, or -1 if none is.
			for(int i = 0; i < List_Toggle_JoinType.Count; i++)
			{
				if( List_Toggle_JoinType[i].value )
					return i;
			}
			return -1;
		}
	}

	public override void Init (UIControl_9200_HaveGuild parents)
	{
		base.Init (parents);

		Current_Tap = 0;
		Input_Notice.label.text = Document.PlayingData.MyGuild.Announce;

		Parents_Control.Control_GuildInfo.List_Buttons[0].Label.text = TranslateMessage.Write(Message_Translate.표시_길드원정보);
		Parents_Control.Control_GuildInfo.List_Buttons[1].Label.text = TranslateMessage.Write(Message_Translate.표시_공지수정);
		Parents_Control.Control_GuildInfo.List_Buttons[2].Label.text = TranslateMessage.Write(Message_Translate.표시_가입관리);
		Parents_Control.Control_GuildInfo.List_Buttons[3].Label.text = TranslateMessage.Write(Message_Translate.표시_길드해체);
		Parents_Control.Control_GuildInfo.List_Buttons[4].Label.text = TranslateMessage.Write(Message_Translate.표시_길드메뉴);

		if (Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Master) 
		{
			// Only a Master sees button 6, which opens the leave confirmation in case 6.
			Parents_Control.Control_GuildInfo.List_Buttons [6].Label.text = TranslateMessage.Write(Message_Translate.표시_길드탈퇴);
			Parents_Control.Control_GuildInfo.List_Buttons [6].gameObject.SetActive ( true );
		} 
		else 
			Parents_Control.Control_GuildInfo.List_Buttons [6].gameObject.SetActive ( false );

		// The join type's numeric value is used directly as a toggle index, so the toggle order
		// must match the enum.
		List_Toggle_JoinType[ (int)Document.PlayingData.MyGuild.Join_Type ].value = true;

		Invoke_Set_List ();
	}

	void Invoke_Set_List ()
	{
		Release ();
		// Unity's Invoke finds Set_List by its name, so renaming that method stops the list from
		// being built; the list is built 0.1 s after Release has cleared it.
		Invoke ("Set_List", 0.1f );
	}

	void Set_List ()
	{
		Text_Description.text = string.Empty;

		if (Current_Tap == 0) 
		{
			for ( int i = 0; i < Document.PlayingData.List_GuildUserInfo.Count; i++)
			{
				if( Document.PlayingData.List_GuildUserInfo[i].User_Status == Guild_User_Status.Enable)
					List_GuildUsers.Add( Document.PlayingData.List_GuildUserInfo[i] );
			}
			ScrollView_GuildUser.Init (List_GuildUsers.Count, ChangeIndexDelegate_GuildUser);
		} 
		else if (Current_Tap == 2) 
		{
			for ( int i = 0; i < Document.PlayingData.List_GuildUserInfo.Count; i++)
			{
				if( Document.PlayingData.List_GuildUserInfo[i].User_Status == Guild_User_Status.Reserve)
					List_GuildUsers.Add( Document.PlayingData.List_GuildUserInfo[i] );
			}

			// An empty request list shows a message instead of building the scroll view.
			if (List_GuildUsers.Count == 0)
				Text_Description.text = TranslateMessage.Write(Message_Translate.표시_새가입신청없음);
			else 
			{
				Debug.Log ( List_GuildUsers.Count );
				ScrollView_GuildUser.Init (List_GuildUsers.Count, ChangeIndexDelegate_GuildUser);
			}
		}
	}

	public void OnClick_Notice_Cancle()
	{
	}

	public void Delegate_Yes_Delete_Guild(UIPopup popup)
	{
		// Second confirmation; only its yes sends the delete request.
		Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Yes_Yes_Delete_Guild, null, TranslateMessage.Write(Message_Translate.알림_길드해체확인));
	}

	public void Delegate_Yes_Yes_Delete_Guild(UIPopup popup)
	{
		Manager_Network.Send_NetworkMessage( Network_Message_Type.Guild_Delete, new Network_Result(Result_Network), Document.PlayingData.MyGuild.ID );

	}

	public override void OnClick_Button_Index (int nIndex)
	{
		Debug.Log ( name + " OnClick_Button : " + nIndex);
		switch (nIndex) 
		{
		case 0:
			Current_Tap = 0;
			Invoke_Set_List ();
			break;
		case 1:
			// The notice is cleared so that case 9 sends nothing until a new notice is submitted.
			strNotice = string.Empty;
			Input_Notice.label.text = Document.PlayingData.MyGuild.Announce;
			Obj_Edit_Notice.gameObject.SetActive ( true );
			break;
		case 2:
			Current_Tap = 2;
			Invoke_Set_List ();
			break;
		case 3:
			if ( Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Master )
			{
				Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Yes_Delete_Guild, null, TranslateMessage.Write(Message_Translate.알림_길드해체실행));
			}
			else
			{
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드해체권한));
			}
			break;
		case 4:
			if ( IsAdmin )
				Parents_Control.Set_Tap ( 0 );
			else
				Debug.LogError ( "길드 마스터가 아닌데 길드 메뉴에 접근함");
			break;
		case 5:
			break;

		case 6:
			Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Yes_LeaveGuild, null, TranslateMessage.Write(Message_Translate.알림_길드해체인계));
			break;
		// Sends the submitted notice with the current join type; with no submitted notice it only
		// shows an alert.
		case 9:
			if (!string.IsNullOrEmpty ( strNotice ))
				nNetworkStatus += Manager_Network.Send_NetworkMessage ( Network_Message_Type.Guild_Change_Setting, new Network_Result(Result_Network), string.Empty, strNotice, Document.PlayingData.MyGuild.Join_Type );
			else
				Manager_Popup.Create_Alert (TranslateMessage.Write(Message_Translate.알림_길드공지수정확인));
			break;

		case 7:
			// Cancel closes whichever editor is open, checking the user editor first.
			if (IsUserEdit) 
			{
				Current_Item_User = null;
				Obj_Edit_User.gameObject.SetActive ( false );
				IsUserEdit = false;
			} 
			else 
			{
				strNotice = string.Empty;
				Obj_Edit_Notice.gameObject.SetActive ( false );
			}
			break;
		case 8:
			// Sends only the join type with an empty notice; in Result_Network an empty strNotice
			// selects the plain done alert.
			nNetworkStatus += Manager_Network.Send_NetworkMessage ( Network_Message_Type.Guild_Change_Setting, new Network_Result(Result_Network), string.Empty, string.Empty, Current_JoinType );
			break;
		case 10:
			// Set_Grade 2 is the dismiss choice and asks for confirmation; other choices send the
			// mapped grade, e.g. toggle 0 sends grade 2.
			if( Set_Grade == 2)
				Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Popup_Yes_Dismiss, null, TranslateMessage.Format(Message_Translate.질답_길드원추방, Current_Item_User.Data.UserName));
			else
				nNetworkStatus += Manager_Network.Send_NetworkMessage ( Network_Message_Type.Guild_User_Grade, new Network_Result(Result_Network), Current_Item_User.Data.UserID, SetGrade_To_Grade() );
			break;
		case 11:
			Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Popup_Yes_Dismiss, null, TranslateMessage.Format(Message_Translate.질답_길드원추방, Current_Item_User.Data.UserName));
			break;
		}
	}

	void Delegate_Yes_LeaveGuild(UIPopup popup)
	{
		// Sends only when no request is pending.
		if( nNetworkStatus == 0)
			nNetworkStatus += Manager_Network.Send_NetworkMessage ( Network_Message_Type.Guild_User_Leave, new Network_Result(Result_Network) );
	}

	public override void Release ()
	{
		ScrollView_GuildUser.RemoveAll ();
		ScrollView_GuildUser.ResetPosition ();
		List_GuildUsers.Clear ();

		Obj_Edit_Notice.gameObject.SetActive ( false );
	}

	public override void Result_Network (Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log ( name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " +  objResultData);

		// A failed reply only releases its pending ID.
		if(error < 0)
		{
			nNetworkStatus -= nMessageID;
			return;
		}

		switch (msg) 
		{
		case Network_Message_Type.Guild_Change_Setting:
			// strNotice tells a notice change apart from a join-type change.
			if ( !string.IsNullOrEmpty (strNotice) )
			{
				Manager_Popup.Create_Alert ( TranslateMessage.Write(Message_Translate.알림_길드공지수정완료) );
				Obj_Edit_Notice.gameObject.SetActive ( false );
				Parents_Control.Control_GuildInfo.Set_Data ( Document.PlayingData.MyGuild );
				strNotice = string.Empty;
			}
			else
				Manager_Popup.Create_Alert ( TranslateMessage.Write(Message_Translate.알림_수정완료) );
			break;
		case Network_Message_Type.Guild_User_Grade:
			// Stores the grade locally through the same mapping that was sent, then redraws the
			// row.
			Current_Item_User.Data.User_Grade = (Guild_User_Grade)SetGrade_To_Grade();
			Current_Item_User.Set_Data (this, Current_Item_User.Data, Current_Item_User.Index);
			IsUserEdit = false;
			Obj_Edit_User.gameObject.SetActive ( false );
			Manager_Popup.Create_Alert ( TranslateMessage.Write(Message_Translate.알림_수정완료) );
			break;
		case Network_Message_Type.Guild_User_Reject:
			Document.PlayingData.List_GuildUserInfo.Remove ( Current_Item_User.Data );
			Current_Item_User = null;
			Invoke_Set_List ();
			break;
		case Network_Message_Type.Guild_User_Accept:
			Current_Item_User.Data.User_Status = Guild_User_Status.Enable;
			Current_Item_User = null;
			Invoke_Set_List ();
			break;
		case Network_Message_Type.Guild_User_Dismiss:
			Manager_Popup.Create_Alert ( TranslateMessage.Write(Message_Translate.알림_길원추방) );
			Current_Item_User = null;
			Obj_Edit_User.gameObject.SetActive ( false );
			Invoke_Set_List ();
			IsUserEdit = false;
			break;
		case Network_Message_Type.Guild_User_Leave:
			Manager_MainMenu.Instance.OnClick_Back ();
			// Leaving and disbanding both go back a menu, reset the local guild to an empty one
			// and clear the member list.
			Document.PlayingData.MyGuild = new PlayData_GuildInfo();
			Document.PlayingData.List_GuildUserInfo.Clear();
			Manager_Popup.Create_Alert ( TranslateMessage.Write(Message_Translate.알림_길드탈퇴) );
			break;
		case Network_Message_Type.Guild_Delete:
			Manager_MainMenu.Instance.OnClick_Back ();
			Document.PlayingData.MyGuild = new PlayData_GuildInfo();
			Document.PlayingData.List_GuildUserInfo.Clear();
			Manager_Popup.Create_Alert ( TranslateMessage.Write(Message_Translate.알림_길드해체) );
			break;
		}
		// Every successful reply, handled or not, releases its pending ID here.
		nNetworkStatus -= nMessageID;
	}

	int SetGrade_To_Grade ()
	{
		// Maps the toggle index to a grade: 0 gives 2, 1 gives 0, 3 gives 1, and any other value,
		// including 2 and -1, gives -1.
		int nGrade = -1;
		switch (Set_Grade ) 
		{
		case 0:
			nGrade = 2;
			break;
		case 1:
			nGrade = 0;
			break;
		case 3:
			nGrade = 1;
			Debug.LogError ( "길마 인계는 아직!" );
			break;
		}

		return nGrade;
	}

	public void OnSummit_Input_Notice()
	{
		string strTemp = Input_Notice.label.text;
		Debug.Log ( "Input_Notice : " + strTemp );
		// The trimmed text is measured with Util.GetStringLength; above 250 an alert shows and
		// strNotice stays unchanged, otherwise it is stored for case 9 to send.
		strTemp = strTemp.Trim ();
		Input_Notice.isSelected = false;

		int nLenth = Util.GetStringLength ( strTemp );
		Debug.Log ( "find length" );
		if (nLenth > 250)
			Manager_Popup.Create_Alert ( TranslateMessage.Write(Message_Translate.알림_길드공지길이제한) );
		else
			strNotice = strTemp;
	}
		
	public void OnClick_SetUserGrade ( UIMessage msg )
	{
		Set_Grade = (int)msg.Value;
	}

	public void Show_UserEdit ( UIScrollItem_GuildUser itemUser )
	{
		IsUserEdit = true;
		Current_Item_User = itemUser;
		Obj_Edit_User.gameObject.SetActive ( true );
		// Preselects the toggle for the member's grade, the reverse of SetGrade_To_Grade: grade 0
		// selects toggle 1, grade 2 selects toggle 0, and grade 1 selects none.
		switch ((int)itemUser.Data.User_Grade) 
		{
		case 0:
			Set_Grade = 1;
			break;
		case 1:
			Set_Grade = -1;
			Debug.LogError ( "나는 길마인데?" );
			break;
		case 2:
			Set_Grade = 0;
			break;
		}
		if (Set_Grade >= 0)
			List_Toggle_UserGrade [ Set_Grade ].value = true;
	}

	void Delegate_Popup_Yes_Dismiss(UIControl popup)
	{
		// Sends the dismiss through the base helper with the selected row and its user ID.
		Send_NetworkMessage ( Current_Item_User, Network_Message_Type.Guild_User_Dismiss, Current_Item_User.Data.UserID );
	}
}
