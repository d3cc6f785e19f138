// Job 14, friends: a request seen by the other player, accepted, energy sent by mail, the friend deleted; and the
// mistakes the friend screen checks (a name too short to search, energy twice a day, a full friend list).
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
	public class FriendTests
	{
		static readonly string[] LogIn = { "wait 15", "call Control_Title.OnClick_MainMenu", "wait 10" };

		// Main menu → Friend, then the tab given (Friend_List_Type: 0 friends, 2 requests received, 3 recommended, 4 search).
		static string[] OpenTab(Friend_List_Type tab)
		{
			return new[] { "call Manager_MainMenu.OnClick_ChangeMenu " + (int)MainMenu_Menu.Friend, "wait 1",
				"call UIControl_0400_Friend.OnClick_Toggle_Tap " + (int)tab, "wait 1", "show" };
		}

		static string Row(Friend_List_Type tab, string part) { return "ScrollList_FriendList_" + (int)tab + "/ItemPrefab 0/" + part; }

		static Account Named(Play play, string name) { return play.Server.Store.Accounts.Values.Single(a => a.Name == name); }

		[Fact]
		public void A_request_is_seen_by_the_other_player_accepting_makes_friends_who_send_energy_and_can_delete()
		{
			// This device is Mina's; the second device, logging in after her, is the seed's Tester.
			using var play = new Play(server => server.Store.Seed["account"]["user"]["UserName"] = "Mina");
			play.Run(LogIn);
			play.Server.Store.Seed["account"]["user"]["UserName"] = "Tester";
			play.Restart("tester");
			play.Run(LogIn);

			string recommended = play.Run(OpenTab(Friend_List_Type.Recommend));
			System.Console.WriteLine(recommended + string.Join(",", play.Server.Store.Accounts.Values.Select(a => a.Name + a.Uuid)));
			Assert.Contains(Row(Friend_List_Type.Recommend, "Text_UserName: Mina"), recommended);
			string sent = play.Run("tap " + Row(Friend_List_Type.Recommend, "Btn_Friends_0"), "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_친구신청_성공), sent);
			Assert.Contains(Row(Friend_List_Type.Recommend, "Btn_Friends_0/Label: ") + TranslateMessage.Write(Message_Translate.표시_신청완료), sent);

			play.Restart();
			play.Run(LogIn);
			Account mina = Named(play, "Mina"), tester = Named(play, "Tester");
			string requests = play.Run(OpenTab(Friend_List_Type.Request));
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구신청_건, 1), requests);
			Assert.Contains(Row(Friend_List_Type.Request, "Text_UserName: Tester"), requests);

			string accepted = play.Run("tap " + Row(Friend_List_Type.Request, "Btn_Friends_1"), "wait 1", "show",
				"call UIControl_0400_Friend.OnClick_Toggle_Tap " + (int)Friend_List_Type.List, "wait 1", "show");
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구신청_건, 0), accepted);
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구목록, 1, 50), accepted);
			Assert.Contains(Row(Friend_List_Type.List, "Text_UserName: Tester"), accepted);
			Assert.Contains(tester.UserIdx, mina.FriendIds);
			Assert.Contains(mina.UserIdx, tester.FriendIds);

			string energy = play.Run("tap " + Row(Friend_List_Type.List, "Btn_Friends_1"), "wait 1", "show");
			Assert.DoesNotContain(Row(Friend_List_Type.List, "Btn_Friends_1/Label: ") + TranslateMessage.Write(Message_Translate.표시_애너지보내기), energy);
			Assert.Contains(tester.Mails.Values, m => (int)m["Send_UserID"] == mina.UserIdx && (int)m["PacakageType"] == (int)Item_Type.Energy);

			string deleted = play.Run("tap " + Row(Friend_List_Type.List, "Btn_Friends_0"), "wait 0.5", "show", "tap Button_Yes", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.질답_친구_삭제), deleted);
			Assert.Contains("Text_FriendCount: " + TranslateMessage.Format(Message_Translate.표시_친구목록, 0, 50), deleted);
			Assert.Empty(mina.FriendIds);
			Assert.Empty(tester.FriendIds);
			Assert.DoesNotContain("exception:", recommended + sent + requests + accepted + energy + deleted);
		}

		[Fact]
		public void A_short_name_is_not_searched_energy_goes_once_a_day_and_a_full_list_takes_no_friend()
		{
			using var play = new Play(server =>
			{
				server.Store.Seed["friends"]["max_friends"] = 1;
				foreach (string name in new[] { "Mina", "Jun" }) server.Store.Create(name).User["UserName"] = name;
			});
			play.Run(LogIn);
			Account mina = Named(play, "Mina"), jun = Named(play, "Jun"), tester = Named(play, "Tester");
			tester.FriendIds.Add(mina.UserIdx);
			mina.FriendIds.Add(tester.UserIdx);
			jun.InviteIds.Add(tester.UserIdx);
			tester.RequestIds.Add(jun.UserIdx);
			play.Restart();
			play.Run(LogIn);

			play.Run(OpenTab(Friend_List_Type.List));
			string twice = play.Run("tap " + Row(Friend_List_Type.List, "Btn_Friends_1"), "wait 1", "tap " + Row(Friend_List_Type.List, "Btn_Friends_1"), "wait 1", "show");
			string again = TranslateMessage.Format(Message_Translate.표시_애너지_재전송_시간, "");
			Assert.Contains("Label_MainDescription: " + again, twice);
			Assert.Single(mina.Mails.Values, m => (int)m["Send_UserID"] == tester.UserIdx);

			string full = play.Run("call UIPopup.OnClick_Yes", "wait 0.5", "call UIControl_0400_Friend.OnClick_Toggle_Tap " + (int)Friend_List_Type.Request, "wait 1",
				"tap " + Row(Friend_List_Type.Request, "Btn_Friends_1"), "wait 1", "show");
			Assert.Contains("Label_MainDescription: your friend list is full", full);
			Assert.Contains(Row(Friend_List_Type.Request, "Text_UserName: Jun"), full);
			Assert.DoesNotContain(jun.UserIdx, tester.FriendIds);

			string search = play.Run("call UIPopup.OnClick_Yes", "wait 0.5", "call UIControl_0400_Friend.OnClick_Toggle_Tap " + (int)Friend_List_Type.Find, "wait 1",
				"type Input_Search Ju", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_친구검색조건), search);
			Assert.DoesNotContain(Row(Friend_List_Type.Find, "Text_UserName"), search);
			Assert.DoesNotContain("exception:", twice + full + search);
		}
	}
}
