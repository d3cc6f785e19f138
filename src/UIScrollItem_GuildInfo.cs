/*
 * Shows one guild's summary in either the join list or the ranking tab, and passes clicks to
 * whichever parent set it up. Each public Set_Data overload stores its parent and the Type, then
 * fills the labels through the private Set_Data. Type later decides which parent field the click
 * handlers use, so only the parent that matches the mode is sure to be set.
 */
using UnityEngine;

public class UIScrollItem_GuildInfo : cUIScrollListBase
{
    public UILabel Text_Ranking;
    public UILabel Text_RankPoint;
    public UILabel Text_Level;
    public UILabel Text_GuildName;
    public UILabel Text_GuildMaster;
    public UILabel Text_UserCount;
    public UILabel Text_JoinType;

    public int Index = -1;
    public GuildList_Type Type = GuildList_Type.None;
    public PlayData_GuildInfo Data;


    public UIButton Btn_Action;

    public UIControl_9100_NoGuild Paretns_NoGuild;
    public UIControl_9200_HaveGuild Parents_InGuild;
    public UIControl_9202_Tap_GuildRanking Parents_Ranking;



    public void OnClick_Button()
    {
        // The action button does something only in join mode, where it asks the no-guild control
        // to join.
        if (Type == GuildList_Type.Join)
        {
            Paretns_NoGuild.Join_Guild(Data);
        }
    }

    public void OnClick_This()
    {
        // Join rows report to the no-guild control; every other type, including None, goes to the
        // ranking control.
        if (Type == GuildList_Type.Join)
        {
            Paretns_NoGuild.Set_GuildInfo(this, Data);
        }
        else
        {
            Parents_Ranking.Set_GuildInfo(this, Data);
        }
    }


    public void Set_Data(UIControl_9202_Tap_GuildRanking rankingControl, PlayData_GuildInfo data, int index)
    {
        Parents_Ranking = rankingControl;
        Type = GuildList_Type.Ranking;
        Index = index;
        Set_Data(data);


    }
    public void Set_Data(UIControl_9100_NoGuild noGuildControl, PlayData_GuildInfo data, int index)
    {
        Paretns_NoGuild = noGuildControl;
        Type = GuildList_Type.Join;
        Index = index;
        Set_Data(data);
    }

    void Set_Data(PlayData_GuildInfo data)
    {
        Data = data;

        Text_Ranking.text = TranslateMessage.Format(Message_Translate.표시_위, data.Rank);
        // A TotalPoint of 1234567 shows as 1,234,567 Pt.
        Text_RankPoint.text = string.Format("{0:#,###,###,##0} Pt", data.TotalPoint);
        Text_Level.text = string.Format("Lv.{0}", data.Level);
        Text_GuildName.text = string.Format("[b]{0}[/b]", data.Guild_Name);
        Text_GuildMaster.text = data.Master_Name;
        Text_UserCount.text = string.Format("{0}/{1}", data.User_Count, data.Max_User);
        Text_JoinType.text = Util.GetString_GuildJoinType(data.Join_Type);

        // The button label depends on whether this guild's ID equals
        // Document.PlayingData.MyGuild.ID; each case takes its label from its own translation key.
        if (Document.PlayingData.MyGuild.ID == data.ID)
        {
            Btn_Action.Label.text = TranslateMessage.Write(Message_Translate.표시_가입취소);
        }
        else
        {
            Btn_Action.Label.text = TranslateMessage.Write(Message_Translate.표시_가입신청);
        }
    }
}
