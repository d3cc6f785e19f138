// Job 33, chat: the game talks IRC to the chat server (inspircd with stubs/irc/inspircd.conf on 127.0.0.1:6697,
// started where none listens); the other player is a plain IRC client in the channels. And the mistakes the game checks.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class ChatTests : IClassFixture<ChatTests.ChatServer>
	{
		const int GuildId = 7;

		// Korean nicknames (the game accepts them) of each test's own and a public channel of this run's own (3..17 are the channels games pick at random).
		static int s_Tests;
		readonly string m_Nick = "바다고래" + System.Environment.ProcessId % 10000 + "_" + Interlocked.Increment(ref s_Tests);
		readonly string m_Channel = (100 + System.Environment.ProcessId % 900).ToString();

		Play LogIn(bool guild)
		{
			var play = new Play(server =>
			{
				server.Store.Seed["account"]["user"]["UserName"] = m_Nick;
				if (!guild) return;
				server.Store.Seed["account"]["user"]["Guild_ID"] = GuildId;
				// a guild of the account's own (the new store's first account, useridx 1) as Handlers_Guild keeps it
				var row = new JObject { ["User_Status"] = (int)Guild_User_Status.Enable, ["User_Grade"] = (int)Guild_User_Grade.Master, ["Point"] = 0, ["AP"] = 0,
					["Total_RaidDamage"] = 0, ["RaidRanking"] = 0, ["Raid_PlayCount"] = 0 };
				server.Store.Guilds[GuildId] = new JObject { ["ID"] = GuildId, ["Guild_Name"] = "Knights", ["Intro"] = "", ["Announce"] = "", ["Point"] = 0,
					["TotalPoint"] = 0, ["AP"] = 0, ["Level"] = 1, ["Max_User"] = 20, ["Guild_Status"] = (int)Guild_Status.Enable,
					["Join_Type"] = (int)Guild_Join_Type.Immediately, ["members"] = new JObject { ["1"] = row }, ["skill_levels"] = new JArray(server.Store.Seed["guild"]["skills"].Select(x => 0)) };
			});
			play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Btn_TopChat");
			// the server welcomes a login within a second: the player picks a channel once in the first one
			Assert.True(play.WaitFor(() => play.Run("show").Contains("Enter channel ")));
			play.Run("type Input_Channel " + m_Channel, "wait 1");
			return play;
		}

		[Fact]
		public void Lines_go_both_ways_through_the_chat_server_on_the_public_channel_the_guild_tab_and_a_rare_hero_broadcast()
		{
			using var other = new IrcPlayer("Pal" + m_Nick.Substring(4), "#" + m_Channel, "#Guild_" + GuildId);
			using var play = LogIn(true);

			string screen = play.Run("type Input_Chat hello pal", "show");
			Assert.Contains("Enter channel " + m_Channel, screen);
			Assert.Contains(TranslateMessage.Write(Message_Translate.Info_Enter_GuildChannel), screen);
			Assert.Contains("ScrollView_NewChat/chat_23/Text_MainMessage: " + m_Nick + ": hello pal", screen);
			Assert.True(play.WaitFor(() => other.Heard(m_Nick, "#" + m_Channel, "BB000hello pal"), 5));

			other.Say("#" + m_Channel, "BB000hi " + m_Nick);
			other.Say("#" + m_Channel, "BB0060420found a hero");
			Assert.True(play.WaitFor(() => play.Run("show").Contains("found a hero"), 5));
			string hero = Document.Get_HashText_Name(Document.Data.Get_UnitData(420));
			screen = play.Run("show");
			Assert.Contains("ScrollView_NewChat/chat_22/Text_MainMessage: " + other.Nick + ": hi " + m_Nick, screen);
			Assert.Contains("ScrollView_NewChat/chat_21/Text_MainMessage: " + TranslateMessage.Format(Message_Translate.표시_님이, other.Nick), screen);
			Assert.Contains("ScrollView_NewChat/chat_21/Text_What: " + hero, screen);
			Assert.Contains("ScrollView_NewChat/chat_21/Text_Is: found a hero", screen);

			// The guild tab: the guild's name in the channel box, lines on the guild channel.
			screen = play.Run("tap Btn_Guild", "type Input_Chat for the guild", "show");
			Assert.Contains("UI_Chatting/Input_Channel/label: Knights", screen);
			Assert.Contains("ScrollView_NewGuildChat/chat_24/Text_MainMessage: " + m_Nick + ": for the guild", screen);
			other.Say("#Guild_" + GuildId, "BB002guild hello");
			Assert.True(play.WaitFor(() => play.Run("show").Contains("ScrollView_NewGuildChat/chat_23/Text_MainMessage: " + other.Nick + ": guild hello"), 5));
			Assert.True(play.WaitFor(() => other.Heard(m_Nick, "#Guild_" + GuildId, "BB002for the guild"), 5));
			Assert.Contains("UI_Chatting/Input_Channel/label: " + m_Channel, play.Run("tap Btn_Channel", "show"));

			// With the window closed a line comes up in the banner.
			play.Run("tap Btn_ChatClose");
			other.Say("#" + m_Channel, "BB000still there?");
			Assert.True(play.WaitFor(() => play.Run("show").Contains("ChatAlarm/Text_AlarmMessage: " + other.Nick + ": still there?"), 5));
			Assert.Empty(UnityEngine.PlayerLoop.Exceptions);
		}

		[Fact]
		public void An_empty_line_a_banned_word_and_lines_sent_too_fast_are_not_sent()
		{
			using var other = new IrcPlayer("Pal" + m_Nick.Substring(4), "#" + m_Channel);
			using var play = LogIn(false);

			Assert.DoesNotContain("chat_23", play.Run("type Input_Chat ", "show"));
			string banned = play.Run("type Input_Chat i am the admin", "show");
			Assert.Contains("chat_23/Text_MainMessage: System: " + TranslateMessage.Write(Message_Translate.Info_Nickname_Fail_Word), banned);

			// Dobae_Count (5) lines, the banned one too, each within Dobae_Check_Time (2 s): the fifth starts a Dobae_Block_Time (10 s) block.
			string screen = play.Run("type Input_Chat one", "type Input_Chat two", "type Input_Chat three", "type Input_Chat four", "show");
			Assert.Contains("chat_19/Text_MainMessage: System: " + TranslateMessage.Format(Message_Translate.Alert_Chatting_Prohibit, 10), screen);
			Assert.True(play.WaitFor(() => other.Heard(m_Nick, "#" + m_Channel, "BB000three"), 5));
			Assert.Equal(new[] { "BB000one", "BB000two", "BB000three" }, other.From(m_Nick));
		}

		[Fact]
		public void A_device_whose_nickname_another_holds_on_the_chat_server_still_chats_both_ways()
		{
			// the other holds the name first (two new devices are both Tester)
			string nick = "Pal" + m_Nick.Substring(4);
			using var other = new IrcPlayer(nick, "#" + m_Channel);
			using var play = new Play(server => server.Store.Seed["account"]["user"]["UserName"] = nick);
			play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Btn_TopChat", "wait 1", "type Input_Channel " + m_Channel, "wait 2", "type Input_Chat from the device");
			Assert.True(play.WaitFor(() => other.Has(":" + nick, " PRIVMSG #" + m_Channel + " :BB000from the device"), 5));
			other.Say("#" + m_Channel, "BB000from the other");
			Assert.True(play.WaitFor(() => play.Run("show").Contains(nick + ": from the other"), 5));
		}

		/// <summary>Where none listens, the chat server (Debian's inspircd) until the tests end.</summary>
		public sealed class ChatServer : IDisposable
		{
			readonly Process m_Irc;

			public ChatServer()
			{
				if (Listening()) return;
				m_Irc = Process.Start(new ProcessStartInfo("inspircd", "--nofork --nopid --runasroot --config=" + AppContext.BaseDirectory + "inspircd.conf") { RedirectStandardOutput = true });
				SpinWait.SpinUntil(Listening, 10000);
			}

			static bool Listening()
			{
				try { new TcpClient("127.0.0.1", 6697).Dispose(); return true; }
				catch (SocketException) { return false; }
			}

			public void Dispose() { m_Irc?.Kill(); }
		}

		/// <summary>The other player: a plain IRC client in the given channels.</summary>
		sealed class IrcPlayer : System.IDisposable
		{
			public readonly string Nick;
			readonly TcpClient m_Tcp = new TcpClient("127.0.0.1", 6697);
			readonly NetworkStream m_Stream;
			readonly List<string> m_Lines = new List<string>();

			public IrcPlayer(string nick, params string[] channels)
			{
				Nick = nick;
				m_Stream = m_Tcp.GetStream();
				new Thread(Read) { IsBackground = true }.Start();
				Send("PASS IRC_SERVER_PASSWORD");
				Send("NICK " + nick);
				Send("USER " + nick + " 0 * :" + nick);
				// joins after the server's welcome (001): before it the server refuses them
				SpinWait.SpinUntil(() => Lines().Any(l => l.Contains(" 001 " + nick + " ")), 5000);
				foreach (string channel in channels) Send("JOIN " + channel);
				foreach (string channel in channels)
					Assert.True(SpinWait.SpinUntil(() => Has(":" + nick + "!", " JOIN :" + channel), 5000));
			}

			public void Say(string channel, string text) { Send("PRIVMSG " + channel + " :" + text); }

			/// <summary>Whether nick said text in channel.</summary>
			public bool Heard(string nick, string channel, string text) { return Has(":" + nick + "!", " PRIVMSG " + channel + " :" + text); }

			/// <summary>What nick said, in order.</summary>
			public string[] From(string nick)
			{
				return Lines().Where(l => l.StartsWith(":" + nick + "!") && l.Contains(" PRIVMSG ")).Select(l => l.Substring(l.IndexOf(" :") + 2)).ToArray();
			}

			public bool Has(string start, string end) { return Lines().Any(l => l.StartsWith(start) && l.EndsWith(end)); }

			string[] Lines() { lock (m_Lines) return m_Lines.ToArray(); }

			void Send(string line)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
				lock (m_Stream) m_Stream.Write(bytes, 0, bytes.Length);
			}

			void Read()
			{
				try
				{
					var reader = new StreamReader(m_Stream);
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.StartsWith("PING")) Send("PONG" + line.Substring(4));
						lock (m_Lines) m_Lines.Add(line);
					}
				}
				catch (System.Exception) { }
			}

			public void Dispose() { m_Tcp.Close(); }
		}
	}
}
