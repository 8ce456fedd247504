// Tests of the living-world jobs of issue 8 (chunk streaming, buildings, day and night, ambient
// NPCs, night waves, enemy behaviour, animals, melee on NPCs, torches), run through the host's
// scene builders and the device, as the program runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CraftingDead;
using CraftingDead.NPC;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LivingWorldTests : CHostTest
	{
		#region Helpers

		/// <summary>
		/// Lowers the view step by step until the middle of the screen shows the ground two blocks
		/// ahead or more; returns the cell a tap places a block in.
		/// </summary>
		private CPosition3 AimAtGroundAhead()
		{
			for (int i = 0; i < 120; i++)
			{
				// Each quarter turn starts level and looks down to the feet.
				Do(i % 30 == 0 ? "look 480 1000" : "look 0 -20");
				if (i % 30 == 0)
				{
					Do("look 0 -600");
				}
				RaycastHit hit;
				if (CentreHit(8f, out hit) && hit.normal.y > 0.9f)
				{
					var cell = CellOnTop(hit);
					Vector3 offset = cell.ToVector3() - Game.playerTransform.position;
					offset.y = 0;
					CBlock below = World.GetBlock(new CPosition3(cell.x, cell.y - 1, cell.z));
					if (offset.magnitude >= 2f && World.GetBlock(cell) == null && below != null && !CConfigBlocks.IsBlockPlantOrMushroom(below.type)
						&& Physics.OverlapBox(cell.ToVector3(), new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity, LayerMasks.Living).Length == 0)
					{
						return cell;
					}
				}
			}
			throw new InvalidOperationException("no ground ahead of " + Game.playerTransform.position);
		}

		/// <summary>
		/// Turns the player towards pTarget and moves on (in creative, flying) until he is within
		/// 5 blocks of it on the ground plane; turns aside where something blocks the way.
		/// </summary>
		private void FlyTo(Vector3 pTarget)
		{
			Transform player = Game.playerTransform;
			for (int i = 0; i < 60; i++)
			{
				Vector3 way = pTarget - player.position;
				way.y = 0;
				if (way.magnitude < 5f)
				{
					return;
				}
				Vector3 from = player.position;
				Do(Look(way, false), "move 0 1 1");
				if (Vector3.Distance(from, player.position) < 1f)
				{
					Do("look 600 0", "move 0 1 1");
				}
			}
			throw new InvalidOperationException("could not reach " + pTarget + " from " + player.position);
		}

		/// <summary>The look command that turns the view along pWay (0.15 degrees a pixel), up or down too if pPitch.</summary>
		private static string Look(Vector3 pWay, bool pPitch)
		{
			float yaw = ((Mathf.Atan2(pWay.x, pWay.z) * Mathf.Rad2Deg - Game.playerTransform.eulerAngles.y) % 360f + 540f) % 360f - 180f;
			float pitch = pPitch ? ((float)Math.Asin(pWay.normalized.y) - (float)Math.Asin(Camera.main.transform.forward.y)) * Mathf.Rad2Deg : 0f;
			return "look " + Mathf.RoundToInt(yaw / 0.15f) + " " + Mathf.RoundToInt(pitch / 0.15f);
		}

		/// <summary>The enemies following the player that are not among pBefore.</summary>
		private static List<CEnemyNpc> Following(HashSet<CEnemyNpc> pBefore)
		{
			return Game.npcManager.GetNpcsByType<CEnemyNpc>(true).Where(n => n.movingState == EMovingState.Following && !pBefore.Contains(n)).ToList();
		}

		/// <summary>
		/// The torch light the chunk's mesh gives the top face of the block under pCell (the
		/// colour of its vertices).
		/// </summary>
		private static float GroundLight(CChunk pChunk, CPosition3 pCell)
		{
			Mesh mesh = pChunk.GetComponent<MeshFilter>().sharedMesh;
			var colors = (Color[])typeof(Mesh).GetField("m_Colors", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(mesh);
			Vector3 top = pCell.ToVector3() - new Vector3(0, 0.5f, 0) - pChunk.position.ToVector3();
			Vector3[] vertices = mesh.vertices;
			float light = 0f;
			for (int i = 0; i < vertices.Length; i++)
			{
				Vector3 d = vertices[i] - top;
				if (Mathf.Abs(d.y) < 0.01f && Mathf.Abs(d.x) < 0.51f && Mathf.Abs(d.z) < 0.51f)
				{
					light = Mathf.Max(light, colors[i].r);
				}
			}
			return light;
		}

		/// <summary>Runs device commands without looking through the output (for long loops).</summary>
		private void Step(params string[] pLines)
		{
			foreach (string line in pLines)
			{
				Assert.True(mDevice.Execute(line));
			}
		}

		private static CWorld World
		{
			get { return Game.world; }
		}

		/// <summary>An NPC of pType through the NPC manager's spawn, six blocks ahead of the player, on the ground there.</summary>
		private static CNpcBase SpawnAhead(ENpcType pType)
		{
			Transform player = Game.playerTransform;
			Vector3 spot = player.position + player.forward * 6f;
			return Game.npcManager.GenerateNPC(pType, new Vector3(Mathf.Round(spot.x), spot.y + 4f, Mathf.Round(spot.z)), false, true, true);
		}

		/// <summary>
		/// The player walls himself in with earth (as his hand builds: CWorld.CreateBlock): the eight
		/// columns around his feet, two blocks high, but pDoor's; returns the wall's cells.
		/// </summary>
		private static List<CPosition3> WallIn(CPosition3? pDoor)
		{
			CPosition3 feet = Game.playerManager.bottomPosition + new Vector3(0, 0.5f, 0);
			var wall = new List<CPosition3>();
			for (int n = 0; n < 18; n++)
			{
				var cell = new CPosition3(feet.x + n / 2 % 3 - 1, feet.y + n % 2, feet.z + n / 6 - 1);
				if (n / 2 != 4 && !(pDoor.HasValue && cell.x == pDoor.Value.x && cell.z == pDoor.Value.z))
				{
					wall.Add(cell);
					Assert.NotNull(World.CreateBlock(EBlockType.Ground, cell, SDirectionInfo.defaultDirection, ESource.PlayerOrNPC));
				}
			}
			return wall;
		}

		/// <summary>Switches the debug clock to quick days (10 s of day, about 7 s of night).</summary>
		private static void QuickDays()
		{
			var dayNight = CConfigDebug.Instance.dayNight;
			dayNight.enabled = true;
			dayNight.quickDay = true;
			dayNight.dayCount = 1;
			CConfigDebug.Instance.dayNight = dayNight;
		}

		#endregion

		#region Jobs

		[Fact]
		public void Job1_WalkingStreamsChunksAndKeepsAPlacedBlock()
		{
			Boot();
			Create("Stream1", true);
			Transform player = Game.playerTransform;
			// Slot 3 of the creative hotbar holds red bricks.
			Do("click Slot3");
			CPosition3 cell = AimAtGroundAhead();
			Do("tap", "wait 0.5");
			Assert.Equal(EBlockType.RedBrick, World.GetBlock(cell).type);
			CPosition3 column = CWorld.GetClosestChunkPosition(cell) / 10;
			int files = Directory.GetFiles(SavePath("Stream1"), "chunk_*").Length;

			// Flying off (creative, the view raised): the block's chunk is recycled, new columns come.
			Do("look 0 1000", "look 0 -280");
			FlyTo(cell.ToVector3() + new Vector3(0, 0, 45));
			Assert.False(World.currentChunks.ContainsKey(column));
			// The column under the player is new: generated from bedrock up and meshed.
			CPosition3 here = CWorld.GetClosestChunkPosition(player.position);
			CChunk bottom = World.GetChunkByChunkPosition(new CPosition3(here.x, 0, here.z));
			Assert.Equal(EBlockType.Bedrock, World.GetBlock(bottom.position).type);
			Assert.True(bottom.GetComponent<MeshFilter>().sharedMesh.vertices.Length > 0);
			Assert.True(Directory.GetFiles(SavePath("Stream1"), "chunk_*").Length > files);

			// Back: the column is loaded from its file with the block.
			FlyTo(cell.ToVector3());
			Do("wait 1");
			Assert.True(World.currentChunks.ContainsKey(column));
			Assert.Equal(EBlockType.RedBrick, World.GetBlock(cell).type);
		}

		[Fact]
		public void Job2_GenerationPlacesBuildingsOnFilledGround()
		{
			// Render distance 2: 25 columns, most often with a building or two; else fly on.
			Boot(4);
			Create("Poi001", true);
			Do("look 0 1000", "look 0 -280");
			string name = null;
			CPosition3 anchor = CPosition3.zero;
			for (int step = 1; step <= 8 && name == null; step++)
			{
				foreach (CChunk chunk in World.currentChunks.Values.Where(c => c.poiY >= 0 && name == null))
				{
					name = FindPoi(chunk, out anchor);
					Assert.True(name != null, "no whole building in " + chunk.position);
				}
				if (name == null)
				{
					FlyTo(new Vector3(0, 0, 25 * step));
				}
			}
			Assert.NotNull(name);

			// The ground under its footprint is filled up to its floor.
			CSerializedPoi poi = CStorage.LoadPoi(name);
			for (int x = poi._k[0].x; x <= poi._k[1].x; x++)
			{
				for (int z = poi._k[0].z; z <= poi._k[1].z; z++)
				{
					Assert.NotNull(World.GetBlock(new CPosition3(anchor.x + x, anchor.y - 1, anchor.z + z)));
				}
			}
		}

		/// <summary>
		/// The building of CConfigTerrain that stands whole in pChunk (its anchor 2 to 7 blocks
		/// inside the chunk, at the chunk's poiY), or null.
		/// </summary>
		private static string FindPoi(CChunk pChunk, out CPosition3 pAnchor)
		{
			foreach (string name in CConfigTerrain.GetAllPoiNames().Distinct())
			{
				CSerializedPoi poi = CStorage.LoadPoi(name);
				for (int x = 2; x < 8; x++)
				{
					for (int z = 2; z < 8; z++)
					{
						pAnchor = new CPosition3(pChunk.position.x + x, pChunk.position.y + pChunk.poiY, pChunk.position.z + z);
						bool whole = true;
						for (int i = 2; i < poi._k.Length && whole; i++)
						{
							if (poi._v[i].t != EBlockType.None && poi._v[i].t != EBlockType.Placeholder)
							{
								CBlock block = World.GetBlock(pAnchor + poi._k[i]);
								whole = block != null && block.type == poi._v[i].t;
							}
						}
						if (whole)
						{
							return name;
						}
					}
				}
			}
			pAnchor = CPosition3.zero;
			return null;
		}

		[Fact]
		public void Job3_TheClockTurnsDayToNightAndBackAndIsSaved()
		{
			// Quick days: 07:00 to 21:00 in 10 s, the night in about 7 s.
			QuickDays();
			Boot();
			Create("Clock1");
			Do("click OK");
			CDayController day = Game.dayController;
			Assert.Contains("Canvas/InGameMenu/Day [text] 07:", Show());
			Assert.Equal(new Color(0.8f, 0.8f, 0.8f), RenderSettings.ambientSkyColor);
			Assert.Contains("Audio: play MusicDay", Log);
			Light sun = Game.dayController.sun.GetComponent<Light>();
			Assert.True(sun.enabled && sun.intensity == 1f);

			// 20:00: dusk, half way to night, reddish.
			Do("wait 9.3");
			Assert.Contains("Canvas/InGameMenu/Day [text] 20:", Show());
			Color dusk = RenderSettings.ambientSkyColor;
			Assert.InRange(dusk.r, 0.4f, 0.5f);
			Assert.True(dusk.g < dusk.r && dusk.b == dusk.g);
			Assert.InRange(RenderSettings.fogColor.r, 9f / 255f, 178f / 255f);

			// 21:00: night, its music, the sun and the chunks' light map at night.
			Do("wait 1");
			Assert.False(day.isDay);
			Assert.Contains("Canvas/InGameMenu/Day [text] 21:", Show());
			Assert.Contains(" Night 1", Show());
			Assert.Contains("Audio: play MusicNight", Log);
			Assert.Equal(0.1f, RenderSettings.ambientSkyColor.r, 2);
			Assert.False(sun.enabled);
			float seconds = day.seconds;

			// Saved and loaded: still the first night, then the second day.
			Do("click Pause", "click MainMenu", "wait 0.1", "click ButtonLoadWorld_Clock1");
			WaitForWorld();
			day = Game.dayController;
			Assert.False(day.isDay);
			Assert.Equal(1, day.dayCount);
			Assert.InRange(day.seconds, seconds, seconds + 1f);
			Do("wait 7");
			Assert.True(day.isDay);
			Assert.Equal(2, day.dayCount);
			Assert.Contains(" Day 2", Show());
			Assert.Equal(0.8f, RenderSettings.ambientSkyColor.r, 2);
		}

		[Fact]
		public void Job4_AnimalsSpawnAwayFromThePlayerUpToTheCapAndComeBackOnLoad()
		{
			Boot();
			Create("Herd01", true);
			Vector3 player = Game.playerTransform.position;
			var seen = new HashSet<CNpcBase>(Game.npcManager.GetNpcsByType<CNpcBase>(true));
			int spawned = 0;
			const string full = "Cannot generate new NPC, there is 6/6 NPCs in world";
			for (int i = 0; i < 800 && (i % 20 != 0 || !Log.Contains(full)); i++)
			{
				Step("wait 0.5");
				foreach (CNpcBase npc in Game.npcManager.GetNpcsByType<CNpcBase>(true).Where(seen.Add))
				{
					// Just spawned (it walks at most a block in half a second): on the top, away from the player.
					spawned++;
					Assert.Equal(ENpcCategory.Friendly, CConfigNPC.GetCategory(npc.typeOfNpc));
					Assert.True(Vector3.Distance(npc.transform.position, player) > 7f, npc + " at " + npc.transform.position);
				}
			}
			// Up to the cap: 0.7 of the 9 columns of render distance 1.
			Assert.True(spawned >= 3, spawned + " spawned");
			Assert.Contains(full, Log);

			// Saved in the NPC file on leaving, back on load; one saved grazing goes on from there.
			CFriendlyNpc eating = Game.npcManager.GetNpcsByType<CFriendlyNpc>(true).First(n => n.movingState != EMovingState.Eating);
			eating.SetMovingState(EMovingState.Eating);
			Vector3 pasture = eating.transform.position;
			var before = Game.npcManager.GetNpcsByType<CNpcBase>(true).Select(n => Tuple.Create(n.typeOfNpc, n.transform.position)).ToList();
			Do("click Pause", "click MainMenu", "wait 0.1");
			Assert.True(File.Exists(SavePath("Herd01", "NPC")));
			Do("click ButtonLoadWorld_Herd01");
			WaitForWorld();
			// Those whose chunk is not shown yet wait disabled.
			List<CNpcBase> after = Game.npcManager.GetNpcsByType<CNpcBase>(false).ToList();
			Assert.Equal(before.Count, after.Count);
			Assert.All(before, n => Assert.Contains(after, m => m.typeOfNpc == n.Item1 && Vector3.Distance(m.transform.position, n.Item2) < 1.5f));
			CNpcBase grazer = after.Single(n => n.movingState == EMovingState.Eating && Vector3.Distance(n.transform.position, pasture) < 0.1f);
			// It finishes eating on a rare random draw (a tenth of a percent of its decisions, four a second).
			for (int i = 0; i < 2400 && grazer.movingState == EMovingState.Eating; i++)
			{
				Step("wait 0.5");
			}
			Assert.NotEqual(EMovingState.Eating, grazer.movingState);
			Assert.DoesNotContain("NullReferenceException", Log);
		}

		[Fact]
		public void Job4_InSurvivalTheEnemiesOfTheDayCountSpawnToo()
		{
			Boot();
			Create("Wild1");
			Do("click OK");
			var spawned = new HashSet<ENpcType>();
			for (int i = 0; i < 800 && (i % 20 != 0 || !Log.Contains("Cannot generate new NPC, there is 6/6")); i++)
			{
				Step("wait 0.5");
				spawned.UnionWith(Game.npcManager.GetNpcsByType<CNpcBase>(false).Select(n => n.typeOfNpc));
			}
			// Day 1 by day: enemies whose first day is 1 come beside the animals, none of the later ones.
			Assert.Contains(spawned, t => CConfigNPC.GetCategory(t) == ENpcCategory.Enemy);
			Assert.All(spawned, t => Assert.Equal(1, CConfigNPC.npcGeneratorData[t].minDaysCount));
		}

		[Fact]
		public void Job4_AnNpcFallingBelowTheWorldIsRemoved()
		{
			Boot();
			Create("Fall1", true);
			CNpcBase pig = SpawnAhead(ENpcType.Pig);
			Assert.True(pig.isActive);
			// Carried off to where no chunk is loaded, it falls through and is taken out of the world.
			pig.transform.position += new Vector3(300f, 0, 0);
			for (int i = 0; i < 60 && Game.npcManager.GetNpcsByType<CNpcBase>(false).Contains(pig); i++)
			{
				Step("wait 0.5");
			}
			Assert.True(pig.transform.position.y < 0, pig.transform.position.ToString());
			Assert.DoesNotContain(pig, Game.npcManager.GetNpcsByType<CNpcBase>(false));
		}

		[Fact]
		public void Job5_ANightWaveFollowsThePlayerAndStopsAtDawn()
		{
			QuickDays();
			Boot(4);
			Create("Waves1");
			Transform player = Game.playerTransform;
			Do("click OK", "wait 9.5");
			var before = new HashSet<CEnemyNpc>(Game.npcManager.GetNpcsByType<CEnemyNpc>(false));
			Do("wait 0.7");
			// Day 1: two enemies, on a ring 10 to 20 blocks away, coming for the player (one may
			// find no free room: then the next night's wave, one bigger).
			Assert.Contains("CEnemyWaveManager: generate 2 enemies:", Log);
			List<CEnemyNpc> wave = Following(before);
			for (int night = 2; night <= 3 && wave.Count == 0; night++)
			{
				Do("wait 16.4");
				before = new HashSet<CEnemyNpc>(Game.npcManager.GetNpcsByType<CEnemyNpc>(false));
				Do("wait 0.7");
				Assert.Contains("CEnemyWaveManager: generate " + (night + 1) + " enemies:", Log);
				wave = Following(before);
			}
			Assert.True(wave.Count > 0, string.Join("\n", Log.Split('\n').Where(l => l.Contains("enerat"))));
			CEnemyNpc farthest = wave.OrderBy(n => Vector3.Distance(n.transform.position, player.position)).Last();
			float distance = Vector3.Distance(farthest.transform.position, player.position);
			Assert.InRange(distance, 8f, 22f);
			Do("wait 3");
			Assert.True(Vector3.Distance(farthest.transform.position, player.position) < distance - 2f);

			// One more farther off, out of its sight: it only wanders.
			CNpcBase straggler = Game.npcManager.GenerateNPC(ENpcType.Zombie, new Vector3(Mathf.Round(player.position.x) + 19f, player.position.y + 4f, Mathf.Round(player.position.z)), false, true, true);
			Assert.NotNull(straggler);

			// Dawn: the engaged ones stop following or attacking, the farthest others are removed.
			Do("wait 5");
			Assert.True(Game.dayController.isDay);
			Assert.Contains("CEnemyWaveManager: stop ", Log);
			Assert.Contains("CEnemyWaveManager: remove: " + straggler, Log);
			Assert.DoesNotContain(straggler, Game.npcManager.GetNpcsByType<CNpcBase>(false));
		}

		[Fact]
		public void Job6_EnemiesComeForThePlayerAndHitHim()
		{
			QuickDays();
			Boot(4);
			Create("Enemy1");
			Do("click OK", "wait 10.2");
			CDamageEnemyHandler health = Game.playerManager.damageHandler;
			Assert.Equal(100, health.health);
			// At night they see him from afar, come and hit (half way through their attack).
			CEnemyNpc attacker = null;
			for (int i = 0; i < 120 && health.health == 100; i++)
			{
				Step("wait 0.25");
				attacker = attacker ?? Game.npcManager.GetNpcsByType<CEnemyNpc>(true).FirstOrDefault(n => n.movingState == EMovingState.Attacking);
			}
			Assert.NotNull(attacker);
			Assert.True(health.health < 100);
			Assert.Contains("Canvas/InGameMenu/Health [text] " + health.health, Show());
			// Paused and resumed, it keeps its night pace.
			Assert.True(Game.dayController.isNight);
			Do("click Pause", "click Resume");
			Assert.Equal(1.3f, attacker.GetComponent<Animator>().speed, 3);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void Job8_HittingAnAnimalHurtsItMakesItFleeAndKillingItGivesItsMeat(bool pBlood)
		{
			Boot();
			if (!pBlood)
			{
				Do("click Options", "click Blood", "click Back");
			}
			Create("Hunt01");
			// The pick axe of the survival inventory in hand: 4 damage, reach 9.
			Do("click OK", "click Inventory", "click BlocksTab", "click Slot1", "click ItemStonePickAxe", "click Back");
			Transform player = Game.playerTransform;
			// A chicken (10 health) spawned by the manager 3 blocks ahead, on the ground there.
			Vector3 ahead = player.position + new Vector3(player.forward.x, 0, player.forward.z).normalized * 3f + new Vector3(0, 3, 0);
			CNpcBase animal = Game.npcManager.GenerateNPC(ENpcType.Chicken, ahead, false, true, true);
			Assert.NotNull(animal);
			bool hit = false;
			for (int i = 0; i < 12 && animal.alive; i++)
			{
				// Look at it and tap: the swing hits 0.2 s later.
				short health = animal.damageHandler.health;
				Do(Look(animal.transform.position + new Vector3(0, 0.5f, 0) - Camera.main.transform.position, true), "tap", "wait 0.25");
				if (!hit && animal.damageHandler.health < health)
				{
					// The first hit: the weapon's damage, blood unless it is off in the options, and the animal runs off.
					hit = true;
					Assert.Equal(health - CConfigWeapons.GetWeaponInfo(EBlockType.StonePickAxe).damage, animal.damageHandler.health);
					Assert.Equal(EMovingState.Running, animal.movingState);
					Assert.Equal(pBlood, UnityEngine.Object.FindObjectsOfType<CBloodParticlePoolId>().Any(b => b.gameObject.activeInHierarchy));
				}
				Do("wait 0.2");
			}
			Assert.True(hit && animal.dead, "the animal was not killed");
			// Killed by the player: its meat is in the inventory.
			Assert.True(Game.playerManager.GetAmountItem(EBlockType.RawMeat) > 0);
		}

		[Fact]
		public void Job7_AnimalsWanderAndEatGrass()
		{
			Boot();
			Create("Herd02", true);
			Do("wait 60");
			var start = Game.npcManager.GetNpcsByType<CNpcBase>(true).ToDictionary(n => n, n => n.transform.position);
			Assert.NotEmpty(start);
			bool walked = false;
			// An animal grazing stands on grass, which is earth once it has eaten.
			var pastures = new HashSet<CPosition3>();
			bool grazed = false;
			for (int i = 0; i < 600 && !(walked && grazed); i++)
			{
				Step("wait 0.5");
				walked |= start.Any(n => n.Key.isActive && n.Key.movingState == EMovingState.Walking && Vector3.Distance(n.Key.transform.position, n.Value) > 2f);
				pastures.UnionWith(Game.npcManager.GetNpcsByType<CFriendlyNpc>(true).Where(n => n.movingState == EMovingState.Eating)
					.Select(n => new CPosition3(n.transform.position + new Vector3(0, -0.5f, 0))));
				grazed = pastures.Any(c => World.GetBlock(c).type == EBlockType.Earth);
			}
			Assert.True(walked, "no animal walked off");
			Assert.True(grazed, "no animal ate grass");
		}

		[Fact]
		public void Job9_APlacedTorchLightsTheBlocksNearItAndFollowsTheDaylight()
		{
			QuickDays();
			Boot();
			Create("Torch1", true);
			Do("click Slot3", "click Inventory", "click BlocksTab", "click ItemTorch", "click Back");
			Assert.Equal(EBlockType.Torch, Game.bottomBar.SelectedItemType);
			CPosition3 cell = AimAtGroundAhead();
			CChunk chunk = World.GetChunkByWorldPosition(new CPosition3(cell.x, cell.y - 1, cell.z));
			Assert.Equal(0f, GroundLight(chunk, cell));

			Do("tap", "wait 0.5");
			Assert.Equal(EBlockType.Torch, World.GetBlock(cell).type);
			// The ground under the torch is lit in the chunk's mesh (1.2, less 0.1 a block away).
			for (int i = 0; i < 20 && GroundLight(chunk, cell) < 1f; i++)
			{
				Do("wait 0.1");
			}
			Assert.True(GroundLight(chunk, cell) >= 1f, GroundLight(chunk, cell) + " " + cell + " " + World.GetBlock(new CPosition3(cell.x, cell.y - 1, cell.z)).type + " " + chunk.position);
			CTorchLight torch = UnityEngine.Object.FindObjectsOfType<CTorchLight>().Single(t => t.transform.position == cell.ToVector3());
			Assert.True(torch.gameObject.activeInHierarchy);
			Light light = torch.GetComponent<Light>();

			// At night it shines fully, by day it is out.
			for (int i = 0; i < 40 && Game.dayController.isDay; i++)
			{
				Do("wait 0.5");
			}
			Do("wait 0.6");
			Assert.False(Game.dayController.isDay);
			Assert.Equal(1f, light.intensity, 2);
			Do("wait 10");
			Assert.True(Game.dayController.isDay);
			Assert.Equal(0f, light.intensity, 2);
		}

		[Fact]
		public void Job6_ASkeletonsArrowHurtsThePlayer()
		{
			Boot();
			Create("Archer");
			Do("click OK");
			Transform player = Game.playerTransform;
			CDamageEnemyHandler health = Game.playerManager.damageHandler;
			CNpcBase skeleton = SpawnAhead(ENpcType.Skeleton);
			Assert.NotNull(skeleton);
			// It sees him in its reach and shoots (half way through its attack); the arrow hurts him.
			for (int i = 0; i < 40 && health.health == 100; i++)
			{
				Step("wait 0.25");
			}
			Assert.True(health.health < 100);
			Assert.Equal(EMovingState.Attacking, skeleton.movingState);
			Assert.True(Vector3.Distance(skeleton.transform.position, player.position) > 4f);
			Assert.Contains("Audio: play EWeaponType.Bow", Log);
		}

		[Fact]
		public void Job6_AnEnemyBreaksTheWallThePlayerBuiltAroundHimself()
		{
			QuickDays();
			Boot();
			Create("Walled");
			Do("click OK");
			Transform player = Game.playerTransform;
			List<CPosition3> wall = WallIn(null);
			CNpcBase zombie = SpawnAhead(ENpcType.Zombie);
			// It stands on the ground found below the spot it was asked for.
			Vector3 spawned = zombie.transform.position;
			Assert.Equal(World.GetHighestBlockHeight(Mathf.RoundToInt(spawned.x), Mathf.RoundToInt(spawned.z)) + 1, spawned.y, 3);
			// At night it comes, walks round the wall looking for a way, and at last breaks into it.
			Do("wait 10.2");
			for (int i = 0; i < 120 && wall.All(c => World.GetBlock(c) != null); i++)
			{
				Step("wait 0.25");
			}
			// It, or one of the night's wave, stands by the broken block, outside.
			CPosition3 broken = wall.Single(c => World.GetBlock(c) == null);
			Assert.Contains(Game.npcManager.GetNpcsByType<CEnemyNpc>(true), n => CVector3.Distance2D(broken.ToVector3(), n.transform.position) < 2f);
			Assert.True(Vector3.Distance(zombie.transform.position, player.position) > 1.5f);
		}
		[Fact]
		public void Job6_AnEnemyBreaksTheClosedDoorInTheWall()
		{
			QuickDays();
			Boot();
			Create("Walled");
			Do("click OK");
			// The same earth ring, with a wooden door in the cell ahead, set as his hand sets it: facing him.
			Transform player = Game.playerTransform;
			CPosition3 feet = Game.playerManager.bottomPosition + new Vector3(0, 0.5f, 0);
			var door = new CPosition3(feet.x + Mathf.RoundToInt(player.forward.x), feet.y, feet.z + Mathf.RoundToInt(player.forward.z));
			Assert.NotNull(World.CreateBlock(EBlockType.DoorWood, door, new SDirectionInfo(Game.handPicker.GetPlayerDirection(), EDirection.Front), ESource.PlayerOrNPC));
			WallIn(door);
			CNpcBase zombie = SpawnAhead(ENpcType.Zombie);
			// At night it comes to the door and hits it (its top half first) until the whole door is gone, then him.
			Do("wait 10.2");
			for (int i = 0; i < 80 && Game.playerManager.damageHandler.health == 100; i++)
			{
				Step("wait 0.25");
			}
			Assert.Null(World.GetBlock(door));
			Assert.Null(World.GetBlock(new CPosition3(door.x, door.y + 1, door.z)));
			Assert.True(Game.playerManager.damageHandler.health < 100);
			Assert.True(CVector3.Distance2D(zombie.transform.position, door.ToVector3()) < 1f);
		}

		#endregion
	}
}
