// Stand-in for UnityEngine.Resources: assets registered by the host, else files under Application.dataPath/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets by path. The host's registry (prefabs, made assets) comes first; then files under
	/// dataPath/Resources: TextAsset from .txt/.bytes/.json (or any extension), Texture2D and Sprite from .png
	/// (size from the header, pixels blank), a ScriptableObject type from .json (fields set, then Awake/OnEnable). Results are cached.
	/// </summary>
	public static partial class Resources
	{
		private static readonly Dictionary<string, Object> sRegistry = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static readonly string[] sTextExtensions = { ".txt", ".bytes", ".json" };
		private static readonly object sLock = new object();

		/// <summary>Makes an asset loadable under the path (e.g. "Prefabs/Chunk"); the host registers its prefabs this way.</summary>
		public static void Register(string pPath, Object pAsset)
		{
			string key = Normalize(pPath);
			if (pAsset != null && string.IsNullOrEmpty(pAsset.name))
			{
				int slash = key.LastIndexOf('/');
				pAsset.name = slash < 0 ? key : key.Substring(slash + 1);
			}
			lock (sLock)
			{
				sRegistry[key] = pAsset;
			}
		}

		/// <summary>Forgets registered and cached assets (EngineHost.Reset).</summary>
		internal static void ResetRegistry()
		{
			lock (sLock)
			{
				sRegistry.Clear();
				sCache.Clear();
			}
		}

		private static string Normalize(string pPath)
		{
			string p = (pPath ?? "").Replace('\\', '/').Trim().Trim('/');
			return p;
		}

		private static string Root
		{
			get { return Application.dataPath + "/Resources"; }
		}

		public static T Load<T>(string pPath) where T : Object
		{
			return Load(pPath, typeof(T)) as T;
		}

		/// <summary>The asset at the path of the given type, or null (callable from worker threads).</summary>
		public static Object Load(string pPath, Type pType)
		{
			lock (sLock)
			{
				return LoadLocked(pPath, pType);
			}
		}

		private static Object LoadLocked(string pPath, Type pType)
		{
			string key = Normalize(pPath);
			Object registered;
			if (sRegistry.TryGetValue(key, out registered) && registered && pType.IsInstanceOfType(registered))
			{
				return registered;
			}
			string cacheKey = key + "|" + pType.FullName;
			Object cached;
			if (sCache.TryGetValue(cacheKey, out cached) && cached)
			{
				return cached;
			}
			Object loaded = LoadFromDisk(key, pType);
			// A text asset is read afresh each time: the game writes some (the blueprints) while it runs.
			if (loaded != null && pType != typeof(TextAsset))
			{
				sCache[cacheKey] = loaded;
			}
			return loaded;
		}

		private static Object LoadFromDisk(string pKey, Type pType)
		{
			string stem = pKey;
			int slash = stem.LastIndexOf('/');
			string assetName = slash < 0 ? stem : stem.Substring(slash + 1);
			if (pType == typeof(TextAsset))
			{
				string file = FindFile(pKey, sTextExtensions) ?? FindFile(pKey, null);
				return file == null ? null : new TextAsset(File.ReadAllBytes(file), assetName);
			}
			if (pType == typeof(Texture2D) || pType == typeof(Texture) || pType == typeof(Sprite))
			{
				string file = FindFile(pKey, new[] { ".png" });
				if (file == null)
				{
					return null;
				}
				Texture2D texture = Texture2D.FromPngHeader(File.ReadAllBytes(file), assetName);
				if (texture == null || pType != typeof(Sprite))
				{
					return texture;
				}
				return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.Tight);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(pType) && !pType.IsAbstract)
			{
				string file = FindFile(pKey, new[] { ".json" });
				if (file == null)
				{
					return null;
				}
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(pType, true);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
				so.name = assetName;
				so.SendLoadMessages();
				return so;
			}
			if (pType == typeof(Object))
			{
				string png = FindFile(pKey, new[] { ".png" });
				if (png != null)
				{
					return Texture2D.FromPngHeader(File.ReadAllBytes(png), assetName);
				}
				string file = FindFile(pKey, sTextExtensions) ?? FindFile(pKey, null);
				return file == null ? null : new TextAsset(File.ReadAllBytes(file), assetName);
			}
			return null;
		}

		/// <summary>The file for a resource path with one of the extensions (null: any), matched case-insensitively if needed.</summary>
		private static string FindFile(string pKey, string[] pExtensions)
		{
			string basePath = Root + "/" + pKey;
			if (pExtensions != null)
			{
				foreach (string ext in pExtensions)
				{
					if (File.Exists(basePath + ext))
					{
						return basePath + ext;
					}
				}
			}
			string dir = Path.GetDirectoryName(basePath);
			string stem = Path.GetFileName(basePath);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir))
			{
				string ext = Path.GetExtension(file);
				if (ext.Equals(".meta", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				if (!Path.GetFileNameWithoutExtension(file).Equals(stem, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				if (pExtensions == null || Array.Exists(pExtensions, e => e.Equals(ext, StringComparison.OrdinalIgnoreCase)))
				{
					return file;
				}
			}
			return null;
		}

		/// <summary>Drops the asset from the cache (the next Load reads it again).</summary>
		public static void UnloadAsset(Object pAssetToUnload)
		{
			lock (sLock)
			{
				RemoveFromCache(pAssetToUnload);
			}
		}

		private static void RemoveFromCache(Object pAssetToUnload)
		{
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> pair in sCache)
			{
				if (ReferenceEquals(pair.Value, pAssetToUnload))
				{
					keys.Add(pair.Key);
				}
			}
			foreach (string k in keys)
			{
				sCache.Remove(k);
			}
		}
	}
}
