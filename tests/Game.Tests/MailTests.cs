// Jobs 13, 35-37: the mailbox (one attachment, a whole tab, the news tab), the attendance calendar with
// the daily VIP reward, the event banners and the event shop, and the information popups of the main
// screen; and the mistakes the mailbox checks (taking all of an empty tab, a hero with no hero slot free).
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class MailTests
	{
		/// <summary>
		/// This does not call Play.Cleared. Null mails keep the seed's own mailbox; an empty array
		/// empties it.
		/// </summary>
		static Play NewPlay(JArray mails = null)
		{
			return new Play(server =>
			{
				server.Store.Seed["account"]["user"]["Gold"] = 10000;
				if (mails != null) server.Store.Seed["account"]["mails"] = mails;
			});
		}

		static JObject Mail(string title, Item_Type type, int itemIndex, int count)
		{
			// Every mail here has UseType 10 and keeps for 7 days. Gold and honor mails pass
			// ItemIndex -1.
			return new JObject { ["Send_UserName"] = "GM", ["Title"] = title, ["Description"] = title + " for you", ["UseType"] = 10,
				["PacakageType"] = (int)type, ["ItemIndex"] = itemIndex, ["Count"] = count, ["SaveDays"] = 7 };
		}

		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		// Log in, main menu → Mail, then the tab given (0 news, 1 energy and tickets, 2 gold and gems, 3 heroes and equipment, 4 the rest).
		static string OpenMail(Play play, int tab)
		{
			return play.Run("wait 15", "tap Btn_Next", "wait 10",
				"tap Menu_Mail", "wait 1",
				"tap Mail/Toggle_Taps_" + tab, "wait 1", "show");
		}

		[Fact]
		public void Taking_an_attachment_gives_its_gold_or_hero_and_the_mail_leaves_the_box()
		{
			using var play = NewPlay(new JArray(Mail("Gold", Item_Type.Gold, -1, 1000), Mail("Hero", Item_Type.Hero, 450, 1)));
			string gold = OpenMail(play, 2);
			// The expected text holds a backslash and an n, not a line break.
			Assert.Contains("ScrollView_Mails_2/MailItem_000/Text_Title: [B6FF63]From. GM\\n[FFFFFF]Gold", gold);
			Assert.Contains("ScrollView_Mails_2/MailItem_000/Text_RewardCount: x1000", gold);
			Assert.Contains("Text_Gold: 10,000", gold);

			string after = play.Run("tap ScrollView_Mails_2/MailItem_000/Btn_GetReward", "wait 2", "show");

			// 10,000 plus the 1,000 attached.
			Assert.Contains("Text_Gold: 11,000", after);
			Assert.DoesNotContain("[FFFFFF]Gold", after);
			// The mail is gone from the server, not only from the list.
			Assert.DoesNotContain(Account(play).Mails.Values, m => (string)m["Title"] == "Gold");

			string hero = play.Run("tap Mail/Toggle_Taps_3", "wait 1", "tap ScrollView_Mails_3/MailItem_000/Btn_GetReward", "wait 2", "show");

			Assert.Contains("popup: GetHero", hero);
			Assert.Contains("Text_Decription: " + TranslateMessage.Format(Message_Translate.Info_GetHero_Success, Document.Get_HashText_Name(Document.Data.Get_UnitData(450))), hero);
			Assert.DoesNotContain(Account(play).Mails.Values, m => (string)m["Title"] == "Hero");
			// One check over all three dumps covers every step.
			Assert.DoesNotContain("exception:", gold + after + hero);
		}

		[Fact]
		public void Taking_all_of_a_tab_gives_every_mail_of_it_and_an_empty_tab_takes_nothing()
		{
			// Both attachments are honor, so taking all adds 20 + 5 = 25.
			using var play = NewPlay(new JArray(Mail("Honor", Item_Type.Honor, -1, 20), Mail("Medal", Item_Type.Honor, -1, 5)));
			OpenMail(play, 4);
			int honor = Account(play).Int("HonorPoint");

			// Taking all works only on the open tab, tab 4.
			string all = play.Run("tap Mail/Btn_Read_All_Mail", "wait 2", "show");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_AcceptMail_ETC), all);
			Assert.Contains("Text_Empty: " + TranslateMessage.Write(Message_Translate.Info_EmptyMail), all);
			Assert.Equal(honor + 25, Account(play).Int("HonorPoint"));

			// Nothing left on the tab: the button is off and no request goes out.
			string again = play.Run("tap Button_Yes", "wait 1", "tap Mail/Btn_Read_All_Mail", "wait 2", "show");

			Assert.DoesNotContain("popup: Normal", again);
			Assert.Equal(honor + 25, Account(play).Int("HonorPoint"));
		}

		[Fact]
		public void A_hero_mail_with_the_hero_inventory_full_offers_more_slots_and_stays()
		{
			using var play = new Play(server =>
			{
				JToken account = server.Store.Seed["account"];
				// The hero slots equal the heroes held, so the inventory is full before the hero
				// mail is opened.
				account["user"]["Default_HeroInventorySize"] = ((JArray)account["heroes"]).Count;
				account["mails"] = new JArray(Mail("Hero", Item_Type.Hero, 450, 1));
			});
			OpenMail(play, 3);
			int heroes = Account(play).Heroes.Count;

			string screen = play.Run("tap ScrollView_Mails_3/MailItem_000/Btn_GetReward", "wait 2", "show");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand), screen);
			// After the refusal the mail still lists on its tab.
			Assert.Contains("ScrollView_Mails_3/MailItem_000/Text_Title: [B6FF63]From. GM\\n[FFFFFF]Hero", screen);
			Assert.Equal(heroes, Account(play).Heroes.Count);
			Assert.Contains(Account(play).Mails.Values, m => (string)m["Title"] == "Hero");
		}

		[Fact]
		public void The_news_tab_lists_the_news_notices()
		{
			// The start and end times put the present inside the notice's window, so the news tab
			// shows it.
			using var play = new Play(server => server.Store.Seed["notices"]["90"] = new JObject { ["ID"] = 90, ["Ordre"] = 9, ["Title"] = "Patch",
				["Description"] = "Version 1.1 is out.", ["LinkUrl"] = "", ["ImageUrl"] = "", ["IsUrl"] = false, ["Type"] = (int)Notice_Type.News,
				["StartTime"] = "2015-01-01 00:00:00", ["EndTime"] = "2099-12-31 23:59:59" });
			string screen = OpenMail(play, 0);

			Assert.Contains("Text_Description: Version 1.1 is out.", screen);
			Assert.Contains("Text_LeftTime: 2015.01.01 ~ 2099.12.31", screen);
		}

		static JObject Notice(int id, string title, string description, Notice_Type type)
		{
			return new JObject { ["ID"] = id, ["Ordre"] = id, ["Title"] = title, ["Description"] = description, ["LinkUrl"] = "", ["ImageUrl"] = "",
				["IsUrl"] = false, ["Type"] = (int)type, ["StartTime"] = "2015-01-01 00:00:00", ["EndTime"] = "2099-12-31 23:59:59" };
		}

		[Fact]
		public void The_event_banners_page_left_and_right_and_the_event_shop_can_be_hidden_for_the_day()
		{
			using var play = new Play(server =>
			{
				var notices = (JObject)server.Store.Seed["notices"];
				// A second Main_Popup notice next to the seed's, so there are at least two banners
				// to page through.
				notices["50"] = Notice(50, "Second event", "Another event.", Notice_Type.Main_Popup);
			});
			play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Btn_Close", "wait 1");
			int banners = UnityEngine.Object.FindObjectOfType<UIPopup_Contents_Event>().List_Notices.Count;
			Assert.True(banners >= 2);

			// banners - 1 taps to the right go from the first banner to the last.
			string last = play.Run(Enumerable.Repeat("tap Btn_Right", banners - 1).Concat(new[] { "wait 1", "show" }).ToArray());
			Assert.Contains("popup: Notice", last);
			Assert.Contains("Text_Title: Second event", last);
			// On the last banner the right button is off, and one tap left leaves it.
			Assert.False(UnityEngine.Object.FindObjectOfType<UIPopup_Contents_Event>().Btn_Right.isEnabled);
			Assert.DoesNotContain("Text_Title: Second event", play.Run("tap Btn_Left", "wait 1", "show"));

			// Btn_DontShow before closing makes the event shop ask. Its Yes sets
			// DontShowEventShop.
			string shop = play.Run("tap Btn_Close", "wait 2", "tap Btn_DontShow",
				"tap Btn_Close", "wait 1", "show");
			Assert.Contains("popup: EventShop", shop);
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_이벤트팝업_종료), shop);

			string closed = play.Run("tap Button_Yes", "wait 1", "show");
			Assert.DoesNotContain("popup: EventShop", closed);
			Assert.True(Document.UserData.DontShowEventShop);
		}

		[Fact]
		public void The_calendar_shows_the_months_rewards_and_the_day_attended_whose_reward_came_by_mail()
		{
			// An empty mailbox, so any mail found afterwards came with the login.
			using var play = NewPlay(new JArray());
			// VipNext then VipPre returns to VIP 0's rewards.
			string screen = play.Run("wait 15", "tap Btn_Next", "wait 10",
				"tap Btn_Calendar", "wait 2", "tap Btn_VipNext", "tap Btn_VipPre", "show");

			Assert.Contains("popup: Calendar", screen);
			Assert.Contains("List_CalendarItem_0/Label_Day: " + TranslateMessage.Format(Message_Translate.Info_AttendanceCount, 1), screen);
			Assert.Contains("List_CalendarItem_0/Label_Reward: x500", screen);
			Assert.Contains("List_CalendarItem_1/Label_Reward: x5", screen);
			Assert.Contains("Label_VipIndex: VIP 0", screen);
			Assert.Contains("List_DailyVipReward_0/Body/Label_Reward: x5", screen);
			Assert.DoesNotContain("List_DailyVipReward_1/", screen);   // VIP 1's second reward, hidden again
			var calendar = UnityEngine.Object.FindObjectOfType<UIPopup_Contents_Calendar>();
			// Only the first calendar day is checked as attended.
			Assert.True(calendar.List_CalendarItem[0].Checkmark.activeSelf);
			Assert.False(calendar.List_CalendarItem[1].Checkmark.activeSelf);
			// day 1 attended: its reward and the VIP 0 daily reward wait in the mailbox
			Assert.Equal(1, Account(play).Int("AttendanceCount"));
			// Day 1 gives 500 and VIP 0's daily reward gives 5, both as Login_Attend_Mail mails.
			Assert.Contains(Account(play).Mails.Values, m => (int)m["UseType"] == (int)ResourceUse_Type.Login_Attend_Mail && (int)m["Count"] == 500);
			Assert.Contains(Account(play).Mails.Values, m => (int)m["UseType"] == (int)ResourceUse_Type.Login_Attend_Mail && (int)m["Count"] == 5);
		}

		[Fact]
		public void The_main_screen_shows_vip_perks_the_daily_events_and_the_buffs()
		{
			using var play = NewPlay();
			play.Run("wait 15", "tap Btn_Next", "wait 10");

			// One Btn_Next moves the VIP page from 0 to 1.
			string vip = play.Run("tap Btn_VipInfo", "wait 1", "tap Btn_Next", "wait 1", "show");
			Assert.Contains("popup: VipInfo", vip);
			Assert.Contains("Label_VipIndex: 1", vip);
			Assert.Contains("Label_VipInfo: " + TranslateMessage.Format(Message_Translate.VIP_GoldAdd, 5), vip);
			Assert.Contains("List_UI_VipReward_0/Label_RewardCount: x50", vip);
			// Seven more pages reach VIP 8.
			string last = play.Run(Enumerable.Repeat("tap Btn_Next", 7).Concat(new[] { "wait 1", "show" }).ToArray());
			Assert.Contains("Label_VipIndex: 8", last);
			Assert.Contains("List_UI_VipReward_0/Label_RewardCount: x400", last);

			string events = play.Run("tap Btn_Close", "wait 1", "tap Btn_Event", "wait 1", "show");
			Assert.Contains("popup: DailyEvent", events);
			Assert.Contains("Text_Title: Gold weekend", events);
			Assert.Contains("Text_Count: 50%", events);

			string buff = play.Run("tap Btn_UserBuff", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_NoBuff), buff);
			// One check over all four dumps covers every popup.
			Assert.DoesNotContain("exception:", vip + last + events + buff);
		}
	}
}
