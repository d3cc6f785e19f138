/*
 * Shows one guild's details on labels and a progress bar. Set_Data stores the guild and refreshes
 * the display, and Update_UI reads every field from Data, so Data must be set before Update_UI is
 * called directly. Most label text comes from translated format strings.
 */
using UnityEngine;

public class UIControl_9200_GuildInfo : MonoBehaviour
{
    public System.Collections.Generic.List<UIButton>  List_Buttons;

    public UILabel                      Text_GuildName;
    public UILabel                      Text_Level;
    public UILabel                      Text_UserCount;
    public UILabel                      Text_Ranking;
    public UILabel                      Text_Point;
    public UILabel                      Text_Master;
    public UILabel                      Text_Notice;
    public UILabel                      Text_AP;
    public UIProgressBar                Progress_GuildExp;

    public PlayData_GuildInfo           Data        = null;
    //----------------------------------------------------//
    public void Set_Data(PlayData_GuildInfo data)
    {
        Data = data;
        Update_UI();
    }
    public void Update_UI()
    {
        Text_GuildName.text = Data.Guild_Name;
        Text_Ranking.text = string.Format( TranslateMessage.Write(Message_Translate.표시_위), Data.Rank );
        Text_Level.text = string.Format("Lv.{0}", Data.Level);
        // For the player's own guild, the label shows both total and current points through a
        // translated format; other guilds show only Point.
        if (Data.ID == Document.PlayingData.MyGuild.ID)
        {
            Text_Point.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드누적정보), Data.TotalPoint, Data.Point);
        }
        else
        {
            // The format groups thousands and always keeps one digit, e.g. 1234567 gives
            // "1,234,567 Pt" and 0 gives "0 Pt".
            Text_Point.text = string.Format("{0:#,###,###,##0} Pt", Data.Point);
        }
        Text_UserCount.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드원수), Data.User_Count, Data.Max_User,Util.GetString_GuildJoinType( Data.Join_Type ) );
        Text_Master.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드대장), Data.Master_Name);
        Text_Notice.text = Data.Announce;
        // A negative AP leaves the label empty; zero or more is shown with the same grouping as
        // points.
        if (Data.AP >= 0)
        {
            Text_AP.text = string.Format("{0:#,###,###,##0} AP", Data.AP);
        }
        else
        {
            Text_AP.text = string.Empty;
        }
        Progress_GuildExp.value = 0.5f;
    }

}
