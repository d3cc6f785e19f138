// Stand-in for the UnityEngine engine: Resources.Load (TextAssets from a Resources folder, prefabs from a hook) and TextAsset.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_Bytes; } }
	}

	public static class Resources
	{
		/// <summary>The folder of text resources; by default "Resources" beside the game assembly.</summary>
		public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Answers Resources.Load for anything that is not a text file (prefabs): given the path
		/// and the type asked for, returns the object or null. Set by the start.
		/// </summary>
		public static Func<string, Type, Object> PrefabFactory;

		static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".json", ".csv" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(RootPath, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			Object o = PrefabFactory?.Invoke(path, systemTypeInstance);
			if (o != null) return o;
			// Art is absent: a texture asked for by type is a blank placeholder.
			if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
				return new Texture2D(2, 2) { name = Path.GetFileName(path) };
			return null;
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
