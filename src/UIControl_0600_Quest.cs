/*
 * Runs a quest panel whose tabs show quest categories, new-event groups (tab 0) or event sales
 * (tab 5), switching which of three list objects is active and refilling the matching scroll
 * panel. Quest rows come from Document.PlayingData.List_Quests filtered by tab and sorted into
 * List_PlayQuests, which Change_QuestData hands to each row. Reward claims, event rewards and sale
 * purchases go to the server and add to NetworkStatus; Result_Network then reports the quest to
 * DCTask, shows an alert and refreshes or rebuilds the list. Event and sale info is refetched on
 * entry when the last fetch is over five minutes old.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIControl_0600_Quest : UIControl
{
	public UITable Table;

	public int Count_Current_Quest = 0;

	public UIScrollItem_Quest Current_NetworkQuest;
	public UIScrollItem_Quest SelectQuest;

	public List<UISprite> List_SprQuestMark = new List<UISprite>();

	public List<PlayData_Quest> List_PlayQuests = new List<PlayData_Quest>();

	public UITexture EventBanner;
	public UILabel EventBannetText1;
	public UILabel EventBannetText2;
	public UIDraggablePanel2 ScrollView;

	public UIDraggablePanel2 ScrollViewEventGroup;
	public UIDraggablePanel2 ScrollViewEvnetList;
	public UIDraggablePanel2 ScrollViewEventSale;
	public int Current_Tap;

	public GameObject EventListObj;
	public GameObject QuestListObj;
	public GameObject EventSaleListObj;

	private TableItem_NewEventGroup EventGroup;
	private UIScrollItem_NewEventInfo scrollItemNewEvent;

	/// <summary>
	/// Starts far in the past so the first entry always fetches event info; OnPanel_Enter stores
	/// each fetch time.
	/// </summary>
	private DateTime RefreshTime = new DateTime(1980, 1, 1);

	/// <summary>
	/// Sum of the IDs returned by Send_NetworkMessage, reduced by each reply's nMessageID in
	/// Result_Network; quest claims and sale purchases are refused while it is nonzero.
	/// </summary>
	public int NetworkStatus;
	public UIToggle[] Toggle_Taps = new UIToggle[5];

	/// <summary>
	/// When set, the next successful reply reports it to DCTask under a type chosen from
	/// Current_Tap and then clears it.
	/// </summary>
	public string quest_id = string.Empty;

	private static UIControl_0600_Quest m_this = null;
	public static UIControl_0600_Quest Instance { get { return m_this; } }

	void Awake() { m_this = this; }

	void Start ()
	{
		EventBannetText1.text = TranslateMessage.Write(Message_Translate.표시_뉴이벤트_없음);
		EventBannetText2.text = TranslateMessage.Write (Message_Translate.표시_뉴이벤트_준비중);
	}

	public override void OnPanel_Enter()
	{
		base.OnPanel_Enter();

		Current_Tap = 3;
		Toggle_Taps[Current_Tap].value = true;

		EventListObj.gameObject.SetActive(false);
		QuestListObj.gameObject.SetActive(true);
		EventSaleListObj.gameObject.SetActive(false);

		Set_Category_Quest();

		// For example, a fetch at 10:00 blocks refetching until an entry after 10:05.
		if (RefreshTime.AddMinutes(5) < System.DateTime.Now)
		{
			Send_Get_NewEventInfo();
			Send_Get_EventSaleInfo();
			RefreshTime = System.DateTime.Now;
		}
	}

	void Set_Category_Quest()
	{
		Make_ListQuests();

		ScrollView.RemoveAll();
		// Rows are created by Scroll_Init after a short delay, once RemoveAll has cleared the old
		// ones.
		Invoke("Scroll_Init", 0.01f);

		Debug.Log("ScrollView.Init : " + List_PlayQuests.Count);
	}

	void Scroll_Init()
	{
		ScrollView.Init(List_PlayQuests.Count, Change_QuestData);
		ScrollView.transform.localPosition = Vector3.zero;
		ScrollView.panel.clipOffset = new Vector2(0, 0);
	}	

	public void Change_QuestData(UIListItem item, int index)
	{
		UIScrollItem_Quest uiScrollItem_Quest = item.Target.GetComponent<UIScrollItem_Quest>();
		uiScrollItem_Quest.Set_Data(this, List_PlayQuests[index], index);
	}

	public void OnClick_Toggle_Tap(UIMessage msg)
	{
		Debug.Log("OnClick_Tap : " + msg.Value);
		Current_Tap = msg.Value;

		// Tab 0 shows new events, tab 5 event sales, and every other tab a quest category.
		if (Current_Tap == 0)
		{
			EventListObj.gameObject.SetActive(true);
			QuestListObj.gameObject.SetActive(false);
			EventSaleListObj.gameObject.SetActive(false);

			Set_Category_Event();
		}
		else if (Current_Tap == 5)
		{
			EventListObj.gameObject.SetActive(false);
			QuestListObj.gameObject.SetActive(false);
			EventSaleListObj.gameObject.SetActive(true);

			Set_Category_EventSale();
		}
		else
		{
			EventListObj.gameObject.SetActive(false);
			QuestListObj.gameObject.SetActive(true);
			EventSaleListObj.gameObject.SetActive(false);

			Set_Category_Quest();
		}
	}

	public void Get_Completed_TutorialMission()
	{
		// Claims the first listed quest with an extra argument of 0; the list must not be empty,
		// and this send does not check NetworkStatus.
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Reward_Quest, Result_Network, List_PlayQuests[0].ID, 0);
	}

	void ResetPosition()
	{
		Table.Reposition();
		ScrollView.ResetPosition();
	}	

	void Release_ScrollView()
	{
		List_PlayQuests.Clear();
	}

	void Update_QuestMark()
	{
		// Hides every category mark, then shows the mark of each category holding a quest whose
		// Progress_Count has reached its Target_Count.
		for (int i = 0; i < List_SprQuestMark.Count; i++)
			List_SprQuestMark[i].alpha = 0;

		// Clearing List_PlayQuests here keeps Make_ListQuests from adding rows twice.
		List_PlayQuests.Clear();
		for (int i = 0; i < Document.PlayingData.List_Quests.Count; i++)
		{
			// List_SprQuestMark is indexed by the category value, so it needs a mark for every
			// category in use.
			if (List_SprQuestMark[(int)Document.PlayingData.List_Quests[i].Category].alpha == 1)
				continue;
			if (Document.PlayingData.List_Quests[i].Progress_Count >= Document.PlayingData.List_Quests[i].Target_Count)
				List_SprQuestMark[(int)Document.PlayingData.List_Quests[i].Category].alpha = 1;
		}
	}	

	bool Make_ListQuests()
	{
		Update_QuestMark();

		for (int i = 0; i < Document.PlayingData.List_Quests.Count; i++)
		{
			// Mission_Category values are compared against the tab index, so tabs 1 to 4 each show
			// one category.
			if (Document.PlayingData.List_Quests[i].Category == (Mission_Category)Current_Tap)
			{
				List_PlayQuests.Add(Document.PlayingData.List_Quests[i]);
			}
		}

		List_PlayQuests.Sort(Sort_PlayQuest);

		// True when the count matches the previous build, so the reward reply refreshes rows in
		// place; for example, 6 quests before and after a claim refreshes, while 6 then 5 rebuilds
		// the panel.
		if (List_PlayQuests.Count == Count_Current_Quest)
			return true;

		Count_Current_Quest = List_PlayQuests.Count;
		return false;
	}

	/// <summary>
	/// Orders cleared quests first, then time-limited ones by earliest End_Time, then the rest by
	/// ascending ID.
	/// </summary>
	int Sort_PlayQuest(PlayData_Quest a, PlayData_Quest b)
	{		
		if (a.IsClear && (!b.IsClear))
			return -1;
		if ((!a.IsClear) && b.IsClear)
			return 1;

		if (a.IsTimeLimit && (!b.IsTimeLimit)) return -1;
		if ((!a.IsTimeLimit) && b.IsTimeLimit) return 1;
		if (a.IsTimeLimit && b.IsTimeLimit)
		{
			if (a.End_Time < b.End_Time) return -1;
			if (a.End_Time > b.End_Time) return 1;
		}

		if (a.ID < b.ID) return -1;
		if (a.ID > b.ID) return 1;
		return 0;
	}

	public void Get_RewardQuest(UIScrollItem_Quest item)
	{
		if (NetworkStatus != 0)
			return;

		Current_NetworkQuest = item;

		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Reward_Quest, Result_Network, item.Current_Quest.ID);
	}

	public void Buy_EventSale(PlayData_EventSaleInfo saleInfo)
	{
		if (NetworkStatus != 0)
			return;

		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Buy_EventSale, Result_Network, saleInfo.tbltimesaleIdx);
	}

	public void Get_RewardQuestFacebook(string str)
	{
		// Sends the Facebook reward claim for SelectQuest only when str is exactly "true",
		// otherwise the normal claim; nothing is sent while a reply is pending or no quest is
		// selected.
		if (NetworkStatus == 0 && SelectQuest)
		{
			Current_NetworkQuest = SelectQuest;
			Network_Message_Type netMsg = (str.CompareTo("true") == 0) ? Network_Message_Type.Get_Reward_Quest_Facebook : Network_Message_Type.Get_Reward_Quest;
			NetworkStatus += Manager_Network.Send_NetworkMessage(netMsg, Result_Network, SelectQuest.Current_Quest.ID);
		}
		Debug.Log("[ Get_RewardQuestFacebook : " + str);
	}

	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		// Stops a reply that arrives after this component is destroyed, which Unity's null
		// comparison reports as null.
		if (this.gameObject == null || this == null)
		{
			return;
		}

		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);

		// Failed replies skip all handling but still reduce NetworkStatus at the end.
		if (error < 0)
		{
		}
		else
		{
			if (!quest_id.Equals (string.Empty)) {
				// Tabs 2 and 4 both report DC_Other, and tab 5 reports nothing, though quest_id is
				// cleared on every tab.
				if (Current_Tap == 0) {
					DCTask.begin (quest_id, DCTaskType.DC_Activity);
					DCTask.complete (quest_id);
				} else if (Current_Tap == 1) {
					DCTask.begin (quest_id, DCTaskType.DC_Daily);
					DCTask.complete (quest_id);
				} else if (Current_Tap == 2) {
					DCTask.begin (quest_id, DCTaskType.DC_Other);
					DCTask.complete (quest_id);
				} else if (Current_Tap == 3) {
					DCTask.begin (quest_id, DCTaskType.DC_MainLine);
					DCTask.complete (quest_id);
				} else if (Current_Tap == 4) {
					DCTask.begin (quest_id, DCTaskType.DC_Other);
					DCTask.complete (quest_id);
				}
				quest_id = string.Empty;
			}

			if (msg == Network_Message_Type.Get_Reward_Quest)
			{
				Current_NetworkQuest = null;

				SelectQuest = null;

				// 보상 획득 메시지 보여줌
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_미션_성공));

				if (Make_ListQuests ())
				{
					ScrollView.Refresh_All ();
				} else
				{
					ScrollView.RemoveAll ();
					Invoke ("Scroll_Init", 0.1f);
				}
			}
			else if (Network_Message_Type.Get_Reward_Quest_Facebook == msg)
			{
				Current_NetworkQuest = null;

				SelectQuest = null;

				// 보상 획득 메시지 보여줌
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_미션_성공_2배));

				if (Make_ListQuests())
				{
					ScrollView.Refresh_All();
				}
				else
				{
					ScrollView.RemoveAll();
					Invoke("Scroll_Init", 0.1f);
				}
		
				//메일 새로고침
				HttpClientMgr.Instance.Send_Network_Message(-1,Network_Msg.메일목록);
			}
			else if (Network_Message_Type.Get_New_EvnetReward == msg)
			{
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_뉴이벤트_보상));

				// scrollItemNewEvent is the row recorded by Send_Get_NewEventReward.
				if (scrollItemNewEvent != null)
				{
					scrollItemNewEvent.SetRewardState();
				}
			}
			else if (Network_Message_Type.Buy_EventSale == msg)
			{
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_신비의상점_구매성공));
			}
		}

		NetworkStatus -= nMessageID;
	}

	public override void OnPanel_Exit()
	{
		// Leaving turns on the tab 1 toggle and empties the quest list; the next entry selects tab
		// 3 again.
		Toggle_Taps[1].value = true;
		Release_ScrollView();
		base.OnPanel_Exit();
	}

	public void Set_Category_Event()
	{
		ScrollViewEventGroup.RemoveAll();
		ScrollViewEventGroup.Init(Document.PlayingData.NewEventGroups.Count, Change_EventGroupData);
		ScrollViewEventGroup.transform.localPosition = Vector3.zero;
		ScrollViewEventGroup.panel.clipOffset = new Vector2(0, 0);

		// The group list is built even when empty; the banner and event list are filled from the
		// first group only when one exists.
		if (Document.PlayingData.NewEventGroups.Count < 1)
			return;
		SetEventList(Document.PlayingData.NewEventGroups[0]);
	}

	public void Set_Category_EventSale()
	{
		ScrollViewEventSale.RemoveAll();
		Invoke("Scroll_Init_EventSale", 0.01f);
	}

	public void Scroll_Init_EventSale()
	{
		ScrollViewEventSale.Init(Document.AppData.List_EventSaleInfo.Count, Change_EventSaleData);
		ScrollViewEventSale.transform.localPosition = Vector3.zero;
		ScrollViewEventSale.panel.clipOffset = new Vector2(0, 0);
	}

	public void Change_EventSaleData(UIListItem item, int index)
	{
		UIScrollItem_EventSale uiEventSale = item.Target.GetComponent<UIScrollItem_EventSale>();
		uiEventSale.Set_Data(this, Document.AppData.List_EventSaleInfo[index], index);

		// Shows the Text_default child only when the sale list is empty.
		if (Document.AppData.List_EventSaleInfo.Count == 0)
		{
			ScrollViewEventSale.transform.Find("Text_default").gameObject.SetActive(true);
		}
		else
		{
			ScrollViewEventSale.transform.Find("Text_default").gameObject.SetActive(false);
		}
	}

	public void Change_EventGroupData(UIListItem item, int index)
	{
		UIScrollItem_NewEventButton newEvent = item.Target.GetComponent<UIScrollItem_NewEventButton>();
		newEvent.Set_Data(this, Document.PlayingData.NewEventGroups[index], index);
	}

	public void SetEventList(TableItem_NewEventGroup eventGroup)
	{
		// The banner uses the first event of the group's first entry, so the group needs at least
		// one entry holding an event.
		TableItem_NewEvent TBLeventInfo = eventGroup.EventList[0].Event[0];
		if (TBLeventInfo == null)
			return;

		
		Manager_Icon.Instance.Set_ImageDownload(EventBanner, TBLeventInfo.imageurl, 800, 180);
		EventBannetText1.text = TBLeventInfo.desc1;
		EventBannetText2.text = TBLeventInfo.desc2;
		EventGroup = eventGroup;
	
		ScrollViewEvnetList.RemoveAll();
		ScrollViewEvnetList.Init(EventGroup.EventList.Count, Change_EventListData);
		ScrollViewEvnetList.transform.localPosition = Vector3.zero;
		ScrollViewEvnetList.panel.clipOffset = new Vector2(0, 0);
	}

	public void Change_EventListData(UIListItem item, int index)
	{
		UIScrollItem_NewEventInfo uiNewEvent = item.Target.GetComponent<UIScrollItem_NewEventInfo>();
		uiNewEvent.Set_Data(this, EventGroup.EventList[index], index);
	}

	public void SetRefreshTime()
	{
		// Moves the last fetch time back five minutes; a fetch at 10:00 becomes 9:55, so an entry
		// at 10:02 passes the check and refetches.
		RefreshTime = RefreshTime.AddMinutes(-5);
	}

	public void Send_Get_NewEventInfo()
	{
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_New_EventInfo, Result_Network);
	}

	public void Send_Get_EventSaleInfo()
	{
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_EventSaleInfo, Result_Network);
	}

	public void Send_Get_NewEventReward(UIScrollItem_NewEventInfo scrollItem, int eventid)
	{
		// Remembers the row so a successful reply can call its SetRewardState; this send does not
		// check NetworkStatus.
		scrollItemNewEvent = scrollItem;

		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_New_EvnetReward, Result_Network, eventid);
	}
}
