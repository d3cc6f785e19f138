// Jobs 26, 27, 38, 39: the tour (a hero sent exploring, its reward collected when the time is over),
// the world ranking, the hero collection and the heroes of the main screen (tapped, dragged); and the
// mistakes the tour checks (collecting before the time is over, a hero already on tour).
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class TourTests
	{
		// The seed account with the tour open (world 0 stage 6 cleared) and two tour slots.
		static Play NewPlay()
		{
			return new Play(server =>
			{
				server.Store.Seed["account"]["user"]["Max_Clear_Stage"] = 6;
				server.Store.Seed["account"]["user"]["Max_Tour"] = 2;
			});
		}

		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		// The fourth hero of the seed (Hero_Index 450, grade 2), not in the team.
		static JObject Hero(Play play) { return Account(play).Heroes.Values.Single(h => (int)h["Hero_Index"] == 450); }

		// Logs in, opens the world map and its tour button, picks the fourth hero for the first slot and sends it.
		static string SendHero(Play play)
		{
			play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Menu_Game_Single", "wait 2");
			return play.Run("tap Btn_Mode_2", "wait 3", "tap partyview_item_003", "tap List_Tours_0/Btn_Tour", "wait 3", "show");
		}

		[Fact]
		public void A_hero_sent_on_tour_comes_back_when_the_time_is_over_with_experience_and_an_item()
		{
			using var play = NewPlay();
			string sent = SendHero(play);
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_탐험_시작), sent);
			// Four hours less the seconds gone (the device's clock is set by the server's to the second).
			JObject tour = Account(play).Tours[0];
			Assert.Equal(240, (System.DateTime.Parse((string)tour["End_Time"]) - System.DateTime.Parse((string)tour["Start_Time"])).TotalMinutes);
			Assert.Contains(new[] { 239.5, 240.1 }, m => sent.Contains("List_Tours_0/Text_LeftTime: " + Util.TimeToLeft_Format(System.DateTime.Now.AddMinutes(m))));
			Assert.Contains("Text_Gold: 6,000", sent);
			Assert.Equal((int)Status_TableItem.JobProcessing, (int)Hero(play)["Status"]);
			int items = Account(play).Items.Count;

			// Four hours on, the tour screen shows the slot done; its button collects.
			play.Server.TimeOffset = System.TimeSpan.FromMinutes(241);
			string done = play.Run("tap Btn_BackStep", "tap Btn_Mode_2", "wait 3", "show");
			Assert.Contains("List_Tours_0/Btn_Tour/Label: " + TranslateMessage.Write(Message_Translate.표시_탐험_완료), done);
			string result = play.Run("tap List_Tours_0/Btn_Tour", "wait 3", "show");

			Assert.Contains("popup: TourResult", result);
			Assert.Contains("Text_Exp: EXP : 300", result);
			Assert.Contains("Items_0/Text_ItemName: " + Document.Get_HashText_Name(Document.Data.List_EquipItemData[1]), result);
			Assert.Equal((int)Status_TableItem.Enable, (int)Hero(play)["Status"]);
			Assert.Equal(300, (int)Hero(play)["TotalExp"]);
			Assert.Equal(items + 1, Account(play).Items.Count);
			Assert.DoesNotContain("exception:", result);

			// Back from the result the slot takes a hero again.
			string again = play.Run("tap Btn_Close", "wait 1", "show");
			Assert.Contains("List_Tours_0/Btn_Tour/Label: " + TranslateMessage.Write(Message_Translate.표시_탐험), again);
		}

		[Fact]
		public void A_tour_cannot_be_collected_early_nor_its_hero_sent_on_a_second_one()
		{
			using var play = NewPlay();
			SendHero(play);

			// Under way the slot shows its time left and no button to collect.
			Assert.Contains("error: no active object List_Tours_0/Btn_Tour", play.Run("tap List_Tours_0/Btn_Tour"));
			int items = Account(play).Items.Count;
			// Even its button's handler sends nothing while the tour is under way.
			UnityEngine.Object.FindObjectsOfType<UIItem_Tour>().Single(t => t.Slot_Index == 0).OnClick_Tour();
			Assert.DoesNotContain("exception:", play.Run("wait 2", "show"));
			Assert.Equal((int)Tour_Status.Process, (int)Account(play).Tours[0]["TourStatus"]);
			Assert.Equal(items, Account(play).Items.Count);

			// The hero on tour does not go to the second slot.
			string second = play.Run("tap List_Tours_1/Btn_This", "tap partyview_item_003", "wait 1", "show");
			Assert.Contains("List_Tours_1/Text_Description: " + TranslateMessage.Format(Message_Translate.표시_용암탐험, 240), second);
			Assert.Contains("List_Tours_1/Spr_Cost/Text_Cost: 0", second);
			Assert.Equal(1, Account(play).Tours.Values.Count(t => (int)t["TourStatus"] == (int)Tour_Status.Process));
			Assert.Equal(6000, Account(play).Int("Gold"));
		}

		[Fact]
		public void The_world_ranking_ranks_the_stored_accounts_with_the_reward_ranges_on_entry_and_from_its_button()
		{
			Account rival = null;
			using var play = new Play(server =>
			{
				server.Store.Seed["account"]["burn_point"] = 700;
				rival = server.Store.Create("rival-device");
				rival.User["UserName"] = "Rival";
				rival.BurnPoint = 1500;
			});
			string entry = play.Run("wait 15", "tap Btn_Next", "wait 10", "show");

			Assert.Contains("popup: WorldRanking", entry);
			Assert.Contains("Text_MyRankingInfo: " + TranslateMessage.Format(Message_Translate.표시_월드랭킹_내정보, 2, 700), entry);
			Assert.Contains("ScrollView_Ranking/ItemPrefab 0/Text_Name: Rival", entry);
			Assert.Contains("ScrollView_Ranking/ItemPrefab 0/Text_Point: 1,500 Pt", entry);
			Assert.Contains("ScrollView_Ranking/ItemPrefab 1/Text_Name: Tester", entry);
			Assert.Contains("ScrollView_Ranking/ItemPrefab 1/Text_Rank: " + TranslateMessage.Format(Message_Translate.표시_위, 2), entry);
			Assert.Contains("ScrollView_Reward/ItemPrefab 1/Text_Title: " + string.Format(TranslateMessage.Write(Message_Translate.표시_길드점령전_보상3), 2, 10), entry);
			Assert.Contains("ScrollView_Reward/ItemPrefab 1/Text_Count: x 200", entry);

			// Closed, it opens again from the main screen's button with the ranking of now.
			play.Run("tap Popup_003_PopupContents_WorldRanking(Clone)/Btn_Close", "wait 1");
			Assert.DoesNotContain("popup: WorldRanking", play.Run("show"));
			play.Server.Store.ById(play.Server.Store.Accounts.Keys.Max()).BurnPoint = 2000;
			string again = play.Run("tap Btn_WorldRanking", "wait 2", "show");
			Assert.Contains("popup: WorldRanking", again);
			Assert.Contains("Text_MyRankingInfo: " + TranslateMessage.Format(Message_Translate.표시_월드랭킹_내정보, 1, 2000), again);
			Assert.Contains("ScrollView_Ranking/ItemPrefab 1/Text_Name: Rival", again);
		}

		[Fact]
		public void The_collection_shows_every_hero_of_a_grade_owned_or_not_with_its_skills_and_the_recruit_shops_previews()
		{
			using var play = new Play(Play.Cleared);
			string grade1 = play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Menu_Collection", "wait 2", "show");
			var heroes = Document.Data.List_DataUnits.Where(u => u.Grade == 1 && u.Hero_Index < 8000 && u.UseVersion <= Document.ServerData.Version_Hero).ToList();
			for (int i = 0; i < heroes.Count; i++)
				Assert.Contains(string.Format("ScrollList_Collection/ItemPrefab {0}/UnitName: {1}", i, Document.Get_HashText_Name(heroes[i])), grade1);
			// A hero never owned is shown grey; the team's shield bearer (420) in full colour.
			var rows = UIControl_0300_Collection.Instance.GetComponentsInChildren<UIScrollItem_Unit_collection>();
			Assert.Equal(UnityEngine.Color.white, rows.Single(r => r.UnitName.text == Document.Get_HashText_Name(Document.Data.Get_UnitData(420))).Spr_UnitFace.color);
			Assert.NotEqual(UnityEngine.Color.white, rows.Single(r => r.UnitName.text == Document.Get_HashText_Name(Document.Data.Get_UnitData(0))).Spr_UnitFace.color);

			// A face shows the hero at level 30, a skill slot its skill.
			int row = heroes.FindIndex(u => u.Hero_Index == 420);
			string face = play.Run("tap ScrollList_Collection/ItemPrefab " + row, "wait 1", "tap Toggle_obj_1", "wait 1", "show");
			Data_Unit shield = Document.Data.Get_UnitData(420);
			Assert.Contains("Text_LevelName: [FFCC00]Lv.30 [FFFFFF]" + Document.Get_HashText_Name(shield), face);
			Assert.Contains("Text_SkillName: " + Document.Get_HashText_Name(shield.Get_SkillList()[0]), face);

			// The recruit shop's premium preview shows the grade-6 heroes.
			play.Run("tap ButtonBack_0", "wait 1", "tap Menu_ShopHero", "wait 2");
			string premium = play.Run("tap Btn_PreviewPremium", "wait 2", "show");
			foreach (Data_Unit u in Document.Data.List_DataUnits.Where(u => u.Grade == 6 && u.Hero_Index < 8000 && u.UseVersion <= Document.ServerData.Version_Hero))
				Assert.Contains("UnitName: " + Document.Get_HashText_Name(u), premium);
			Assert.DoesNotContain("UnitName: " + Document.Get_HashText_Name(shield), premium);
			Assert.DoesNotContain("exception:", premium);
		}

		[Fact]
		public void The_collection_s_grade_tabs_show_grades_one_to_six_each_class_tab_that_class_of_the_grade_and_a_return_grade_six()
		{
			using var play = new Play();
			play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Menu_Collection", "wait 2");
			for (int grade = 1; grade <= 6; grade++)
			{
				string tab = play.Run("tap ToggleClass_" + (grade - 1), "wait 1", "show");
				Assert.Contains("ItemPrefab 0/UnitName: " + Document.Get_HashText_Name(Document.Data.List_DataUnits.First(u => u.Grade == grade)), tab);
				Assert.DoesNotContain("exception:", tab);
				for (int type = 0; type < (int)Unit_Type.Max; type++)
					Assert.Contains("ItemPrefab 0/UnitName: ", play.Run("tap Tab_Class_" + type, "wait 0.1", "show"));
			}
			// grade 6's one tank
			string tanks = play.Run("tap Tab_Class_0", "wait 1", "show");
			Assert.Contains("ItemPrefab 0/UnitName: ", tanks);
			Assert.DoesNotContain("ScrollList_Collection/ItemPrefab 1/", tanks);
			// back again: grade 6, its tab on
			string back = play.Run("tap ToggleClass_2", "wait 1", "tap ButtonBack_0", "wait 2", "tap Menu_Collection", "wait 2", "show");
			Assert.Contains("ToggleClass_5: on", back);
			Assert.DoesNotContain("ToggleClass_2: on", back);
		}

		[Fact]
		public void The_main_screen_shows_the_team_and_a_tapped_hero_plays_and_says_one_of_its_lines_a_dragged_one_turns()
		{
			using var play = new Play();
			string main = play.Run("wait 15", "tap Btn_Next", "wait 10", "show");
			var team = Account(play).Teams[Account(play).Int("Current_HeroTeamID")]["heroidlist"].Select(id => (int)id).Where(id => id > 0).ToList();
			for (int i = 0; i < team.Count; i++)
				Assert.Contains(string.Format("Hero_Infomations_{0}/Text_Name: {1}", i, Document.Get_HashText_Name(Document.Data.Get_UnitData((int)Account(play).Heroes[team[i]]["Hero_Index"]))), main);
			UIControl_0000_Main screen = UIControl_0000_Main.Instance;
			Assert.All(screen.Hero_Items.Take(team.Count), h => Assert.NotNull(h.MyUnit.Avatar));

			// A tap on the hero's box (let go within 12 frames) plays one of its animations and shows one of its lines.
			string tapped = play.Run("tap DragHero_1", "wait 0.5", "show");
			int key = (int)Account(play).Heroes[team[1]]["Hero_Index"] / 10;
			Assert.Contains(HeroSpeechManager.SpeechMap[key], line => tapped.Contains("Text_Talk: " + line));
			Assert.Contains(new[] { "skill_00", "skill_01", "atk" }, s => screen.Hero_Items[1].MyUnit.Avatar.GetCurrentAnimatorStateInfo(0).IsName(s));
			Assert.DoesNotContain("exception:", tapped);

			// A drag 40 pixels to the left turns it 20 degrees.
			play.Run("drag DragHero_1 -40 0");
			Assert.Equal(20f, screen.Hero_Items[1].Hero_Transform.eulerAngles.y, 2);
		}
	}
}
