/*
 * Runs the in-game IRC chat. It creates an IrcClient, joins a numbered public channel and, when
 * the player has a guild, a guild channel. Outgoing text is encoded with a "BB" type prefix, and
 * every incoming raw message is decoded back into a Chatting_Log. Both network and local lines
 * pass through Show_ChatMessage, which files them newest-first into a public or guild log capped
 * at Max_Lines and mirrors that log into scroll items. The chat UI is looked up by name at
 * runtime, and LateUpdate retries the lookup until it succeeds, so logs can fill before the UI
 * exists and Init_ChatLog replays them later. LateUpdate also ticks the flood-limit timers and
 * pumps the client with ListenOnce, and Init must run first because it creates the client.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using yIRC;


/// <summary>
/// One decoded chat line. MsgType None marks input that failed to parse, and Show_ChatMessage drops
/// such lines.
/// </summary>
[System.Serializable]
public class Chatting_Log
{
	public Chat_Message_Type MsgType = Chat_Message_Type.None;
	public string UserName = string.Empty;
	public string Message = string.Empty;
    /// <summary>
    /// Filled only for Get_Hero messages, from the four digits after the type field, and stays -1
    /// otherwise.
    /// </summary>
    public int Data_Index = -1;
}


public class Manager_Chatting : MonoBehaviour
{
    public bool IsInit;

	private IrcClient irc;
    private string userName = string.Empty;
    private int port = 6697;

    /// <summary>
    /// Singleton slot set by the first Awake. Any later copy destroys its own GameObject.
    /// </summary>
    private static Manager_Chatting m_this = null;

    /// <summary>
    /// Becomes true once Find_ChatUI has found the UI_Chatting root. Until then the scroll-view
    /// methods return without creating or updating items.
    /// </summary>
    public bool Is_UIInit
    {
        get { if (Root_ChatLog != null) return true; else return false; }
    }

    public string Str_Channel
    {
        // With MyChannel 7 this returns "#7". It is rebuilt on every read, so code that leaves a
        // channel must read it before MyChannel changes.
        get { return string.Format("#{0}", MyChannel); }
    }
    public string Str_GuildChannel
    {
        get
        {
            // A Guild_ID of -1 means the player has no guild. The null returned then disables the
            // guild button and stops Get_Hero lines from being sent to a guild channel.
            if (Document.PlayingData.UserDB.Guild_ID == -1)
                return null;
            else
                return string.Format("#Guild_{0}", Document.PlayingData.UserDB.Guild_ID);
        }
    }

    public static Manager_Chatting Instance
    {
        get { return m_this; }
    }

	public UIScrollView				ScrollView_NewChat;
	public UIScrollView				ScrollView_NewGuildChat;

	private GameObject				ScrollBar_Chat;

	public GameObject				Root_Chat;
	public GameObject				Root_GuildChat;

    /// <summary>
    /// The active tab: 0 is the public channel and 1 is the guild. It decides where MyTalk sends
    /// and local lines with no channel go.
    /// </summary>
    public int Current_Tap;


    public List<string> List_BlockUsers = new List<string>();
	public List<Chatting_Log>				List_ChatLog = new List<Chatting_Log>();
	public List<Chatting_Log>				List_GuildChatLog = new List<Chatting_Log>();

	public List<UIScrollItem_ChatMessage>	List_ScrollItemChats = new List<UIScrollItem_ChatMessage>();
	public List<UIScrollItem_ChatMessage>	List_ScrollItemGuildChats = new List<UIScrollItem_ChatMessage>();

	public UIScrollItem_ChatMessage			Prefab_ChatMessage;


    public UIControl_ChatAlarm ChatAlarm;
	public UIControl_HeroDataInfo			Control_HeroInfo;

	public UIInput					Input_Chat;
	public UIInput					Input_Channel;

	public bool						IsShow;
	public GameObject				Root_ChatLog;

	/// <summary>
	/// Flood-limit state. StopChatCount counts recent sends, LastChatTime is a window extended by
	/// each send, and ChatStopTime is the remaining block in seconds; LateUpdate ticks all of them
	/// down.
	/// </summary>
	public int						StopChatCount = 0;
	public float					LastChatTime = 0.0f;
	public float					ChatStopTime = 0.0f;

	/// <summary>
	/// Maximum length of each log list. It is also the index removed when a list grows one past it.
	/// </summary>
	public int Max_Lines = 25;

    public int MyChannel = 1;

    public void OnClick_Guild()
    {
        Current_Tap = 1;
        Update_UI();
    }

    public void OnClick_Channel()
    {
        Current_Tap = 0;
        Update_UI();
    }

    /// <summary>
    /// Tabs switch by pushing the hidden root to z 10000 rather than deactivating it. On the guild
    /// tab the channel field is disabled and shows the guild name.
    /// </summary>
    private void Update_UI()
    {
        if (Current_Tap == 0)
        {
            Root_Chat.transform.localPosition = new Vector3(Root_Chat.transform.localPosition.x, Root_Chat.transform.localPosition.y, 0.0f);
            Root_GuildChat.transform.localPosition = new Vector3(Root_GuildChat.transform.localPosition.x, Root_GuildChat.transform.localPosition.y, 10000.0f);
            Input_Channel.collider.enabled = true;
            Input_Channel.label.text = MyChannel.ToString();
        }
        else if (Current_Tap == 1)
        {
            Root_Chat.transform.localPosition = new Vector3(Root_Chat.transform.localPosition.x, Root_Chat.transform.localPosition.y, 10000.0f);
            Root_GuildChat.transform.localPosition = new Vector3(Root_GuildChat.transform.localPosition.x, Root_GuildChat.transform.localPosition.y, 0.0f);
            Input_Channel.collider.enabled = false;
            Input_Channel.label.text = Document.PlayingData.MyGuild.Guild_Name;
        }
    }

	void Awake()
	{
		// Keeps a single instance across scene loads that create another copy.
		if( Instance != null )
		{
			Debug.LogWarning( "Duplication Create Manager_Chatting" );
			GameObject.Destroy( this.gameObject );
			return;
		}
		m_this = this;
	}

	public void Show_HeroInfo( int nHeroIndex )
	{
		if( Control_HeroInfo != null )
		{
			// Shown by moving the panel to the origin. Hide_HeroInfo hides it again by pushing it
			// to z 5000.
			Control_HeroInfo.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			Control_HeroInfo.Init( 1, nHeroIndex );
		}
	}
	public void Hide_HeroInfo()
	{
		if( Control_HeroInfo != null )
		{
			Control_HeroInfo.transform.localPosition = new Vector3( 0.0f, 0.0f, 5000.0f );
		}
	}

    public void Init()
    {
        this.IsInit = true;
        userName = Document.PlayingData.UserDB.UserName;
        // Unity's integer Random.Range excludes its maximum, so the channel lies in
        // [RandomChatting_Min, RandomChatting_Max).
        MyChannel = UnityEngine.Random.Range(Document.ServerData.RandomChatting_Min, Document.ServerData.RandomChatting_Max);
        Init_Irc(SystemInfo.deviceUniqueIdentifier);
        Debug.LogWarning("Init : " + MyChannel);
    }

	/// <summary>
	/// Wired to the channel input's submit event. The label text is read with int.Parse, so numeric
	/// text is expected, and channel 0 is ignored.
	/// </summary>
	public void OnSummit_Channel()
	{
        Debug.Log("OnSummit_Channel : " + Input_Channel.label.text);
		if( string.IsNullOrEmpty( Input_Channel.label.text ) ) return;

		int nNewChannel = int.Parse( Input_Channel.label.text );
		if ( nNewChannel == 0 ) return;
		Debug.LogWarning ("Channel : " + Input_Channel.label.text);

		Debug.Log( string.Format("Leave Channel : {0}", Str_Channel ));
		// Part has to use the old Str_Channel, so it runs before MyChannel is reassigned; Join
		// then builds the new name.
		irc.Part( Str_Channel );
		MyChannel = nNewChannel;
		Debug.Log( string.Format("Join Channel : {0}", Str_Channel ));
		irc.Join( Str_Channel );

		Input_Channel.value = string.Empty;
		Input_Channel.label.text = nNewChannel.ToString();
		Input_Channel.isSelected = false;
		Debug.Log (Input_Channel.label.text);
		Debug.Log ("!!");
	}

	public void OnSummit_Chat()
	{
		if( Input_Chat.label.text.Length > 0 )
		{
            // While a block is active the text is not sent. A local system line shows the
            // remaining seconds, truncated to an integer.
            if(ChatStopTime > 0.0f)
            {
                string strMsg = Make_ChatMsg(Chat_Message_Type.System, TranslateMessage.Format(Message_Translate.Alert_Chatting_Prohibit, (int)ChatStopTime), -1);
                Show_ChatMessage("System", strMsg, null);
            }
            else
            {
                // Example with Dobae_Count 3, Dobae_Check_Time 2 and Dobae_Block_Time 30, and
                // three quick sends: the count goes 1, 2, 3 while the window grows to about 6. On
                // the third send the count reaches 3 with the window still positive, so a
                // 30-second block starts. The count is then forced to 4, which skips this branch
                // until LateUpdate resets it when the block ends.
                if (StopChatCount < Document.ServerData.Dobae_Count)
                {
                    ++StopChatCount;
                    LastChatTime += Document.ServerData.Dobae_Check_Time;

                    if (StopChatCount >= Document.ServerData.Dobae_Count && LastChatTime > 0.0f && ChatStopTime <= 0.0f)
                    {
                        ChatStopTime = Document.ServerData.Dobae_Block_Time;
                        StopChatCount = Document.ServerData.Dobae_Count + 1;
                    }
                }
                if (ChatStopTime > 0.0f)

                {
                    string strMsg = Make_ChatMsg(Chat_Message_Type.System, TranslateMessage.Format(Message_Translate.Alert_Chatting_Prohibit, (int)ChatStopTime), -1);
                    Show_ChatMessage("System", strMsg, null);
                }
                else
                {
                    bool bCheck = false;
                    // Language 0 uses the nickname check and language 1 the ban-word check. Any
                    // other language index sends the text without a check.
                    if (Manager_Game.Instance.LanguageIndex == 0)
                    {
                        bCheck = Manager_Game.Check_NickNameError(Input_Chat.label.text);
                    }
                    else if (Manager_Game.Instance.LanguageIndex == 1)
                    {
                        bCheck = Manager_Game.Check_BanWord(Input_Chat.label.text);
                    }

                    if (bCheck)
                    {
                        string strMsg = Make_ChatMsg(Chat_Message_Type.System, TranslateMessage.Write(Message_Translate.Info_Nickname_Fail_Word), -1);
                        Show_ChatMessage("System", strMsg, null);
                    }
                    else
                    {
                        Set_ChatMessage(Chat_Message_Type.Normal_MyTalk, Input_Chat.label.text, -1);
                    }
                }
            }
            // The input is cleared in every branch, including blocked and rejected sends.
            Input_Chat.value = string.Empty;
            Input_Chat.isSelected = false;
        }
	}
    /// <summary>
    /// Echoes the line locally, then sends it over IRC. While the game is loading nothing is shown
    /// or sent.
    /// </summary>
    public void Set_ChatMessage(Chat_Message_Type type, string msg, int nDataIndex = -1)
    {
        if (Manager_Game.Instance.IsLoading)
            return;

        string strSendMsg = Make_ChatMsg(type, msg, nDataIndex);

        // MyTalk only exists locally. On the public tab the echo keeps MyTalk, but the text is
        // re-encoded as Normal before sending, so other clients receive Normal. On the guild tab
        // both the echo and the send use Guild_Chat.
        if (type == Chat_Message_Type.Normal_MyTalk)
        {
            if (Current_Tap == 0)
            {
                Show_ChatMessage(userName, strSendMsg, Str_Channel);
                strSendMsg = Make_ChatMsg(Chat_Message_Type.Normal, msg, nDataIndex);
            }
            else
            {
                strSendMsg = Make_ChatMsg(Chat_Message_Type.Guild_Chat, msg, nDataIndex);
                Show_ChatMessage(userName, strSendMsg, Str_GuildChannel);
            }                
        }
        else
        {
            Show_ChatMessage(userName, strSendMsg, Str_Channel);
        }


        // Get_Hero lines go to the public channel, and also to the guild channel when the player
        // has one, regardless of the active tab.
        if (type == Chat_Message_Type.Get_Hero)    
        {
            irc.SendMessage(SendType.Message, Str_Channel, strSendMsg);
            if(Str_GuildChannel != null)
                irc.SendMessage(SendType.Message, Str_GuildChannel, strSendMsg);
        }           
        else if (Current_Tap == 0)
        {
            irc.SendMessage(SendType.Message, Str_Channel, strSendMsg);
        }
        else
        {
            irc.SendMessage(SendType.Message, Str_GuildChannel, strSendMsg);
        }
    }
    /// <summary>
    /// Wire format: "BB", then a three-digit type, then for Get_Hero only a four-digit data index,
    /// then the text. For example, a type value of 5 with index 12 and text "x" gives "BB0050012x".
    /// Parse_ChatMessage reads back the same fixed widths.
    /// </summary>
    private string Make_ChatMsg(Chat_Message_Type type, string msg, int nDataIndex)
    {
        if (type == Chat_Message_Type.Get_Hero)
            return string.Format("BB{0:000}{1:0000}{2}", (int)type, nDataIndex, msg);
        else
            return string.Format("BB{0:000}{1}", (int)type, msg);
    }
    /// <summary>
    /// A null channel marks a local-only line, such as a system notice.
    /// </summary>
    private void Show_ChatMessage(string userName, string str, string channel)
    {
        Chatting_Log log = Parse_ChatMessage(str);
        if (log.MsgType == Chat_Message_Type.None)
            return;
        log.UserName = userName;

        // Alarms fire only while the chat panel is closed and only for lines that carry a channel.
        // If no alarm is known yet, Find_ChatUI is tried first. Hero, item and system lines always
        // raise an alarm; Normal lines raise one only after the alarm has been idle for 4 seconds.
        if (channel != null && IsShow == false)
        {
            if((ChatAlarm == null && Find_ChatUI() == true) || ChatAlarm != null)
            {
                if ( log.MsgType == Chat_Message_Type.Get_Hero || log.MsgType == Chat_Message_Type.Get_Item || log.MsgType == Chat_Message_Type.System)
                {
                    ChatAlarm.Show_Alarm(log);
                }
                else if (log.MsgType == Chat_Message_Type.Normal && ChatAlarm.Idle_Time >= 4.0f)
                {
                    ChatAlarm.Show_Alarm(log);
                }
            }
        }

		// Guild is checked first. Local system messages (channel null) fall through to the else
		// branch and go to the active tab, also without a guild, when Str_GuildChannel is null.
		if ( channel != null && channel == Str_GuildChannel )
		{
			// The newest line goes to index 0. While the log is within the cap, a new scroll item
			// is created. At Max_Lines + 1 the oldest entry is removed and the existing items are
			// refilled in place instead of adding another.
			List_GuildChatLog.Insert( 0, log );

			if( List_GuildChatLog.Count <= Max_Lines )
			{
				Insert_ChatScrollView( ScrollView_NewGuildChat, List_ScrollItemGuildChats, List_GuildChatLog[ 0 ] );
			}
			else
			{
				List_GuildChatLog.RemoveAt( Max_Lines );
				Update_Chat_ScrollView( List_GuildChatLog, List_ScrollItemGuildChats );
			}
		}
		else if( channel == Str_Channel )
		{
			List_ChatLog.Insert( 0, log );

			if( List_ChatLog.Count <= Max_Lines )
			{
				Insert_ChatScrollView( ScrollView_NewChat, List_ScrollItemChats, List_ChatLog[ 0 ] );
			}
			else
			{
				List_ChatLog.RemoveAt( Max_Lines );
				Update_Chat_ScrollView( List_ChatLog, List_ScrollItemChats );

			}
		}
		else
		{
            // Lines whose channel matches neither name, including local lines, go to the log of
            // the active tab.
            if (Current_Tap == 1)
            {
                List_GuildChatLog.Insert(0, log);

                if (List_GuildChatLog.Count <= Max_Lines)
                {
                    Insert_ChatScrollView(ScrollView_NewGuildChat, List_ScrollItemGuildChats, List_GuildChatLog[0]);
                }
                else
                {
                    List_GuildChatLog.RemoveAt(Max_Lines);
                    Update_Chat_ScrollView(List_GuildChatLog, List_ScrollItemGuildChats);
                }
            }
            else
            {
                List_ChatLog.Insert(0, log);

                if (List_ChatLog.Count <= Max_Lines)
                {
                    Insert_ChatScrollView(ScrollView_NewChat, List_ScrollItemChats, List_ChatLog[0]);
                }
                else
                {
                    List_ChatLog.RemoveAt(Max_Lines);
                    Update_Chat_ScrollView(List_ChatLog, List_ScrollItemChats);

                }
            }
		}
	}

	/// <summary>
	/// The y position uses the item count before the insert: with 0 items the new item sits at y
	/// 48, and with 2 items at y -48. The name counts down from Max_Lines, so the first item is
	/// "chat_25" with the default cap. Prepending the item keeps item index i paired with log index
	/// i, which Update_Chat_ScrollView relies on.
	/// </summary>
	private void Insert_ChatScrollView( UIScrollView view, List<UIScrollItem_ChatMessage> listChatMessage, Chatting_Log data )
	{
		if( !Is_UIInit )
		{ Debug.Log("채팅 없는데 인서트");return; }//방어코드

		UIScrollItem_ChatMessage item = Instantiate( Prefab_ChatMessage ) as UIScrollItem_ChatMessage; 
		item.transform.parent = view.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = (float)(listChatMessage.Count - 1) * new Vector3( 0.0f, -48.0f, 0.0f );
		item.name = string.Format( "chat_{0:00}", Max_Lines - listChatMessage.Count );
		item.Set_Data( data );

		listChatMessage.Insert( 0, item );

		// Lets the NGUI scroll view recompute its position after the child is added.
		view.ResetPosition();
	}
	/// <summary>
	/// Rewrites item i with log i. This needs the item list to be in the same newest-first order as
	/// the log and at least as long.
	/// </summary>
	private void Update_Chat_ScrollView( List<Chatting_Log> listLog, List<UIScrollItem_ChatMessage> listChatMessage )
	{
		if( !Is_UIInit )
		{return;}//방어코드

		for( int i = 0 ; i < listLog.Count ; i++ )
		{
			listChatMessage[ i ].Set_Data( listLog[ i ] );
		}
	}

	/// <summary>
	/// Any malformed input returns a log with MsgType None: null, shorter than 5 characters, no
	/// "BB" prefix, or a non-numeric type. A Get_Hero line is also rejected if it is shorter than 9
	/// characters or has a non-numeric index.
	/// </summary>
	private Chatting_Log Parse_ChatMessage( string str )
	{
		Chatting_Log log = new Chatting_Log();
		if ( str == null || str.Length < 2 ) return log;

		string strPre = str.Substring( 0, 2 );
		if( strPre != "BB" ) return log;

		if ( str.Length < 5 ) return log;

		int nType;
		if ( !int.TryParse( str.Substring( 2, 3 ), out nType ) ) return log;
		Chat_Message_Type msgType = (Chat_Message_Type)nType;

        if (msgType == Chat_Message_Type.Get_Hero)
        {
            if (str.Length < 9) return log;
            int nDataIndex;
            if (!int.TryParse(str.Substring(5, 4), out nDataIndex)) return log;
            log.Data_Index = nDataIndex;
            log.Message = str.Substring(9);
        }
        else
        {
            log.Message = str.Substring(5);
        }

		log.MsgType = msgType;
		return log;
	}

	/// <summary>
	/// Hides the panel by pushing it to z 100000. It also closes the hero panel and tells the main
	/// menu that chat is hidden.
	/// </summary>
	public void OnClick_Close()
	{
        IsShow = false;
        Root_ChatLog.transform.localPosition = new Vector3(0, 0, 100000);
		Control_HeroInfo.OnClick_Close();

        if (Manager_MainMenu.Instance != null)
        {
            Manager_MainMenu.Instance.Hide_Chat();
        }
    }
    /// <summary>
    /// Shows the panel at z -500, finding the UI first if it has not been found yet.
    /// </summary>
    public void OnClick_Show()
    {
        if (Is_UIInit == false)
        {
            if (true == Find_ChatUI())
            {
                IsShow = true;
                Root_ChatLog.transform.localPosition = new Vector3(0, 0, -500);
            }
        }
        else
        {
            IsShow = true;
            Root_ChatLog.transform.localPosition = new Vector3(0, 0, -500);
        }

        ScrollBar_Chat = GameObject.Find("ScrollBar_Chat");
        // The scrollbar's collider is enabled, and its sprite tinted, only once the public log
        // holds more than 8 lines.
        if (List_ChatLog.Count > 8 && ScrollBar_Chat.GetComponent<BoxCollider>().enabled == false)
        {
            ScrollBar_Chat.GetComponent<BoxCollider>().enabled = true;
            ScrollBar_Chat.GetComponent<UISprite>().color = new Color32(124, 124, 124, 255);
        }
	}

    /// <summary>
    /// Replaces any existing client with a new one and attaches every handler before connecting. A
    /// repeated Init therefore discards the old connection.
    /// </summary>
    private void Init_Irc(string uuid)
    {        
        if (irc != null && irc.IsConnected)
            irc.Disconnect();
        irc = new IrcClient();

        irc.Encoding = System.Text.Encoding.UTF8;
        irc.SendDelay = 200;
        irc.ActiveChannelSyncing = true;

        irc.OnDisconnecting += new EventHandler(irc_OnDisconnected);
        irc.OnError += new ErrorEventHandler(irc_OnError);
        irc.OnRawMessage += new IrcEventHandler(irc_OnRawMessage);
        irc.OnQueryMessage += new IrcEventHandler(irc_OnQueryMessage);
        irc.OnJoin += new JoinEventHandler(irc_OnJoin);
        irc.OnDisconnected += new EventHandler(irc_OnDisconnected);

        Connect_Irc();
    }

    /// <summary>
    /// Invoke calls this method by name for reconnects, so renaming it breaks every retry. A failed
    /// Connect is only logged; Login and the joins still run, and an exception from them schedules
    /// another attempt in 15 seconds. The guild channel is joined only when the player has a guild.
    /// </summary>
    private void Connect_Irc()
    {
        if (irc.IsConnected) return;
        
        Debug.Log("Connect_Irc : " + Global.IrcServer);

        try
        {
            irc.Connect(Global.IrcServer, port);
        }
        catch (ConnectionException ex)
        {
            Debug.Log("Couldn't connect! Reason: " + ex.Message);
        }

        try
        {
            irc.Login(userName, "User_" + Document.PlayingData.UserID, 0, "User_" + Document.PlayingData.UserID, "IRC_SERVER_PASSWORD");

            Debug.LogWarning("Join Channel !! : " + Str_Channel);
            irc.Join(Str_Channel);

            if (!string.IsNullOrEmpty(Str_GuildChannel))
            {
                irc.Join(Str_GuildChannel);
            }
        }
        catch (ConnectionException ex)
        {
            Debug.LogWarning("Irc Connect Exception : " + ex.Message);
            Invoke("Connect_Irc", 15.0f);
        }
        catch (Exception ex)
        {
            Debug.Log("Error occurred! Message: " + ex.Message);
            Debug.Log("Exception: " + ex.StackTrace);
            Invoke("Connect_Irc", 15.0f);
        }
    }

    void LateUpdate()
    {
        // Retries the UI lookup every frame after the logo state until UI_Chatting has been found.
        if ((int)Manager_Game.Instance.State > (int)Game_State.Logo && !Is_UIInit)
        {
            Find_ChatUI();
        }

        // When the block runs out, the send count returns to 0, so a fresh flood window starts.
        if (ChatStopTime > 0.0f)
        {
            ChatStopTime -= Time.deltaTime;
            if (ChatStopTime < 0.0f)
            {
                ChatStopTime = 0.0f;
                StopChatCount = 0;
            }
        }
        // The window shrinks every frame. StopChatCount drops by one only on the frame the window
        // reaches zero.
        if (LastChatTime > 0.0f)
        {
            LastChatTime -= Time.deltaTime;
            if (StopChatCount > 0 && LastChatTime <= 0.0f)
            {
                --StopChatCount;
            }
        }

        //IRC Step
        if (irc != null && irc.IsConnected)
			irc.ListenOnce( false );
    }

    /// <summary>
    /// Root_ChatLog is assigned before the alarm check, so once UI_Chatting exists Is_UIInit is
    /// true even when this returns false.
    /// </summary>
    public bool Find_ChatUI()
    {
        IsShow = false;
        Root_ChatLog = GameObject.Find("UI_Chatting");

        if (Root_ChatLog == null)
            return false;

        ChatAlarm = GameObject.FindObjectOfType<UIControl_ChatAlarm>();
        if (ChatAlarm == null)
            return false;

        GameObject HeroInfo = GameObject.Find("Panel_ShowHero");
        if (HeroInfo != null)
        {
            Control_HeroInfo = HeroInfo.GetComponent<UIControl_HeroDataInfo>();
        }
        Input_Channel = GameObject.Find("Input_Channel").GetComponent<UIInput>();
        Input_Chat = GameObject.Find("Input_Chat").GetComponent<UIInput>();

        Debug.Log("Init Chat UI!! : " + MyChannel);
        //Init Event
        if (Input_Channel != null)
        {
            Input_Channel.label.text = MyChannel.ToString();
            Input_Channel.value = string.Empty;
            Input_Channel.isSelected = false;

            // Submit and button handlers are attached here in code, each time this succeeds.
            Input_Channel.onSubmit.Add(new EventDelegate(OnSummit_Channel));
            Input_Chat.onSubmit.Add(new EventDelegate(OnSummit_Chat));

            GameObject.Find("Btn_ChatClose").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClick_Close));

            UIButton btn = GameObject.Find("Btn_Guild").GetComponent<UIButton>();
            btn.onClick.Add(new EventDelegate(OnClick_Guild));

            // The guild tab button works only when the player has a guild.
            if (string.IsNullOrEmpty(Str_GuildChannel))
                btn.isEnabled = false;
            else
                btn.isEnabled = true;

            GameObject.Find("Btn_Channel").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClick_Channel));

            Init_ChatLog();
            return true;
        }
        return false;
    }


	/// <summary>
	/// Rebuilds the scroll items from logs collected while no UI existed. It goes from oldest to
	/// newest because each insert prepends, which leaves the newest item at index 0 to match the
	/// logs.
	/// </summary>
	private void Init_ChatLog()
	{
        List_ScrollItemChats.Clear();
        List_ScrollItemGuildChats.Clear();

        Root_Chat = GameObject.Find("Root_NewChat");
        Root_GuildChat = GameObject.Find("Root_NewGuildChat");
        ScrollView_NewChat = GameObject.Find("ScrollView_NewChat").GetComponent<UIScrollView>();
        ScrollView_NewGuildChat = GameObject.Find("ScrollView_NewGuildChat").GetComponent<UIScrollView>();
		//Init Data
		for( int i = List_ChatLog.Count - 1 ; i >= 0 ; i-- )
		{
			Insert_ChatScrollView( ScrollView_NewChat, List_ScrollItemChats, List_ChatLog[ i ] );
		}
		for( int i = List_GuildChatLog.Count - 1 ; i >= 0 ; i-- )
		{
			Insert_ChatScrollView( ScrollView_NewGuildChat, List_ScrollItemGuildChats, List_GuildChatLog[ i ] );
		}
	}

    #region Irc event
	private void irc_OnError(object sender, ErrorEventArgs e)
	{
		Debug.LogWarning( e.ErrorMessage.ToString() );
	}

	/// <summary>
	/// Every raw line goes through Show_ChatMessage. Lines without the "BB" format decode to None
	/// and are dropped there.
	/// </summary>
	private void irc_OnRawMessage(object sender, IrcEventArgs e)
	{
		Show_ChatMessage( e.Data.Nick, e.Data.Message , e.Data.Channel);
	}

	public	void	irc_OnDisconnecting(object sender, EventArgs e)
	{
		Debug.LogWarning( "irc_OnDisconnecting / relogin 10 sec : " + e.ToString() );
		// Schedules another connect attempt in 10 seconds, called by name through Invoke.
		Invoke("Connect_Irc", 10.0f);
	}
	public	void	irc_OnDisconnected(object sender, EventArgs e)
	{
		Debug.LogWarning( "irc_disconnected / relogin 10 sec : " + e.ToString() );
		Invoke("Connect_Irc", 10.0f);
	}

	private void OnDestory()
	{
		if ( irc.IsConnected ) 
			irc.Disconnect( );
	}

	/// <summary>
	/// Only the local user's own joins produce an info line. The line is logged even without a UI,
	/// and Init_ChatLog shows it later.
	/// </summary>
	public	void	irc_OnJoin( object sender, JoinEventArgs e )
	{
        Chatting_Log log = new Chatting_Log();
        log.UserName = string.Empty;
        log.MsgType = Chat_Message_Type.Info;

        if (e.Data.Nick != userName)
        {
            return;
        }

        Debug.Log(e.Channel);
        Debug.Log(Str_Channel);

        if (e.Channel == Str_Channel)
        {
            log.Message = TranslateMessage.Format(Message_Translate.Info_Enter_Channel, MyChannel);
            log.Data_Index = -1;

            List_ChatLog.Insert(0, log);

            if (Is_UIInit == false)
                return;

            if (ScrollView_NewChat != null)
            {
                Insert_ChatScrollView(ScrollView_NewChat, List_ScrollItemChats, List_ChatLog[0]);
            }

            Input_Channel.label.text = MyChannel.ToString();
            Input_Channel.value = string.Empty;
            Input_Channel.isSelected = false;
        }
        else if (e.Channel == Str_GuildChannel)
        {
            log.Message = TranslateMessage.Write(Message_Translate.Info_Enter_GuildChannel);
            List_GuildChatLog.Add(log);

            if (Is_UIInit == false)
                return;

            if (ScrollView_NewChat != null)
            {
                Insert_ChatScrollView(ScrollView_NewGuildChat, List_ScrollItemGuildChats, List_GuildChatLog[0]);
            }

            Input_Channel.label.text = MyChannel.ToString();
            Input_Channel.value = string.Empty;
            Input_Channel.isSelected = false;
        }
	}

	public	void	irc_OnQueryMessage(object sender, IrcEventArgs e)
	{
		Debug.LogError("irc_OnQueryMessage called");
	}
    #endregion

    /// <summary>
    /// All handlers are detached first, so the disconnect that follows does not schedule a
    /// reconnect; the coroutine then quits.
    /// </summary>
    public void Stop()
    {
        irc.OnDisconnecting -= new EventHandler(irc_OnDisconnected);
        irc.OnError -= new ErrorEventHandler(irc_OnError);
        irc.OnRawMessage -= new IrcEventHandler(irc_OnRawMessage);
        irc.OnQueryMessage -= new IrcEventHandler(irc_OnQueryMessage);
        irc.OnJoin -= new JoinEventHandler(irc_OnJoin);
        irc.OnDisconnected -= new EventHandler(irc_OnDisconnected);

        StartCoroutine(StopIRC());
    }

    void OnApplicationQuit()
    {
        StartCoroutine(StopIRC());
    }

    /// <summary>
    /// Does nothing without a connected client. WaitForSeconds uses scaled time, so a time scale of
    /// 0 postpones the Disconnect.
    /// </summary>
    IEnumerator StopIRC()
    {
        if (irc != null && irc.IsConnected)
        {
            irc.Quit("Application close");
            yield return new WaitForSeconds(1);
            irc.Disconnect();
        }
    }
}
