/*
 * Popup that lays out four hero items per team, moves a highlight sprite over the tapped team's
 * button, and asks the server to switch teams only when the choice differs from the team that was
 * active when the popup was filled. Set_Data must run before any click, since it sets both
 * indices.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIPopup_Contents_Select_Team : UIPopup_Contents
{
  public UISprite Spr_Select;
  int nNetworkStatus;

	public List<UITable> List_Table_HeroItem = new List<UITable>();    // 모든 파티별 히어로 item.
	public List<UIButton> List_Button_Team = new List<UIButton>();     // 파티별 버튼.
  public int Prev_Select_Team_Index = -1;       // 이전에 선택된 인덱스.
  public int Current_Select_Team_Index = -1;    // 이번에 선택된 인덱스.
	
	public void Set_Data()
	{
		for(int i=0; i<List_Table_HeroItem.Count; ++i)
		{
			// Four slots per team; each ID is resolved with Find_AllHero and the result is passed
			// to the item as returned.
			for(int j=0; j<4; ++j)
			{
				GameObject obj = NGUITools.AddChild(List_Table_HeroItem[i].gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
				UIScrollItem_Unit item = obj.GetComponent<UIScrollItem_Unit>();
				item.name = string.Format("UIScrollItem_Unit_{0:00}", j);
				PlayData_Hero hero = Document.PlayingData.Find_AllHero(Document.PlayingData.List_HeroTeams[i].List_HeroID[j]);
				item.Set_Data(this, hero, false, false);
			}
			
			List_Table_HeroItem[i].Reposition();
		}

    // Both indices start at the current team, so confirming without a tap just closes the popup.
    Prev_Select_Team_Index            = Document.PlayingData.Current_Team_Index;
    Current_Select_Team_Index         = Prev_Select_Team_Index;
    Spr_Select.transform.position     = List_Button_Team[Current_Select_Team_Index].transform.position;
	}
	
	public void OnClick_Team(UIMessage msg)
	{
		UnityEngine.Debug.Log("OnClick_Team : " + msg.Value);

    if (Current_Select_Team_Index != msg.Value)
    {
      Current_Select_Team_Index     = msg.Value;
      Spr_Select.transform.position = List_Button_Team[Current_Select_Team_Index].transform.position;
    }
	}

	public void OnClick_SetTeam()
	{
    // Nonzero while a select request is pending; Result_Network subtracts the message ID added on
    // send.
    if(nNetworkStatus != 0)
      return;
    
    UnityEngine.Debug.Log("OnClick_SetTeam()");

    if (Prev_Select_Team_Index != Current_Select_Team_Index)
    {
      nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Set_Team_Select, Result_Network, Document.PlayingData.List_HeroTeams[Current_Select_Team_Index].ID);
    }
    else
    {
      OnClick_Close();
    }
	}

  public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
  {
    UnityEngine.Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
    switch (error)
    {
      case ResultCode.OK:
        // On success the popup closes; on any other result it stays open so the player can try
        // again.
        OnClick_Close();
        break;
      default: break;
    }

    nNetworkStatus -= nMessageID;
  }
}
