/*
 * Renders one chat log entry as a colored line whose format depends on the message type.
 * Hero-acquisition messages also get a clickable hero name and a grade badge. Set_Data keeps the
 * entry in Current_Data, which OnClick_This later reads to open hero info through
 * Manager_Chatting.
 */
using UnityEngine;

public class UIScrollItem_ChatMessage : cUIScrollListBase
{
    public UILabel Text_MainMessage;
    public UILabel Text_What;
    public UILabel Text_Is;
    public UISprite Spr_BtnBG;

    public UISprite Spr_Grade;

    public Chatting_Log Current_Data;

    public void OnClick_This()
    {
		print("OnClick_영웅");
        // Only hero-acquisition lines react to a click, and Data_Index is passed on as the hero's
        // unit index.
        if (Current_Data.MsgType == Chat_Message_Type.Get_Hero)
        {
            Manager_Chatting.Instance.Show_HeroInfo(Current_Data.Data_Index);
        }


    }

    public void Set_Data(Chatting_Log dataLog)
    {
        Current_Data = dataLog;

        // A null entry blanks the line and hides the secondary label instead of drawing anything.
        if (dataLog == null)
        {
            Text_MainMessage.text = string.Empty;
            Text_What.text = string.Empty;
            Text_What.gameObject.SetActive(false);
            return;
        }

        // The grade badge starts hidden and is shown again only by the Get_Hero branch.
        Spr_Grade.gameObject.SetActive(false);

        // Info is tested in its own if, apart from the chain below; no branch of that chain
        // matches Info, so only this branch runs for it.
        if (dataLog.MsgType == Chat_Message_Type.Info)
        {
            Text_MainMessage.text = string.Format("{0}", dataLog.Message);
            Text_MainMessage.color = Color.yellow;
            Text_What.gameObject.SetActive(false);
        }
        if (dataLog.MsgType == Chat_Message_Type.Normal)
        {
            Text_MainMessage.text = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);
            // Multiplying a Unity Color scales alpha too, so this gives (0.75, 0.75, 0.75, 0.75):
            // a dimmed, partly transparent white.
            Text_MainMessage.color = Color.white * 0.75f;
            Text_What.gameObject.SetActive(false);
        }
        else if (dataLog.MsgType == Chat_Message_Type.Normal_MyTalk)
        {
            Text_MainMessage.text = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);
            Text_MainMessage.color = Color.white * 1.0f;
            Text_What.gameObject.SetActive(false);
        }

        else if (dataLog.MsgType == Chat_Message_Type.System)
        {
            Text_MainMessage.text = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);
            Text_MainMessage.color = Color.yellow;
            Text_What.gameObject.SetActive(false);
        }

        else if (dataLog.MsgType == Chat_Message_Type.Guild_Chat)
        {
            Text_MainMessage.text = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);
            Text_MainMessage.color = Color.white * 0.75f;
            Text_What.gameObject.SetActive(false);
        }

        else if (dataLog.MsgType == Chat_Message_Type.Whisper)
        {
            Text_MainMessage.text = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);
            Text_MainMessage.color = new Color(0.38f, 0.76f, 1f);
            Text_What.gameObject.SetActive(false);
        }

        else if (dataLog.MsgType == Chat_Message_Type.Get_Hero)
        {
            Text_MainMessage.text = TranslateMessage.Format(Message_Translate.표시_님이, Current_Data.UserName);
            // The secondary label is shown before the unit lookup, so when Get_UnitData returns
            // null the method returns with that label visible but still holding its previous text.
            Text_What.gameObject.SetActive(true);
            Data_Unit UnitData = Document.Data.Get_UnitData(Current_Data.Data_Index);
            if(UnitData == null)
            {
                return;
            }

            Text_What.text = Document.Get_HashText_Name(UnitData);
            Text_MainMessage.color = Color.yellow;

            // Anchors are reset after the texts change, so widgets anchored to these labels are
            // placed against the new content.
            Text_What.ResetAnchors();
            Spr_BtnBG.ResetAnchors();

            Text_Is.text = Current_Data.Message;
            Text_Is.ResetAnchors();

            Spr_Grade.gameObject.SetActive(true);
            // Grade 3 selects sprite grade_03; the badge's UIAnchor is then enabled so the badge
            // follows the reset layout.
            Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", UnitData.Grade));
            Spr_Grade.GetComponent<UIAnchor>().enabled = true;
        }
        else if(dataLog.MsgType == Chat_Message_Type.Get_Item)
        {
            Text_What.gameObject.SetActive(false);
            // Alpha is scaled here as well, giving (0, 0.75, 0, 0.75).
            Text_MainMessage.color = Color.green * 0.75f;
            Text_MainMessage.text = TranslateMessage.Format(Message_Translate.표시_님이2, Current_Data.UserName, dataLog.Message);
        }
    }
}
