/*
 * Shows one daily event row: a bonus-type icon, the bonus as a percentage, the title, the start
 * and end times, and a faded background when the event is not running.
 */
using System;
using UnityEngine;

public class UIScrollItem_DailyEvent : cUIScrollListBase
{
    public UISprite Spr_BG;
    public UILabel Text_Title;
    public UILabel Text_Desc;
    public UITexture Texture_Icon;
    public UILabel Text_Count;

    public void Set_Data(UIPopup_Contents_DailyEvent popup, PlayData_DailyEvent data)
    {
        if (data.Type == DailyEvent_Type.Gold_Bonus)
        {
            Manager_Icon.Instance.Set_Resource_Icon(Texture_Icon,"item_type_icon_0000_small.png",50,50);
        }
        else
        {
            Manager_Icon.Instance.Set_Resource_Icon(Texture_Icon, "item_type_icon_2998.png", 50, 50);
        }

        Text_Count.text = string.Format("{0}%", data.Count);

        Text_Title.text = data.Title;
        // The translated pattern receives eight values in order: start month, day, hour and
        // minute, then the same four for the end.
        Text_Desc.text = string.Format(TranslateMessage.Write(Message_Translate.표시_일일_이벤트), data.StartTime.Month, data.StartTime.Day, data.StartTime.Hour, data.StartTime.Minute, data.EndTime.Month, data.EndTime.Day, data.EndTime.Hour, data.EndTime.Minute);

        // The background fades to half alpha when now is before StartTime or after EndTime; at the
        // exact start or end instant it stays fully opaque.
        if ((DateTime.Now - data.StartTime).TotalSeconds < 0 || (DateTime.Now - data.EndTime).TotalSeconds > 0)
        {
            Spr_BG.alpha = 0.5f;
        }
        else
        {
            Spr_BG.alpha = 1;
        }
    }
}
