// Stand-in for UnityEngine.PlayerPrefs: key/value store kept in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// Preferences by key (int, float or string). The file is read on first use (and again after EngineHost.Reset)
	/// and written on every Set/Delete and on Save.
	/// </summary>
	public static partial class PlayerPrefs
	{
		/// <summary>File layout: one map per value type.</summary>
		private sealed class SStore
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		private static readonly object sLock = new object();
		private static SStore sStore;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static SStore Store
		{
			get
			{
				if (sStore == null)
				{
					sStore = Load();
				}
				return sStore;
			}
		}

		private static SStore Load()
		{
			string path = FilePath;
			if (File.Exists(path))
			{
				try
				{
					SStore loaded = JsonConvert.DeserializeObject<SStore>(File.ReadAllText(path));
					if (loaded != null)
					{
						loaded.ints = loaded.ints ?? new Dictionary<string, int>();
						loaded.floats = loaded.floats ?? new Dictionary<string, float>();
						loaded.strings = loaded.strings ?? new Dictionary<string, string>();
						return loaded;
					}
				}
				catch (JsonException e)
				{
					Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
				}
			}
			return new SStore();
		}

		/// <summary>
		/// Every Set, DeleteKey and DeleteAll call this, so each change reaches the file at once.
		/// Unity instead keeps changes in memory until Save is called or the application quits.
		/// </summary>
		private static void Write()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(sStore, Formatting.Indented));
		}

		/// <summary>Drops the cached values so the next use reads the file again (EngineHost.Reset).</summary>
		internal static void Invalidate()
		{
			lock (sLock)
			{
				sStore = null;
			}
		}

		private static void RemoveKey(SStore pStore, string pKey)
		{
			pStore.ints.Remove(pKey);
			pStore.floats.Remove(pKey);
			pStore.strings.Remove(pKey);
		}

		public static void SetInt(string pKey, int pValue)
		{
			lock (sLock)
			{
				SStore s = Store;
				RemoveKey(s, pKey);
				s.ints[pKey] = pValue;
				Write();
			}
		}

		public static void SetFloat(string pKey, float pValue)
		{
			lock (sLock)
			{
				SStore s = Store;
				RemoveKey(s, pKey);
				s.floats[pKey] = pValue;
				Write();
			}
		}

		public static void SetString(string pKey, string pValue)
		{
			lock (sLock)
			{
				SStore s = Store;
				RemoveKey(s, pKey);
				s.strings[pKey] = pValue ?? "";
				Write();
			}
		}

		/// <summary>The int stored under the key, or pDefaultValue (also when the key holds another type).</summary>
		public static int GetInt(string pKey, int pDefaultValue)
		{
			lock (sLock)
			{
				int value;
				return Store.ints.TryGetValue(pKey, out value) ? value : pDefaultValue;
			}
		}

		public static float GetFloat(string pKey, float pDefaultValue)
		{
			lock (sLock)
			{
				float value;
				return Store.floats.TryGetValue(pKey, out value) ? value : pDefaultValue;
			}
		}

		public static string GetString(string pKey)
		{
			return GetString(pKey, "");
		}

		public static string GetString(string pKey, string pDefaultValue)
		{
			lock (sLock)
			{
				string value;
				return Store.strings.TryGetValue(pKey, out value) ? value : pDefaultValue;
			}
		}

		public static bool HasKey(string pKey)
		{
			lock (sLock)
			{
				SStore s = Store;
				return s.ints.ContainsKey(pKey) || s.floats.ContainsKey(pKey) || s.strings.ContainsKey(pKey);
			}
		}

		public static void DeleteKey(string pKey)
		{
			lock (sLock)
			{
				RemoveKey(Store, pKey);
				Write();
			}
		}

		public static void DeleteAll()
		{
			lock (sLock)
			{
				sStore = new SStore();
				Write();
			}
		}

		/// <summary>Writes the file.</summary>
		public static void Save()
		{
			lock (sLock)
			{
				if (sStore == null)
				{
					sStore = Load();
				}
				Write();
			}
		}
	}
}
