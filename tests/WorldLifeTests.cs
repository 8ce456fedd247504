// Tests of the world's-life jobs 5-8 of issue 5 (load another save from the pause and death menus,
// first-start help, loading screen, compass), run through the host's scene builders and the device,
// as the program runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CraftingDead;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class WorldLifeTests : CHostTest
	{
		#region Helpers

		private static int Count(string pText, string pPart)
		{
			int count = 0;
			for (int at = pText.IndexOf(pPart, StringComparison.Ordinal); at >= 0; at = pText.IndexOf(pPart, at + 1, StringComparison.Ordinal))
			{
				count++;
			}
			return count;
		}

		/// <summary>
		/// Turns the player (as a user looks around, lowering the view by a step after each round,
		/// walking on after two rounds) until the middle of the screen shows the top of the ground
		/// away from the player with free room for a bed beside it and no creature near.
		/// </summary>
		private bool AimAtClearGround()
		{
			CWorld world = Game.world;
			for (int turn = 0; turn < 96; turn++)
			{
				RaycastHit hit;
				if (CentreHit(8f, out hit) && hit.normal.y > 0.9f)
				{
					var cell = CellOnTop(hit);
					Vector3 offset = hit.point - Game.playerTransform.position;
					offset.y = 0;
					bool clear = offset.magnitude > 1.5f && world.GetBlock(new CPosition3(cell.x, cell.y - 1, cell.z)) != null
						&& world.GetBlock(cell) == null
						&& world.GetBlock(new CPosition3(cell.x + 1, cell.y, cell.z)) == null
						&& world.GetBlock(new CPosition3(cell.x - 1, cell.y, cell.z)) == null
						&& world.GetBlock(new CPosition3(cell.x, cell.y, cell.z + 1)) == null
						&& world.GetBlock(new CPosition3(cell.x, cell.y, cell.z - 1)) == null;
					if (clear && Physics.OverlapBox(cell.ToVector3(), new Vector3(1.5f, 1f, 1.5f), Quaternion.identity, LayerMasks.Living).Length == 0)
					{
						return true;
					}
				}
				Do(turn % 12 == 11 ? "look 160 -60" : "look 160 0");
				if (turn % 24 == 23)
				{
					// Nothing here: walk on a few steps and look again from the middle height.
					Do("look 0 120", "move 0 1 1", "wait 0.5");
				}
			}
			return false;
		}

		/// <summary>
		/// From the open menu pMenu: its load list (pListMenu) shows both saves, Back returns to
		/// pMenu, and the list loads pWorld.
		/// </summary>
		private void LoadFromList(string pMenu, string pListMenu, string pWorld)
		{
			Do("click LoadGame");
			Assert.Equal(pListMenu, Menu());
			string shown = Show();
			Assert.Contains("Canvas/" + pListMenu + "/LoadGameList/Container/ButtonLoadWorld_World1 [button] World1", shown);
			Assert.Contains("Canvas/" + pListMenu + "/LoadGameList/Container/ButtonLoadWorld_World2 [button] World2", shown);
			Do("click Back");
			Assert.Equal(pMenu, Menu());
			Do("click LoadGame", "click ButtonLoadWorld_" + pWorld);
			WaitForWorld();
			Assert.Equal(pWorld, Game.world.worldName);
		}

		#endregion

		#region Jobs

		[Fact]
		public void Job5_LoadAnotherSaveFromTheDeathAndPauseMenus()
		{
			Boot();
			Create("World1", true);
			Do("click Pause", "click MainMenu", "wait 0.1");
			Create("World2");
			Do("click OK");

			// Death saves the world and opens the death menu; its load list shows both saves.
			Game.playerManager.GetDamage(new DamageInfo(1000, EWeaponType.Unspecified));
			Do("wait 0.1");
			DrainWorker();
			Assert.Equal("DeathMenu", Menu());
			LoadFromList("DeathMenu", "LoadGameDeathMenu", "World1");
			Assert.Equal(CCraftingDead.EGameMode.CreativeMode, Game.gameMode);
			Assert.Equal("InGameMenu", Menu());

			// The same from the pause menu.
			Do("click Pause");
			LoadFromList("PausaMenu", "LoadGamePausaMenu", "World2");
			Assert.Equal(CCraftingDead.EGameMode.SurvivalMode, Game.gameMode);
			Assert.True(CCraftingDead.Instance.loadAtStartup);
		}

		[Fact]
		public void Job6_FirstStartHelpPausesANewSurvivalWorldOnce()
		{
			Boot();
			Create("Helped1");
			float clock = Game.gameTime;
			Do("wait 2");
			Assert.Equal("FirstStartHelp", Menu());
			Assert.True(Game.paused);
			Assert.Equal(clock, Game.gameTime);
			Assert.Contains("Canvas/FirstStartHelp/OK [button] OK", Show());

			Do("click OK", "wait 1");
			Assert.Equal("InGameMenu", Menu());
			Assert.False(Game.paused);
			Assert.True(Game.gameTime > clock);
			Assert.Contains("\"FirstStartHelpShown\"", File.ReadAllText(Path.Combine(mDataPath, "PlayerPrefs.json")));

			Do("click Pause", "click MainMenu", "wait 0.1");
			Create("Helped2");
			Assert.Equal("InGameMenu", Menu());
			Assert.False(Game.paused);
		}

		[Fact]
		public void Job7_LoadingScreenShowsProgressAsksTheInterstitialOnceAndGivesBackTheHud()
		{
			// Render distance 40: 5 x 5 start-up columns, 4 % each.
			Boot(4);
			Do("click CreateWorld", "type WorldName Loading1", "click Creative", "click Create");
			var seen = new List<string>();
			for (int i = 0; i < 1000 && (seen.Count == 0 || Loading); i++)
			{
				string shown = Show();
				int at = shown.IndexOf("Canvas/LoadingScreen/Progress [text] ", StringComparison.Ordinal);
				if (SceneManager.GetActiveScene().name == CCraftingDead.C_GAME_SCENE && at >= 0)
				{
					string line = shown.Substring(at).Split('\n')[0];
					Assert.DoesNotContain("Canvas/InGameMenu/Pause", shown);
					if (seen.Count == 0 || seen[seen.Count - 1] != line)
					{
						seen.Add(line);
					}
				}
				Do("wait 0.05");
			}
			Assert.False(Loading);
			Assert.Contains("Canvas/LoadingScreen/Progress [text] 4 %", seen);
			Assert.Contains("Canvas/LoadingScreen/Progress [text] 52 %", seen);
			Assert.Equal(1, Count(Log, "CallStatic(showInterstitial, intersLoading)"));
			string after = Show();
			Assert.Contains("Canvas/InGameMenu/Pause [button]", after);
			Assert.Contains("Canvas/InGameMenu/Health [text] 100", after);
			Assert.Equal("InGameMenu", Menu());
			Assert.False(Game.paused);
		}

		[Fact]
		public void Job8_CompassTurnsWithThePlayerAndPointsAtTheBed()
		{
			Boot();
			Create("Compass1", true);
			CCompass compass = UnityEngine.Object.FindObjectOfType<CCompass>();
			Material material = compass.GetComponent<MeshRenderer>().material;
			GameObject bedIcon = compass.transform.Find("BedIcon").gameObject;
			Transform player = Game.playerTransform;
			Do("wait 0.1");
			float before = material.mainTextureOffset.x;
			Assert.False(bedIcon.activeSelf);

			Do("look 200 0");
			float heading = player.rotation.eulerAngles.y;
			Assert.True(heading > 10f, "the player did not turn: " + heading);
			Assert.Equal((heading + 194f) / 360f, material.mainTextureOffset.x, 3);
			Assert.NotEqual(before, material.mainTextureOffset.x);
			Assert.False(bedIcon.activeSelf);

			// The bed from the creative inventory on the hotbar, placed on a clear spot ahead.
			Do("click Slot3", "click Inventory", "click BlocksTab", "click ItemBed", "click Back");
			Assert.Equal(EBlockType.Bed, Game.bottomBar.SelectedItemType);
			Do("look 0 -60");
			Assert.True(AimAtClearGround(), "no clear ground in view from " + player.position);
			Do("tap", "wait 0.1");
			Assert.Single(Game.world.bedPositions);
			Assert.True(bedIcon.activeSelf);
			// Just placed ahead: the icon is near the middle of the strip.
			Assert.True(Mathf.Abs(bedIcon.transform.localPosition.x) < 0.05f, bedIcon.transform.localPosition.ToString());

			// Turned right by about a quarter, the bed is on the left: the icon slides left.
			Do("look 480 0");
			Assert.True(bedIcon.activeSelf);
			Assert.True(bedIcon.transform.localPosition.x < -0.05f, bedIcon.transform.localPosition.ToString());
			Do("look -960 0");
			Assert.True(bedIcon.transform.localPosition.x > 0.05f, bedIcon.transform.localPosition.ToString());
		}

		#endregion

		#region Rules

		[Fact]
		public void Help_EscapeRecordsItAsOKDoes()
		{
			Boot();
			Create("Helped5");
			Do("key Escape");
			Assert.True(CCraftingDead.Instance.firstStartHelpShown);
		}

		[Fact]
		public void Help_ACreativeWorldNeitherShowsNorRecordsIt()
		{
			Boot();
			Create("Helped3", true);
			Assert.Equal("InGameMenu", Menu());
			Assert.False(Game.paused);
			Assert.False(CCraftingDead.Instance.firstStartHelpShown);

			Do("click Pause", "click MainMenu", "wait 0.1");
			Create("Helped4");
			Assert.Equal("FirstStartHelp", Menu());
			Assert.True(Game.paused);
		}

		#endregion
	}
}
