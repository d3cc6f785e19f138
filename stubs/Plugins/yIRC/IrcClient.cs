// Stand-in for yIRC: a small IRC client over TCP (connect, login under another nickname where one is in use, join/part, PRIVMSG, polling listen, events).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace yIRC
{
	public enum SendType
	{
		Message,
		Notice
	}

	public class ConnectionException : Exception
	{
		public ConnectionException(string message) : base(message) { }
		public ConnectionException(string message, Exception inner) : base(message, inner) { }
	}

	public class IrcMessageData
	{
		public string Nick { get; internal set; }
		public string Channel { get; internal set; }
		public string Message { get; internal set; }
		public string RawMessage { get; internal set; }
	}

	public class IrcEventArgs : EventArgs
	{
		public IrcMessageData Data { get; private set; }
		public IrcEventArgs(IrcMessageData data) { Data = data; }
	}

	public class JoinEventArgs : IrcEventArgs
	{
		public string Channel { get; private set; }
		public string Who { get; private set; }
		public JoinEventArgs(IrcMessageData data, string channel, string who) : base(data) { Channel = channel; Who = who; }
	}

	public class ErrorEventArgs : IrcEventArgs
	{
		public string ErrorMessage { get; private set; }
		public ErrorEventArgs(IrcMessageData data, string errorMessage) : base(data) { ErrorMessage = errorMessage; }
	}

	public delegate void IrcEventHandler(object sender, IrcEventArgs e);
	public delegate void JoinEventHandler(object sender, JoinEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

	public class IrcClient
	{
		TcpClient m_Tcp;
		NetworkStream m_Stream;
		readonly List<byte> m_Pending = new List<byte>();
		// Join, Part and chat lines wait for the server's welcome (001) after Login: a server may refuse them before it (451).
		readonly List<string> m_Held = new List<string>();
		bool m_Welcomed;
		// The nickname asked for at Login and how many others were tried since: one in use (433) is retried as nick1, nick2, ...
		string m_Nick;
		int m_NickTries;

		public Encoding Encoding { get; set; }
		// 보관만 한다 (줄은 바로 보낸다)
		public int SendDelay { get; set; }
		public bool ActiveChannelSyncing { get; set; }

		public event EventHandler OnDisconnecting;
		public event EventHandler OnDisconnected;
		public event ErrorEventHandler OnError;
		public event IrcEventHandler OnRawMessage;
		public event IrcEventHandler OnQueryMessage;
		public event JoinEventHandler OnJoin;

		public IrcClient()
		{
			Encoding = Encoding.UTF8;
		}

		public bool IsConnected
		{
			get { return m_Tcp != null && m_Tcp.Connected; }
		}

		public void Connect(string address, int port)
		{
			if (IsConnected)
				throw new ConnectionException("already connected");
			var tcp = new TcpClient();
			try
			{
				if (!tcp.ConnectAsync(address, port).Wait(10000))
					throw new TimeoutException("connect timed out");
			}
			catch (Exception ex)
			{
				tcp.Dispose();
				Exception inner = ex is AggregateException && ex.InnerException != null ? ex.InnerException : ex;
				throw new ConnectionException("Could not connect to " + address + ":" + port + ": " + inner.Message, inner);
			}
			m_Tcp = tcp;
			m_Stream = tcp.GetStream();
			m_Pending.Clear();
		}

		public void Login(string nick, string realname, int usermode, string username, string password)
		{
			if (!string.IsNullOrEmpty(password))
				WriteLine("PASS " + password);
			m_Nick = nick;
			m_NickTries = 0;
			WriteLine("NICK " + nick);
			WriteLine("USER " + username + " " + usermode + " * :" + realname);
		}

		public void Join(string channel)
		{
			Send("JOIN " + channel);
		}

		public void Part(string channel)
		{
			Send("PART " + channel);
		}

		public void SendMessage(SendType type, string destination, string message)
		{
			Send((type == SendType.Notice ? "NOTICE " : "PRIVMSG ") + destination + " :" + message);
		}

		public void Quit(string message)
		{
			WriteLine("QUIT :" + message, false);
		}

		public void Disconnect()
		{
			if (m_Tcp == null)
				return;
			if (OnDisconnecting != null)
				OnDisconnecting(this, EventArgs.Empty);
			Close();
			if (OnDisconnected != null)
				OnDisconnected(this, EventArgs.Empty);
		}

		void Close()
		{
			try { m_Tcp.Close(); } catch (Exception) { }
			m_Tcp = null;
			m_Stream = null;
			m_Pending.Clear();
			m_Held.Clear();
			m_Welcomed = false;
		}

		void Send(string line)
		{
			if (m_Welcomed)
				WriteLine(line, false);
			else if (IsConnected)
				m_Held.Add(line);
		}

		// Login throws when there is no connection (the caller retries on it); the other lines are
		// dropped then, and a failed write is reported through OnError/OnDisconnected only, since
		// their callers (chat lines, channel changes) catch nothing.
		void WriteLine(string line, bool required = true)
		{
			if (!IsConnected)
			{
				if (!required)
					return;
				throw new ConnectionException("not connected");
			}
			byte[] bytes = Encoding.GetBytes(line + "\r\n");
			try
			{
				m_Stream.Write(bytes, 0, bytes.Length);
				m_Stream.Flush();
			}
			catch (Exception ex)
			{
				Lost(ex.Message);
				if (required)
					throw new ConnectionException("send failed: " + ex.Message, ex);
			}
		}

		// 받은 줄을 처리한다. blocking이 false면 지금 도착한 것만 읽고 돌아온다.
		public void ListenOnce(bool blocking)
		{
			if (!IsConnected)
				return;
			try
			{
				if (!blocking && m_Tcp.Available == 0)
				{
					// 상대가 닫았는지 확인
					if (m_Tcp.Client.Poll(0, SelectMode.SelectRead) && m_Tcp.Available == 0)
					{
						Lost("connection closed by server");
					}
					return;
				}
				byte[] buffer = new byte[4096];
				int read = m_Stream.Read(buffer, 0, buffer.Length);
				if (read <= 0)
				{
					Lost("connection closed by server");
					return;
				}
				for (int i = 0; i < read; i++)
					m_Pending.Add(buffer[i]);
			}
			catch (Exception ex)
			{
				Lost(ex.Message);
				return;
			}

			while (true)
			{
				int end = m_Pending.IndexOf((byte)'\n');
				if (end < 0)
					break;
				string line = Encoding.GetString(m_Pending.GetRange(0, end).ToArray()).TrimEnd('\r');
				m_Pending.RemoveRange(0, end + 1);
				if (line.Length > 0)
					HandleLine(line);
				if (!IsConnected)
					break;
			}
		}

		void Lost(string reason)
		{
			if (m_Tcp == null)
				return;
			Close();
			if (OnError != null)
				OnError(this, new ErrorEventArgs(new IrcMessageData(), reason));
			if (OnDisconnected != null)
				OnDisconnected(this, EventArgs.Empty);
		}

		void HandleLine(string line)
		{
			string prefix = null;
			string rest = line;
			if (rest.StartsWith(":"))
			{
				int sp = rest.IndexOf(' ');
				prefix = sp < 0 ? rest.Substring(1) : rest.Substring(1, sp - 1);
				rest = sp < 0 ? string.Empty : rest.Substring(sp + 1);
			}
			string trailing = null;
			int colon = rest.IndexOf(" :");
			if (rest.StartsWith(":"))
			{
				trailing = rest.Substring(1);
				rest = string.Empty;
			}
			else if (colon >= 0)
			{
				trailing = rest.Substring(colon + 2);
				rest = rest.Substring(0, colon);
			}
			List<string> args = new List<string>(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			string command = args.Count > 0 ? args[0].ToUpperInvariant() : string.Empty;
			if (args.Count > 0)
				args.RemoveAt(0);

			var data = new IrcMessageData();
			data.RawMessage = line;
			data.Message = trailing;
			if (prefix != null)
			{
				int bang = prefix.IndexOf('!');
				if (bang >= 0)
					data.Nick = prefix.Substring(0, bang);
				else if (prefix.IndexOf('.') < 0)
					data.Nick = prefix;
			}
			string target = args.Count > 0 ? args[0] : trailing;
			if (IsChannel(target) && (command == "PRIVMSG" || command == "NOTICE" || command == "JOIN" || command == "PART" || command == "TOPIC" || command == "KICK" || command == "MODE"))
				data.Channel = target;

			if (command == "PING")
			{
				WriteLine("PONG :" + (trailing ?? target), false);
				return;
			}

			if (OnRawMessage != null)
				OnRawMessage(this, new IrcEventArgs(data));

			switch (command)
			{
				case "PRIVMSG":
					if (data.Channel == null && OnQueryMessage != null)
						OnQueryMessage(this, new IrcEventArgs(data));
					break;
				case "JOIN":
					if (OnJoin != null)
						OnJoin(this, new JoinEventArgs(data, data.Channel, data.Nick));
					break;
				case "ERROR":
					Lost(trailing ?? line);
					break;
				case "433":
					if (!m_Welcomed)
						WriteLine("NICK " + m_Nick + (++m_NickTries), false);
					break;
				case "001":
					m_Welcomed = true;
					string[] held = m_Held.ToArray();
					m_Held.Clear();
					foreach (string h in held)
						WriteLine(h, false);
					break;
			}
		}

		static bool IsChannel(string name)
		{
			return !string.IsNullOrEmpty(name) && (name[0] == '#' || name[0] == '&' || name[0] == '+' || name[0] == '!');
		}
	}
}

