// Stand-in for the UnityEngine engine: WWW and WWWForm doing real HTTP (System.Net.Http), done asynchronously.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;
		Texture2D m_Texture;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_Task = Fetch(url, form);
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage resp = form == null
					? await s_Client.GetAsync(url).ConfigureAwait(false)
					: await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
				byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				m_Bytes = body;
			}
			catch (Exception e)
			{
				m_Error = (e.InnerException ?? e).Message;
				m_Bytes = new byte[0];
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Task.IsCompleted; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return isDone && m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public int size { get { return bytes.Length; } }
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(bytes); }
				return m_Texture;
			}
		}
		/// <summary>Blank placeholder: bundles hold art.</summary>
		public AssetBundle assetBundle { get { return new AssetBundle(); } }

		/// <summary>
		/// The version is ignored and nothing is cached, so each call downloads again, unlike
		/// Unity, which reuses a cached copy of that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

		public void Dispose() { }
	}
}
