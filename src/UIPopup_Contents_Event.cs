/*
 * Pages through notices of type Main_Popup, showing one at a time with its title, description and
 * downloaded background image. Init_Popup with null collects those notices from the playing data
 * and starts at the first. Left/Right move Current_Index and call Update_UI, which also enables
 * each arrow only when there is a notice in that direction. LateUpdate hides the loading label
 * once the image download reports loaded, and closing refreshes the main UI if it exists.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 공지 이벤트 팝업.
/// </summary>
public class UIPopup_Contents_Event : UIPopup_Contents
{
	public UILabel Text_Title;
	public UILabel Text_Description;
	public UILabel Text_Loading;
	public UIButton Btn_Left;
	public UIButton Btn_Right;
	public UIButton Btn_OK;
	public UIButton Btn_Current;

	public UITexture Texture_EventBG;

	public int Current_Index = 0;

	public List<PlayData_Notice> List_Notices = new List<PlayData_Notice>();

	public PlayData_Notice Current_Data
	{
		// Indexes List_Notices directly, so callers need at least one notice and a Current_Index
		// inside the list.
		get{ return List_Notices[Current_Index];}
	}

	public override void OnClick_Close()
	{
		base.OnClick_Close();

		// 메인UI를 업데이트 해준다.
		if(UIControl_0000_Main.Instance != null)
		{
			UIControl_0000_Main.Instance.Update_UI();
		}
	}

	public void Init_Popup( PlayData_Notice data )
	{	
		if(data == null)
		{
			List_Notices.Clear();
			for(int i=0; i<Document.PlayingData.List_Notice.Count; ++i)
			{
				if(Document.PlayingData.List_Notice[i].Type == Notice_Type.Main_Popup)
				{
					List_Notices.Add(Document.PlayingData.List_Notice[i]);
				}
			}
			Current_Index = 0;
		}
		else
		{

		}

		Update_UI();
	}

	public void OnClick_Left()
	{
		if(Current_Index > 0)
		{
			--Current_Index;
			Update_UI();
		}
	}

	public void OnClick_Right()
	{
		if(Current_Index < List_Notices.Count-1)
		{
			++Current_Index;
			Update_UI();
		}
	}

	void Update_UI()
	{
		// 버튼을 갱신한다.

		if(Current_Index == 0) Btn_Left.isEnabled  = false;
		else                   Btn_Left.isEnabled = true;
		// With 3 notices at index 2, 3 >= 3 disables the right arrow; a single notice disables
		// both arrows.
		if(Current_Index+1 >= List_Notices.Count) Btn_Right.isEnabled = false;
		else                  Btn_Right.isEnabled = true;

		if(string.IsNullOrEmpty(Current_Data.ImageUrl) == false)
		{	
			Manager_Icon.Instance.Set_ImageDownload(Texture_EventBG, Current_Data.ImageUrl, 0, 0);
		}
		Text_Title.text = Current_Data.Title;
		// Turns literal backslash-n pairs in the text into real line breaks.
		Text_Description.text = Current_Data.Description.Replace( "\\n", System.Environment.NewLine );
	}

	public void OnClick_This()
	{
		if(Current_Data.IsUrl)
		{
			Application.OpenURL(Current_Data.LinkUrl);
		}
	}

	void LateUpdate()
	{
		if(Texture_EventBG == null || Text_Loading == null) return;
		// The loading label is hidden only after the texture reports a finished download; until
		// then it stays as the prefab left it.
		if(Texture_EventBG.Status != Status_ImageDownload.Load) return;

		if(Text_Loading.gameObject.activeSelf)
		{	
			Text_Loading.gameObject.SetActive(false);
		}
	}
}
