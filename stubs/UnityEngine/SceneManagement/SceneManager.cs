// Stand-in for UnityEngine.SceneManagement: scenes are builder callbacks the host registers; LoadScene swaps the scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	/// <summary>A scene by name and build index.</summary>
	public partial struct Scene
	{
		private readonly string mName;

		internal Scene(string pName, int pBuildIndex)
		{
			mName = pName;
		}

		/// <summary>The scene's name ("" before any scene was loaded).</summary>
		public string name
		{
			get { return mName ?? ""; }
		}
	}

	/// <summary>
	/// Scenes the host registers as builders. LoadScene destroys every root object not kept by DontDestroyOnLoad,
	/// makes the scene active and runs its builder; called during a frame it happens at that frame's end, as in Unity.
	/// </summary>
	public static partial class SceneManager
	{
		private static readonly List<KeyValuePair<string, Action>> sScenes = new List<KeyValuePair<string, Action>>();
		private static Scene sActive;
		private static int sPendingIndex = -1;

		/// <summary>Registers (or replaces) a scene builder; the build index is the order of first registration.</summary>
		public static void RegisterScene(string pName, Action pBuilder)
		{
			int index = IndexOf(pName);
			if (index >= 0)
			{
				sScenes[index] = new KeyValuePair<string, Action>(pName, pBuilder);
			}
			else
			{
				sScenes.Add(new KeyValuePair<string, Action>(pName, pBuilder));
			}
		}

		private static int IndexOf(string pName)
		{
			return sScenes.FindIndex(s => s.Key == pName);
		}

		public static Scene GetActiveScene()
		{
			return sActive;
		}

		public static void LoadScene(string pSceneName)
		{
			int index = IndexOf(pSceneName);
			if (index < 0)
			{
				Debug.LogError("Scene '" + pSceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			Request(index);
		}

		/// <summary>Outside a frame the load happens at once; inside one it waits for the frame's end.</summary>
		private static void Request(int pIndex)
		{
			if (EngineHost.InFrame)
			{
				sPendingIndex = pIndex;
				return;
			}
			Load(pIndex);
		}

		/// <summary>Runs a load requested during the frame (called by EngineHost at the frame's end).</summary>
		internal static void RunPendingLoad()
		{
			if (sPendingIndex < 0)
			{
				return;
			}
			int index = sPendingIndex;
			sPendingIndex = -1;
			Load(index);
		}

		private static void Load(int pIndex)
		{
			KeyValuePair<string, Action> scene = sScenes[pIndex];
			foreach (GameObject go in new List<GameObject>(EngineHost.SceneObjects))
			{
				if (go.IsAlive && go.transform.parent == null && !go.mDontDestroyOnLoad)
				{
					EngineHost.DestroyNow(go);
				}
			}
			sActive = new Scene(scene.Key, pIndex);
			if (scene.Value != null)
			{
				scene.Value();
			}
		}

		/// <summary>Forgets the active scene and a pending load (EngineHost.Reset); registered builders stay.</summary>
		internal static void ResetState()
		{
			sActive = default(Scene);
			sPendingIndex = -1;
		}
	}
}
