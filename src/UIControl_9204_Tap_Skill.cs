/*
 * Drives guild skill level-ups. Init binds each skill control to its index, LevelUp_GuildSkill
 * asks for confirmation, and the yes handler sends the level-up request. Result_Network then
 * rebinds the controls and refreshes the guild info panel on success. Current_Skill holds the
 * skill being confirmed or sent, with -1 meaning none.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_9204_Tap_Skill : UIControl_Guild
{
	public List<UIControl_Item_GuildSkill>	List_GuildSkill_Controls = new List<UIControl_Item_GuildSkill>();

	public int Current_Skill = -1;

	public override void Init (UIControl_9200_HaveGuild parents)
	{
		base.Init (parents);

		for (int i = 0; i < List_GuildSkill_Controls.Count; i++)
		{
			List_GuildSkill_Controls[i].Set_Data(i, this);
		}
	}

	public void LevelUp_GuildSkill( int nSkillIndex )
	{
		// Ignores taps while a request is pending or while another level-up is being confirmed or
		// sent.
		if (nNetworkStatus > 0 || Current_Skill != -1) return;

		Current_Skill = nSkillIndex;

		Debug.Log ( "LevelUP Skill : " + nSkillIndex );
		Debug.Log ( Document.PlayingData.List_GuildSkills[nSkillIndex].Option );
		Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Yes_LevelUp, Delegate_No_LevelUp, string.Format (  TranslateMessage.Write(Message_Translate.알림_스킬_레벨업),Util.Get_OptionName ( Document.PlayingData.List_GuildSkills[Current_Skill].Option ) ));
	}

	void Delegate_Yes_LevelUp(UIPopup popup)
	{

		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Skill_Levelup, new Network_Result(Result_Network), Current_Skill);
	}

	void Delegate_No_LevelUp(UIPopup popup)
	{
		Current_Skill = -1;
	}

	public void Result_Network (Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log ( name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " +  objResultData);

		if (error == ResultCode.OK && msg == Network_Message_Type.Guild_Skill_Levelup) 
		{
			Init ( Parents_Control );
			Parents_Control.Control_GuildInfo.Set_Data ( Document.PlayingData.MyGuild );
		}
		// Cleared on every reply, success or not, so a new level-up can start once the message ID
		// has been subtracted.
		Current_Skill = -1;
		nNetworkStatus -= nMessageID;
	}
}
