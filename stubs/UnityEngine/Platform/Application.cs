// Stand-in for UnityEngine.Application: paths (persistent data from PERSISTENT_DATA_PATH), language, version and OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Application paths and settings for the headless run.</summary>
	public static partial class Application
	{
		private static string sPersistentSource;
		private static string sPersistentPath;

		/// <summary>Writable data folder: env PERSISTENT_DATA_PATH, default "./data", made absolute and created if missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string source = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(source))
				{
					source = "./data";
				}
				if (source != sPersistentSource || !Directory.Exists(sPersistentPath))
				{
					string full = Path.GetFullPath(source).TrimEnd('/', '\\');
					Directory.CreateDirectory(full);
					sPersistentPath = full;
					sPersistentSource = source;
				}
				return sPersistentPath;
			}
		}

		/// <summary>The program's folder (no trailing slash); dataPath + "/Resources" holds the game's resources.</summary>
		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		/// <summary>dataPath + "/StreamingAssets" (created if missing).</summary>
		public static string streamingAssetsPath
		{
			get
			{
				string path = dataPath + "/StreamingAssets";
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>English unless env SYSTEM_LANGUAGE names a SystemLanguage (e.g. "Czech").</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
				SystemLanguage language;
				if (!string.IsNullOrEmpty(name) && Enum.TryParse(name.Trim(), true, out language) && Enum.IsDefined(typeof(SystemLanguage), language))
				{
					return language;
				}
				return SystemLanguage.English;
			}
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static string bundleIdentifier
		{
			get { return "com.crazy.craft"; }
		}

		/// <summary>Logs "OpenURL: &lt;url&gt;".</summary>
		public static void OpenURL(string pUrl)
		{
			Debug.Write("", "OpenURL: " + pUrl);
		}
	}

	/// <summary>Operating system languages, as in Unity (same order and values).</summary>
	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}
}
