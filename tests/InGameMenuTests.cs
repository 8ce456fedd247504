// Tests of the in-game menu jobs 1-4 of issue 5 (pause and resume, options in the game, rename the
// world, autosave) and of the rules they rest on, run through the host's scene builders and the
// device, as the program runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CraftingDead;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class InGameMenuTests : CHostTest
	{
		#region Helpers

		/// <summary>
		/// Boots with a small render distance and creates the creative world pName (creative: no
		/// first-start help), then runs frames until its loading screen has been shown and hidden.
		/// </summary>
		private void StartWorld(string pName)
		{
			CHost.Boot();
			CCraftingDead.Instance.settings.RenderDistance = 20;
			Do("click CreateWorld", "type WorldName " + pName, "click Creative", "click Create");
			WaitForWorld();
			Assert.Equal("InGameMenu", Menu());
		}

		#endregion

		#region Jobs

		[Fact]
		public void Job1_PauseStopsTheGameAndResumeRestartsIt()
		{
			StartWorld("Kiwi777");
			Assert.False(Game.paused);
			for (int i = 0; i < 200 && !Game.npcManager.GetNpcsByType<CNpcBase>(true).Any(); i++)
			{
				Do("wait 0.1");
			}

			Do("click Pause");
			Assert.Equal("PausaMenu", Menu());
			Assert.True(Game.paused);
			Assert.False(Game.firstPersonController.enabled);
			float clock = Game.dayController.seconds;
			float gameTime = Game.gameTime;
			List<CNpcBase> npcs = Game.npcManager.GetNpcsByType<CNpcBase>(true).ToList();
			Assert.NotEmpty(npcs);
			// Their own walking stops; physics still acts (gravity, bodies pushed apart), as in the
			// engine, so only a walk-sized move counts.
			Func<CNpcBase, Vector2> place = npc => new Vector2(npc.transform.position.x, npc.transform.position.z);
			Vector2[] places = npcs.Select(place).ToArray();
			Do("wait 1");
			Assert.Equal(clock, Game.dayController.seconds);
			Assert.Equal(gameTime, Game.gameTime);
			Assert.All(npcs.Select((npc, i) => (places[i] - place(npc)).magnitude), moved => Assert.True(moved < 0.1f));

			Do("click Resume");
			Assert.Equal("InGameMenu", Menu());
			Assert.False(Game.paused);
			Assert.True(Game.firstPersonController.enabled);
			Do("wait 1");
			Assert.True(Game.dayController.seconds > clock);

			// Escape opens the pause menu from the HUD and closes it again; in the inventory it
			// closes the inventory.
			Do("key Escape");
			Assert.Equal("PausaMenu", Menu());
			Assert.True(Game.paused);
			Do("key Escape");
			Assert.Equal("InGameMenu", Menu());
			Assert.False(Game.paused);
			Do("click Inventory");
			Assert.Equal("CrossMenu", Menu());
			Do("key Escape");
			Assert.Equal("InGameMenu", Menu());
			Assert.False(Game.paused);

			// A tap on a chest opens the chest menu this way (CHandPicker); Escape closes it and
			// gives movement back.
			Game.chestMenu.ToggleMenu();
			Assert.Equal("ChestMenu", Menu());
			Assert.False(Game.firstPersonController.enabled);
			Do("key Escape");
			Assert.Equal("InGameMenu", Menu());
			Assert.True(Game.firstPersonController.enabled);
			Assert.False(Game.paused);
		}

		[Fact]
		public void Job2_OptionsInTheGameApplyAndPersist()
		{
			StartWorld("Kiwi777");
			Do("click Pause", "click Options");
			Assert.Contains("Canvas/InGameOptionsMenu/RenderDistance [slider] 2 (2..10)", Show());

			Do("slide RenderDistance 4", "slide Sensitivity 7", "slide Volume 0.25", "wait 0.1", "click Back");
			Assert.Equal("PausaMenu", Menu());
			Assert.Equal(40f, Camera.main.farClipPlane);
			Assert.Equal(20f, RenderSettings.fogStartDistance);
			Assert.Equal(23f, RenderSettings.fogEndDistance);
			Assert.Equal((7f * 1.5f + 10f) * 0.75f, Game.firstPersonController.m_MouseLook.XSensitivity, 3);
			Assert.Equal(0.25f, CCraftingDead.Instance.soundManager.MasterVolume, 3);

			CHost.Shutdown();
			EngineHost.Reset();
			CHost.Boot();
			CUserSettings settings = CCraftingDead.Instance.settings;
			Assert.Equal(40f, settings.RenderDistance);
			Assert.Equal(7f, settings.TouchSensitivity);
			Assert.Equal(0.25f, settings.MasterVolume);
		}

		[Fact]
		public void Job3_RenameMovesTheSaveFolderAndLaterSavesGoThere()
		{
			StartWorld("Kiwi777");
			Do("click Pause", "click Rename");
			Assert.Contains("Canvas/RenameMenu/WorldName [input] \"Kiwi777\"", Show());

			Do("type WorldName Mango88", "click Rename");
			DrainWorker();
			Assert.Equal("PausaMenu", Menu());
			Assert.Equal("Mango88", Game.world.worldName);
			Assert.False(Directory.Exists(SavePath("Kiwi777")));
			Assert.True(File.Exists(SavePath("Mango88", "ok")));
			Assert.NotEmpty(Directory.GetFiles(SavePath("Mango88"), "chunk_*"));

			Do("click MainMenu", "wait 0.1");
			DrainWorker();
			Assert.False(Directory.Exists(SavePath("Kiwi777")));
			foreach (string file in new[] { "world", "player", "NPC" })
			{
				Assert.True(new FileInfo(SavePath("Mango88", file)).Length > 0, file);
			}
			Assert.Contains("ButtonLoadWorld_Mango88 [button] Mango88", Show());
		}

		[Fact]
		public void Job4_AutosaveRewritesTheFilesWithTheGame()
		{
			StartWorld("Kiwi777");
			DrainWorker();
			// Until the first autosave the new world's files are the empty markers.
			Assert.Equal(0, new FileInfo(SavePath("Kiwi777", "player")).Length);

			Do("wait 61");
			DrainWorker();
			string player = File.ReadAllText(SavePath("Kiwi777", "player"));
			Assert.NotEmpty(player);
			Assert.True(new FileInfo(SavePath("Kiwi777", "world")).Length > 0);
			Assert.True(new FileInfo(SavePath("Kiwi777", "NPC")).Length > 0);

			Do("move 0 1 1", "wait 60");
			DrainWorker();
			Assert.NotEqual(player, File.ReadAllText(SavePath("Kiwi777", "player")));
		}

		#endregion

		#region Rules

		[Fact]
		public void Rename_RefusedNameChangesNothing()
		{
			StartWorld("Kiwi777");
			Do("click Pause", "click Rename", "type WorldName ab", "click Rename");
			DrainWorker();
			Assert.Equal("RenameMenu", Menu());
			Assert.Contains("CallStatic(showToast", mLog.ToString());
			Assert.Equal("Kiwi777", Game.world.worldName);
			Assert.True(File.Exists(SavePath("Kiwi777", "ok")));
			Assert.False(Directory.Exists(SavePath("ab")));

			Do("click Back");
			Assert.Equal("PausaMenu", Menu());
		}

		[Fact]
		public void Autosave_PausedNothingIsWritten()
		{
			StartWorld("Kiwi777");
			Do("click Pause", "wait 65");
			DrainWorker();
			Assert.Equal(0, new FileInfo(SavePath("Kiwi777", "player")).Length);
			Assert.Equal(0, new FileInfo(SavePath("Kiwi777", "NPC")).Length);
		}

		[Fact]
		public void Autosave_EditorModesNeverSave()
		{
			string asset = JsonUtility.ToJson(CConfigDebug.Instance);
			CConfigDebug.Instance.gameMode = CCraftingDead.EGameMode.EditorPoi;
			try
			{
				StartWorld("Kiwi777");
				Do("wait 65");
				DrainWorker();
				Assert.Equal(0, new FileInfo(SavePath("Kiwi777", "world")).Length);
			}
			finally
			{
				JsonUtility.FromJsonOverwrite(asset, CConfigDebug.Instance);
			}
		}

		#endregion
	}
}
