// Jobs 18 and 19: quests (a claim, a claim after a Facebook share), payment events and the time sale on
// the quest screen; and the mistakes the screen checks (an unfinished quest, an event reward not earned yet,
// a sale with too few gems).
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
	public class QuestTests
	{
		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		// Log in, main menu → Quest (it opens on tab 3, the quests kept over time).
		static string OpenQuests(Play play)
		{
			return play.Run("wait 15", "tap Btn_Next", "wait 10",
				"tap Menu_Quest", "wait 1", "show");
		}

		/// <summary>
		/// For example, Row("ScrollView", 0, "Text_Title", "x") gives "ScrollView/ItemPrefab
		/// 0/Text_Title: x".
		/// </summary>
		static string Row(string list, int i, string label, string text) { return list + "/ItemPrefab " + i + "/" + label + ": " + text; }

		[Fact]
		public void A_finished_quest_is_claimed_its_reward_comes_by_mail_twice_over_after_a_share()
		{
			// A tower clear of 5 finishes the tower quest, which is otherwise unfinished (0 / 5 in
			// the next test).
			using var play = new Play(server => server.Store.Seed["account"]["Max_Clear_Tower"] = 5);
			string before = OpenQuests(play);
			Assert.Contains(Row("ScrollView", 0, "Text_Title", "● 용병 3명 모으기"), before);
			// The next quest in this chain shows "6 / 10", so progress here is capped at the goal
			// of 3.
			Assert.Contains(Row("ScrollView", 0, "Text_Progress", "3 / 3"), before);
			Assert.Contains(Row("ScrollView", 1, "Text_Title", "● 타워 5층 클리어"), before);
			Assert.Contains(Row("ScrollView", 1, "Btn_GetReward/Label", TranslateMessage.Write(Message_Translate.표시_보상받기)), before);

			// Claiming first opens the share popup, and the reward is not paid yet.
			string share = play.Run("tap ScrollView/ItemPrefab 0/Btn_GetReward", "wait 1", "show");
			Assert.Contains("popup: FacebookShare", share);

			// Btn_GetReward in the popup claims without sharing. The claimed quest is replaced by
			// the next in its chain, and the tower quest moves up to row 0.
			string after = play.Run("tap Btn_GetReward", "wait 2", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_미션_성공), after);
			Assert.Contains(Row("ScrollView", 0, "Text_Title", "● 타워 5층 클리어"), after);
			Assert.Contains(Row("ScrollView", 1, "Text_Title", "● 용병 10명 모으기"), after);
			Assert.Contains(Row("ScrollView", 1, "Text_Progress", "6 / 10"), after);
			Assert.DoesNotContain("용병 3명 모으기", after);
			// The reward is mailed with the quest's title as the mail title.
			Assert.Contains(Account(play).Mails.Values, m => (string)m["Title"] == "용병 3명 모으기" && (int)m["Count"] == 500);

			// Shared on Facebook: the platform (not rebuilt) reports the share done, as this test's call delivers it.
			play.Run("tap Button_Yes", "tap ScrollView/ItemPrefab 0/Btn_GetReward", "wait 1", "tap Btn_Share");
			// The result goes in as the string "true", the form the platform callback takes.
			Manager_Platform.Instance.afterFacebook_Share_Request("true");
			string shared = play.Run("wait 2", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_미션_성공_2배), shared);
			Assert.DoesNotContain("타워 5층 클리어", shared);
			Assert.Contains(Account(play).Mails.Values, m => (string)m["Title"] == "타워 5층 클리어" && (int)m["Count"] == 100);
			Assert.DoesNotContain("exception:", before + share + after + shared);
		}

		[Fact]
		public void An_unfinished_quest_cannot_be_claimed()
		{
			// With the default seed, row 1 is the tower quest, at 0 / 5.
			using var play = new Play();
			OpenQuests(play);
			int mails = Account(play).Mails.Count;

			string screen = play.Run("tap ScrollView/ItemPrefab 1/Btn_GetReward", "wait 2", "show");

			// The quest is unchanged, no share popup opened, and no mail arrived.
			Assert.Contains(Row("ScrollView", 1, "Text_Progress", "0 / 5"), screen);
			Assert.Contains(Row("ScrollView", 1, "Btn_GetReward/Label", TranslateMessage.Write(Message_Translate.표시_진행중)), screen);
			Assert.DoesNotContain("popup: FacebookShare", screen);
			Assert.Equal(mails, Account(play).Mails.Count);
		}

		[Fact]
		public void A_time_sale_is_bought_with_gems_and_the_gems_spent_earn_a_payment_event_reward()
		{
			using var play = new Play();
			OpenQuests(play);
			string sale = play.Run("tap Toggle_Taps_5", "wait 1", "show");
			Assert.Contains(Row("ScrollViewEventSale", 0, "Text_Title", "● Gold chest"), sale);
			// The arguments 0 and 2 are the count bought and the count allowed.
			Assert.Contains(Row("ScrollViewEventSale", 0, "Text_LeftCount", TranslateMessage.Format(Message_Translate.표시_신비의상점_구매가능횟수, 0, 2)), sale);
			int gold = Account(play).Int("Gold"), cash = Account(play).Int("Cash");

			string bought = play.Run("tap ScrollViewEventSale/ItemPrefab 0/Btn_Buy", "wait 2", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_신비의상점_구매성공), bought);
			Assert.Contains(Row("ScrollViewEventSale", 0, "Text_LeftCount", TranslateMessage.Format(Message_Translate.표시_신비의상점_구매가능횟수, 1, 2)), bought);
			// The expected text uses the same thousands grouping as the screen: for example, 20000
			// more gold shows as "20,000" more.
			Assert.Contains(string.Format("Text_Gold: {0:#,###,##0}", gold + 20000), bought);
			// The sale costs 50 gems.
			Assert.Equal(cash - 50, Account(play).Int("Cash"));

			// The events are fetched on the screen's first opening of a run: the next run shows the 50 gems spent.
			play.Restart();
			OpenQuests(play);
			string events = play.Run("tap Toggle_Taps_0", "wait 1", "show");
			Assert.Contains(Row("ScrollViewEventGroup", 0, "Text_Title", "Gem festival"), events);
			// The 50 gems from the last run have reached the first event, which is now claimable
			// while the second is still in progress.
			Assert.Contains(Row("ScrollViewEvnetList", 0, "Text_ProgressBar", "50/99"), events);
			Assert.Contains(Row("ScrollViewEvnetList", 0, "Btn_Reward/Label", TranslateMessage.Write(Message_Translate.표시_뉴이벤트_수령가능)), events);
			Assert.Contains(Row("ScrollViewEvnetList", 1, "Btn_Reward/Label", TranslateMessage.Write(Message_Translate.표시_뉴이벤트_진행중)), events);

			string reward = play.Run("tap ScrollViewEvnetList/ItemPrefab 0/Btn_Reward", "wait 2", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_뉴이벤트_보상), reward);
			Assert.Contains(Row("ScrollViewEvnetList", 0, "Btn_Reward/Label", TranslateMessage.Write(Message_Translate.표시_뉴이벤트_이미수령)), reward);
			// "PacakageType" is the mail key as the store spells it. Each reward item arrives as
			// its own mail.
			Assert.Contains(Account(play).Mails.Values, m => (int)m["PacakageType"] == (int)Item_Type.Gold && (int)m["Count"] == 5000);
			Assert.Contains(Account(play).Mails.Values, m => (int)m["PacakageType"] == (int)Item_Type.Ticket && (int)m["Count"] == 2);
			Assert.DoesNotContain("exception:", sale + bought + events + reward);
		}

		[Fact]
		public void An_event_reward_not_earned_cannot_be_claimed_and_a_sale_needs_enough_gems()
		{
			// 20 Cash and 20 FreeCash, so the Cash alone is short of the sale's 50 gems, and no
			// gems have yet been spent for the first event.
			using var play = new Play(server => { server.Store.Seed["account"]["user"]["Cash"] = 20; server.Store.Seed["account"]["user"]["FreeCash"] = 20; });
			OpenQuests(play);
			string events = play.Run("tap Toggle_Taps_0", "wait 1", "tap ScrollViewEvnetList/ItemPrefab 0/Btn_Reward", "wait 1", "show");
			Assert.Contains(Row("ScrollViewEvnetList", 0, "Btn_Reward/Label", TranslateMessage.Write(Message_Translate.표시_뉴이벤트_진행중)), events);
			// A reward not earned opens no message popup at all.
			Assert.DoesNotContain("popup: Normal", events);

			int mails = Account(play).Mails.Count;
			string sale = play.Run("tap Toggle_Taps_5", "wait 1",
				"tap ScrollViewEventSale/ItemPrefab 0/Btn_Buy", "wait 2", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_NotEnoughGem), sale);
			Assert.Equal(20, Account(play).Int("Cash"));
			// A refused sale takes no gems and sends no mail.
			Assert.Equal(mails, Account(play).Mails.Count);
		}
	}
}
