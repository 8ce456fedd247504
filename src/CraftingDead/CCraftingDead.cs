using SolvoTix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CraftingDead
{
	/// <summary>
	/// Persistent application object, alive from the first access until the game ends. It owns the
	/// services shared by the main menu and the game (storage, threads, sound, analytics, ads), the
	/// player's settings and the choice of world that passes from the menu scene to the game scene.
	/// </summary>
	[CSingleton(true)]
	public class CCraftingDead : CSingleton<CCraftingDead>
	{
		/// <summary>
		/// Game mode of a world. Saved as a number in world saves (CSerializedWorld.gameMode) and
		/// in the CConfigDebug asset, so existing values keep their numbers.
		/// </summary>
		public enum EGameMode
		{
			/// <summary>No mode; in CConfigDebug it means "no override".</summary>
			None = 0,
			SurvivalMode = 1,
			CreativeMode = 2,
			EditorPoi = 3,
			EditorMap = 4
		}

		/// <summary>Name of the main menu scene.</summary>
		public const string C_MAIN_MENU_SCENE = "MainMenu";
		/// <summary>
		/// Name of the game scene. Not "MainGameCS": that is the scene of another game mode, in
		/// which CInputController turns Escape handling off.
		/// </summary>
		public const string C_GAME_SCENE = "MainGame";
		/// <summary>Resources path of the sound manager prefab (it carries the audio mixer).</summary>
		public const string C_SOUND_MANAGER_PREFAB = "Singletons/#CraftingDead.CSoundManager";

		private const string C_FIRST_START_HELP_KEY = "FirstStartHelpShown";

		/// <summary>Reads and writes world, player and NPC saves.</summary>
		public CStorage storage { get; private set; }
		/// <summary>Main thread queue and the async worker thread.</summary>
		public CThreadController threadManager { get; private set; }
		/// <summary>Music, sounds and the master volume.</summary>
		public CSoundManager soundManager { get; private set; }
		/// <summary>Analytics hits.</summary>
		public CGoogleAnalytics ga { get; private set; }
		/// <summary>Ads; also serves as a coroutine host for the ad plug-ins.</summary>
		public CAdController adController { get; private set; }
		/// <summary>The player's settings, kept in PlayerPrefs.</summary>
		public CUserSettings settings { get; private set; }

		/// <summary>World to create or load when the game scene starts.</summary>
		public string worldName { get; private set; }
		/// <summary>Mode of the world being played (from the new game choice or from the save).</summary>
		public EGameMode gameMode { get; private set; }
		/// <summary>Texture pack of the world; the texture pack menu changes it live.</summary>
		public CTexturePackManager.ETexturePack selectedTexturePack { get; set; }
		/// <summary>True: the game scene loads the save of worldName; false: it creates a new world.</summary>
		public bool loadAtStartup { get; private set; }
		/// <summary>The first-start help has been dismissed once (kept in PlayerPrefs).</summary>
		public bool firstStartHelpShown { get; private set; }

		/// <summary>
		/// Starts the shared services: nothing else creates them.
		/// </summary>
		protected override void Init()
		{
			// Guarded because the base may call Init from both Awake and the Instance getter.
			if (storage != null)
			{
				return;
			}

			settings = new CUserSettings();
			firstStartHelpShown = PlayerPrefs.GetInt(C_FIRST_START_HELP_KEY, 0) != 0;
			selectedTexturePack = CTexturePackManager.ETexturePack.Normal;

			// The storage keeps the thread controller for its async saves and must be built on the
			// main thread (it reads Application.persistentDataPath).
			threadManager = gameObject.AddComponent<CThreadController>();
			threadManager.StartAsyncThread();
			storage = new CStorage(threadManager);

			soundManager = CreateSoundManager();
			soundManager.Debug = CConfigDebug.Instance.soundLogging;

			GameObject adObject = new GameObject("AdController");
			adObject.transform.SetParent(transform, false);
			adController = adObject.AddComponent<CAdController>();

			ga = CGoogleAnalytics.Instance;

			// The plug-ins no one else starts: Unity Ads and Facebook's app activation.
			new CUnityAds();
			new CFacebook().Init();

			// Nothing else picks the language or sets up the cross-promotion.
			CTranslation.Instance.SetLanguage(null);
			CPromoManager.Instance.SetResponseParser(new CLinqPromoResponseParser());
			if (!CConfigDebug.Instance.noShowPromo)
			{
				CPromoManager.Instance.RefreshInfo();
			}
		}

		/// <summary>
		/// The sound manager comes from its prefab, which holds the audio mixer; without the prefab a
		/// bare manager is made (it plays clips but has no mixer for the master volume).
		/// </summary>
		private CSoundManager CreateSoundManager()
		{
			GameObject prefab = Resources.Load<GameObject>(C_SOUND_MANAGER_PREFAB);
			if (prefab != null)
			{
				GameObject instance = Instantiate(prefab, transform);
				instance.name = "SoundManager";
				CSoundManager manager = instance.GetComponent<CSoundManager>();
				// The volume lives in the mixer, so the saved setting is applied at start.
				manager.MasterVolume = settings.MasterVolume;
				return manager;
			}

			CDebug.LogWarning("Sound manager prefab " + C_SOUND_MANAGER_PREFAB + " not found, the master volume stays at the mixer default");
			GameObject soundObject = new GameObject("SoundManager");
			soundObject.transform.SetParent(transform, false);
			return soundObject.AddComponent<CSoundManager>();
		}

		/// <summary>
		/// Chooses a new world for the next game scene. CConfigDebug may override the mode, the
		/// texture pack and the name (the editor modes are reachable only this way).
		/// </summary>
		public void SetNewGame(EGameMode pGameMode, string pWorldName, CTexturePackManager.ETexturePack pTexturePack)
		{
			CConfigDebug debug = CConfigDebug.Instance;
			if (debug.gameMode != EGameMode.None)
			{
				pGameMode = debug.gameMode;
			}
			if (debug.texturePack != CTexturePackManager.ETexturePack.None)
			{
				pTexturePack = debug.texturePack;
			}
			if (debug.randomWorldName)
			{
				pWorldName = "World" + Random.Range(0, 100000);
			}

			gameMode = pGameMode;
			worldName = pWorldName;
			selectedTexturePack = pTexturePack;
			loadAtStartup = false;
		}

		/// <summary>
		/// Chooses a saved world for the next game scene; its mode comes from the save
		/// (OnGameLoaded).
		/// </summary>
		public void LoadGame(string pWorldName)
		{
			worldName = pWorldName;
			loadAtStartup = true;
		}

		/// <summary>Called when the world save has been read: the save decides the mode.</summary>
		public void OnGameLoaded(EGameMode pGameMode)
		{
			gameMode = pGameMode;
		}

		public void LoadGameScene()
		{
			SceneManager.LoadScene(C_GAME_SCENE);
		}

		public void LoadMainMenuScene()
		{
			SceneManager.LoadScene(C_MAIN_MENU_SCENE);
		}

		/// <summary>The first-start help is shown once per installation.</summary>
		public void SetFirstStartHelpShown()
		{
			firstStartHelpShown = true;
			PlayerPrefs.SetInt(C_FIRST_START_HELP_KEY, 1);
			PlayerPrefs.Save();
		}

		/// <summary>The async worker is a foreground thread: it must be stopped or the process never ends.</summary>
		private void OnApplicationQuit()
		{
			if (threadManager != null)
			{
				threadManager.StopAsyncThread();
			}
		}

		protected override void OnDestroy()
		{
			if (threadManager != null)
			{
				threadManager.StopAsyncThread();
			}
			base.OnDestroy();
		}
	}
}
