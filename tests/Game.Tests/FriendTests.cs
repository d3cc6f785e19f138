// Job 14, friends: a request seen by the other player, accepted, energy sent by mail, the friend deleted; and the
// mistakes the friend screen checks (a name too short to search, energy twice a day, a full friend list).
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
	public class FriendTests
	{
		static readonly string[] LogIn = { "wait 15", "tap Btn_Next", "wait 10" };

		// Runs the lines, lets the friend screen's requests come back and its list be rebuilt, and shows the screen.
		static string Do(Play play, params string[] lines)
		{
			string seen = play.Run(lines) + play.Run("wait 0.2");
			// A closed friend screen also counts as done, so the wait also ends when a tap closed
			// the screen.
			play.WaitFor(() => UnityEngine.Object.FindObjectOfType<UIControl_0400_Friend>() is var f && (f == null || f.NetworkStatus == 0));
			return seen + play.Run("wait 0.5", "show");
		}

		static string Tab(Friend_List_Type tab) { return "tap Tab_" + tab; }

		// Main menu → Friend, then the tab given (Friend_List_Type: 0 friends, 2 requests received, 3 recommended, 4 search).
		static string OpenTab(Play play, Friend_List_Type tab)
		{
			return Do(play, "tap Menu_Friend", "wait 0.5", Tab(tab));
		}

		/// <summary>
		/// The first row of a tab's list: Row(Recommend, "Btn_Friends_0") gives
		/// "ScrollList_FriendList_3/ItemPrefab 0/Btn_Friends_0".
		/// </summary>
		static string Row(Friend_List_Type tab, string part) { return "ScrollList_FriendList_" + (int)tab + "/ItemPrefab 0/" + part; }

		static Account Named(Play play, string name) { return play.Server.Store.Accounts.Values.Single(a => a.Name == name); }

		[Fact]
		public void A_request_is_seen_by_the_other_player_accepting_makes_friends_who_send_energy_and_can_delete()
		{
			// This device is Mina's; the second device, logging in after her, is the seed's Tester.
			using var play = new Play(server => server.Store.Seed["account"]["user"]["UserName"] = "Mina");
			play.Run(LogIn);
			// Changed before the second device logs in, so the account it makes is named Tester.
			play.Server.Store.Seed["account"]["user"]["UserName"] = "Tester";
			play.Restart("tester");
			play.Run(LogIn);

			string recommended = OpenTab(play, Friend_List_Type.Recommend);
			Assert.Contains(Row(Friend_List_Type.Recommend, "Text_UserName: Mina"), recommended);
			string sent = Do(play, "tap " + Row(Friend_List_Type.Recommend, "Btn_Friends_0"));
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_친구신청_성공), sent);
			Assert.Contains(Row(Friend_List_Type.Recommend, "Btn_Friends_0/Label: ") + TranslateMessage.Write(Message_Translate.표시_신청완료), sent);

			// Back on the first device, which logs in as Mina again.
			play.Restart();
			play.Run(LogIn);
			Account mina = Named(play, "Mina"), tester = Named(play, "Tester");
			string requests = OpenTab(play, Friend_List_Type.Request);
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구신청_건, 1), requests);
			Assert.Contains(Row(Friend_List_Type.Request, "Text_UserName: Tester"), requests);

			string accepted = Do(play, "tap " + Row(Friend_List_Type.Request, "Btn_Friends_1")) + Do(play, Tab(Friend_List_Type.List));
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구신청_건, 0), accepted);
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구목록, 1, 50), accepted);
			Assert.Contains(Row(Friend_List_Type.List, "Text_UserName: Tester"), accepted);

			string energy = Do(play, "tap " + Row(Friend_List_Type.List, "Btn_Friends_1"));
			// After sending, the button no longer offers to send energy.
			Assert.DoesNotContain(Row(Friend_List_Type.List, "Btn_Friends_1/Label: ") + TranslateMessage.Write(Message_Translate.표시_애너지보내기), energy);
			Assert.Contains(tester.Mails.Values, m => (int)m["Send_UserID"] == mina.UserIdx && (int)m["PacakageType"] == (int)Item_Type.Energy);

			// The delete tap asks first, and Button_Yes confirms it.
			string deleted = play.Run("tap " + Row(Friend_List_Type.List, "Btn_Friends_0"), "wait 0.5", "show") + Do(play, "tap Button_Yes");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.질답_친구_삭제), deleted);
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구목록, 0, 50), deleted);
			Assert.DoesNotContain("exception:", recommended + sent + requests + accepted + energy + deleted);
		}

		[Fact]
		public void A_short_name_is_not_searched_energy_goes_once_a_day_and_a_full_list_takes_no_friend()
		{
			using var play = new Play(server =>
			{
				// One friend fills the list, so with Mina already a friend, Jun's request cannot
				// be accepted.
				server.Store.Seed["friends"]["max_friends"] = 1;
				foreach (string name in new[] { "Mina", "Jun" }) server.Store.Create(name).User["UserName"] = name;
			});
			play.Run(LogIn);
			Account mina = Named(play, "Mina"), jun = Named(play, "Jun"), tester = Named(play, "Tester");
			// Both sides of each link are written straight into the store; the restart makes the
			// client read them at login.
			tester.FriendIds.Add(mina.UserIdx);
			mina.FriendIds.Add(tester.UserIdx);
			jun.InviteIds.Add(tester.UserIdx);
			tester.RequestIds.Add(jun.UserIdx);
			play.Restart();
			play.Run(LogIn);

			OpenTab(play, Friend_List_Type.List);
			string twice = Do(play, "tap " + Row(Friend_List_Type.List, "Btn_Friends_1")) + Do(play, "tap " + Row(Friend_List_Type.List, "Btn_Friends_1"));
			string again = TranslateMessage.Format(Message_Translate.표시_애너지_재전송_시간, "");
			Assert.Contains("Label_MainDescription: " + again, twice);
			// The second tap sent no second mail.
			Assert.Single(mina.Mails.Values, m => (int)m["Send_UserID"] == tester.UserIdx);

			// Button_Yes closes the earlier alert.
			string full = Do(play, "tap Button_Yes", "wait 0.5", Tab(Friend_List_Type.Request)) + Do(play, "tap " + Row(Friend_List_Type.Request, "Btn_Friends_1"));
			Assert.Contains("Label_MainDescription: your friend list is full", full);
			Assert.Contains(Row(Friend_List_Type.Request, "Text_UserName: Jun"), full);
			Assert.DoesNotContain(jun.UserIdx, tester.FriendIds);

			// Two letters are too short to search, so no row is listed.
			string search = Do(play, "tap Button_Yes", "wait 0.5", Tab(Friend_List_Type.Find), "wait 0.5", "type Input_Search Ju");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_친구검색조건), search);
			Assert.DoesNotContain(Row(Friend_List_Type.Find, "Text_UserName"), search);
			Assert.DoesNotContain("exception:", twice + full + search);
		}
	}
}
