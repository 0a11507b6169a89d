// Stand-in for UnityEngine's PlayerPrefs (headless engine replacement): kept in <persistentDataPath>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Data
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
		static readonly object gate = new object();
		static Data data;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(HeadlessPlayer.PersistentDataPath, "PlayerPrefs.json"); } }
		static Data D
		{
			get
			{
				if (data == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					data = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(loadedFrom)) ?? new Data() : new Data();
				}
				return data;
			}
		}
		internal static void Forget() { lock (gate) data = null; }

		static void Remove(string key) { D.Ints.Remove(key); D.Strings.Remove(key); }
		/// <summary>
		/// Each set writes the whole file at once, unlike Unity, which writes PlayerPrefs to disk
		/// on Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value) { lock (gate) { Remove(key); D.Ints[key] = value; Save(); } }
		public static void SetString(string key, string value) { lock (gate) { Remove(key); D.Strings[key] = value ?? ""; Save(); } }
		public static int GetInt(string key, int defaultValue = 0) { lock (gate) return D.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { lock (gate) return D.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { lock (gate) return D.Ints.ContainsKey(key) || D.Strings.ContainsKey(key); }
		public static void Save()
		{
			lock (gate)
			{
				Directory.CreateDirectory(HeadlessPlayer.PersistentDataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true }));
			}
		}
	}
}
