/*
 * Shows one guild's standing in a guild territory battle: its name with any win streak, its rank
 * or occupier status, its score, its participant count, and a highlight for the player's own
 * guild.
 */
using System;
using UnityEngine;

public class UIScrollItem_GuildBattle_Ranking : cUIScrollListBase
{
    public PlayData_GuildBattle_Guild_Ranking Data_Guild;

    public UILabel Text_Name;
    public UILabel Text_Rank;
    public UILabel Text_Damage;
    public UILabel Text_PlayCount;
    public UISprite Spr_BG;

    public void Set_Data(PlayData_GuildBattle_Guild_Ranking data)
    {
        Data_Guild = data;

        // From two consecutive wins on, the name uses the streak format with the guild name and
        // the win count.
        if (data.Continuos_Win_Count >= 2)
        {
            Text_Name.text = string.Format(TranslateMessage.Write(Message_Translate.표시_연속점령), Data_Guild.GuildName, Data_Guild.Continuos_Win_Count);
        }
        else
        {
            Text_Name.text = Data_Guild.GuildName;
        }

        // A guild with no participants shows the not-participated label, a zero score and an empty
        // participant count.
        if (Data_Guild.Count_Play_User == 0)
        {
            Text_Rank.text = TranslateMessage.Write(Message_Translate.표시_미참가);


            Text_Damage.text = "0 (0%)";
            Text_PlayCount.text = string.Empty;
        }
        else
        {
            // Battle_ID is 1-based, so ID 1 reads List_GuildBattle[0]. A guild whose name matches
            // that battle's owner shows the occupied label in green instead of its rank.
            if (Document.PlayingData.List_GuildBattle[data.Battle_ID - 1].OnwerGuildName.Equals(data.GuildName))
            {
                Text_Rank.text = TranslateMessage.Write(Message_Translate.표시_점령);
                Text_Rank.color = Color.green;
            }
            else
            {
                Text_Rank.text = TranslateMessage.Format(Message_Translate.표시_위, Data_Guild.Ranking);
                Text_Rank.color = new Color(1f, 0.87f, 0.5f);
            }

            Text_Damage.text = string.Format(TranslateMessage.Write(Message_Translate.표시_점령전점수), Data_Guild.Guild_BattlePoint);
            Text_PlayCount.text = string.Format(TranslateMessage.Write(Message_Translate.표시_점령전참여인원), Data_Guild.Count_Play_User);
        }


        // Highlights the row whose guild ID equals the player's Guild_ID.
        if (Data_Guild.ID == Document.PlayingData.UserDB.Guild_ID)
        {
            Spr_BG.color = new Color(1f, 0.8f, 0.5f);
        }
        else
        {
            Spr_BG.color = Color.white;
        }
    }
}
