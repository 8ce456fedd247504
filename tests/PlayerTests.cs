// Tests of the jobs of issue 6 (building, mining and the player's life), run through the host's
// scene builders and the device, as the program runs them.
using System.Globalization;
using CraftingDead;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayerTests : CHostTest
	{
		#region Helpers

		/// <summary>
		/// Turns the view (22.5 degrees down, lowered a little after each round, walking on after
		/// two) until its centre aims at the top of the ground 2 to 6 away with two free cells above
		/// it (and free cells around, for a bed) and no creature there; returns the lower free cell,
		/// where a block would be built.
		/// </summary>
		private CPosition3 AimAtGround()
		{
			Do("look 0 -1000", "look 0 450");
			for (int turn = 0; turn < 80; turn++)
			{
				RaycastHit hit;
				if (CentreHit(6f, out hit) && hit.normal.y > 0.9f && hit.distance > 2f)
				{
					var cell = CellOnTop(hit);
					bool free = Physics.OverlapBox(cell.ToVector3(), new Vector3(1f, 1.5f, 1f), Quaternion.identity, LayerMasks.Living).Length == 0;
					foreach (CPosition3 near in new[] { cell, cell + CPosition3.up, cell + CPosition3.left, cell + CPosition3.right, cell + CPosition3.forward, cell + CPosition3.back })
					{
						free &= Game.world.GetBlock(near) == null;
					}
					if (free)
					{
						return cell;
					}
				}
				Do(turn % 20 == 19 ? "look 100 -40" : "look 100 0");
				if (turn % 40 == 39)
				{
					Do("look 0 80", "move 0 1 1", "wait 0.5");
				}
			}
			Assert.Fail("no ground to aim at\n" + Log);
			return default(CPosition3);
		}

		/// <summary>Builds the spikes in hand ahead and walks on until the player touches them (they wear by one).</summary>
		private void WalkIntoSpikes()
		{
			CPosition3 cell = AimAtGround();
			Do("tap", "look 0 300");
			CBlock spikes = Game.world.GetBlock(cell);
			for (int i = 0; i < 20 && spikes.DamageHandler.health == spikes.DamageHandler.maxHealth; i++)
			{
				Do("move 0 1 0.1");
			}
			Assert.True(spikes.DamageHandler.health < spikes.DamageHandler.maxHealth);
		}

		private static CPlayerManager Player
		{
			get { return Game.playerManager; }
		}

		private static EBlockType TypeAt(CPosition3 pCell)
		{
			CBlock block = Game.world.GetBlock(pCell);
			return block == null ? EBlockType.None : block.type;
		}

		/// <summary>Leaves to the main menu (which saves the world) and loads the world again.</summary>
		private void Reload(string pName)
		{
			Do("click Pause", "click MainMenu", "wait 0.1");
			Do("click ButtonLoadWorld_" + pName);
			WaitForWorld();
		}

		#endregion

		#region Jobs

		[Fact]
		public void Job1_PlaceABlock()
		{
			Boot();
			Create("Builder1");
			Do("click OK", "click Slot0");
			CPosition3 cell = AimAtGround();
			Do("tap");
			Assert.Equal(EBlockType.PlankWood, TypeAt(cell));
			Assert.Equal(99, Player.GetAmountItem(EBlockType.PlankWood));

			// Straight down the aimed cell is the player's own: refused.
			Do("wait 0.5", "look 0 -1000", "tap", "wait 0.5");
			Assert.Equal(99, Player.GetAmountItem(EBlockType.PlankWood));
			// Unless a plant stands there: the block replaces it and the body is pushed up on top.
			var feet = new CPosition3(Player.bottomPosition + new Vector3(0, 0.5f, 0));
			Game.world.CreateBlock(EBlockType.GreenBush, feet, SDirectionInfo.defaultDirection, ESource.PlayerOrNPC);
			Do("tap", "wait 0.5");
			Assert.Equal(EBlockType.PlankWood, TypeAt(feet));
			Assert.InRange(Player.bottomPosition.y - feet.y, 0.45f, 0.55f);

			Reload("Builder1");
			Assert.Equal(EBlockType.PlankWood, TypeAt(cell));
		}

		[Fact]
		public void Job2_MineABlock()
		{
			Boot();
			Create("Miner1");
			Do("click OK", "click Slot0");
			Assert.DoesNotContain("HealthSlider", Show());
			CPosition3 cell = AimAtGround();
			CPosition3 ground = cell - CPosition3.up;
			EBlockType groundType = TypeAt(ground);

			// A block just placed goes at once, back into the inventory.
			Do("tap", "hold 0.8");
			Assert.Equal(EBlockType.None, TypeAt(cell));
			Assert.Equal(100, Player.GetAmountItem(EBlockType.PlankWood));

			// The bare hand wears the ground down blow by blow, the slider shows it, then it breaks.
			Do("click Slot6", "hold 1");
			CBlock block = Game.world.GetBlock(ground);
			Assert.True(block.DamageHandler.health < block.DamageHandler.maxHealth);
			float percent = 100f * block.DamageHandler.health / block.DamageHandler.maxHealth;
			Assert.Contains("HealthSlider/Slider [slider] " + percent.ToString(CultureInfo.InvariantCulture) + " (0..100)", Show());
			for (int i = 0; i < 20 && TypeAt(ground) != EBlockType.None; i++)
			{
				Do("hold 0.5");
			}
			Assert.Equal(EBlockType.None, TypeAt(ground));
			Assert.Equal(1, Player.GetAmountItem(groundType));

			// A tool strikes through its swing (the clip's Attack event).
			Do("wait 0.5", "click Inventory", "click ItemStonePickAxe", "click Inventory");
			block = Game.handPicker.aimedBlock;
			int health = block.DamageHandler.health;
			Do("hold 1");
			Assert.True(block.DamageHandler.health < health);
		}

		[Fact]
		public void Job3_DoorsChestsCraftingTableAndFurnace()
		{
			Boot();
			Create("Doors1", true);
			Do("click Slot5");
			CPosition3 door = AimAtGround();
			Do("tap", "wait 0.5", "tap");
			Assert.True(Game.world.IsDoorOpen(door));

			// A chest keeps what is put in it.
			Do("click Inventory", "click ItemChest", "click Inventory");
			CPosition3 chest = AimAtGround();
			Do("tap", "wait 0.5", "tap");
			Assert.Equal("ChestMenu", Menu());
			Do("click InventoryGrid/Viewport/Table/ItemStones", "click Back", "tap");
			Assert.Matches("ChestMenu/ChestGrid/Viewport/Table/\\w*Stones ", Show());
			Do("click Back");

			// Crafting table and furnace open the crafting tab with that source near.
			Do("click Inventory", "click ItemCraftingTable", "click Inventory");
			AimAtGround();
			Do("tap", "wait 0.5", "tap");
			Assert.Equal("CrossMenu", Menu());
			Assert.Contains("CraftPage/Items/CraftPlankWood", Show());
			Assert.True(Game.crossMenu.GetCraftManager().IsNearCraftingTable);
			Do("click Back", "click Inventory", "click BlocksTab", "click ItemFurnace", "click Inventory");
			CPosition3 furnace = AimAtGround();
			Do("tap", "wait 0.5", "tap");
			Assert.True(Game.crossMenu.GetCraftManager().IsNearFurnace, TypeAt(furnace) + " " + furnace + " " + Player.transform.position + " " + Menu());
			Do("click Back");

			Reload("Doors1");
			Assert.True(Game.world.IsDoorOpen(door));
			Assert.Single(Game.world.GetChest(chest).items);
		}

		[Fact]
		public void Job4_EatFood()
		{
			Boot();
			Create("Eater1");
			Do("click OK");
			Player.AddItem(EBlockType.Apple, 2, false);
			Player.AddItem(EBlockType.RottenFlesh, 1, false);
			Player.GetDamage(new DamageInfo(30, EWeaponType.Unspecified));
			Do("click Inventory", "click ItemApple", "click Inventory", "tap");
			Assert.Equal(80, Player.damageHandler.health);
			Assert.Equal(1, Player.GetAmountItem(EBlockType.Apple));

			// Bad food always harms.
			Do("click Inventory", "click ItemRottenFlesh", "click Inventory", "tap");
			Assert.Equal(70, Player.damageHandler.health);
			Assert.Equal(0, Player.GetAmountItem(EBlockType.RottenFlesh));
			// And kills as a hit does.
			Player.AddItem(EBlockType.RottenFlesh, 1, false);
			Player.GetDamage(new DamageInfo(62, EWeaponType.Unspecified));
			Do("click Inventory", "click ItemRottenFlesh", "click Inventory", "tap", "wait 0.1");
			Assert.Contains("Player died", Log);
			Assert.Equal("DeathMenu", Menu());
		}

		[Fact]
		public void Job5_RotateBeforePlacing()
		{
			Boot();
			Create("Turner1", true);
			Do("click Slot1");
			Mesh preview = Object.FindObjectOfType<CInHandChunk>().GetComponent<MeshFilter>().mesh;
			Vector3[] before = preview.vertices;
			Do("click RotateForward");
			Assert.NotEqual(before, preview.vertices);
			CPosition3 cell = AimAtGround();
			Do("tap");
			Assert.Equal(ERotation.R90, Game.world.GetBlock(cell).directions.blockRotationX);
		}

		[Fact]
		public void Job6_SpikesHurtAndTheWorldCatchesTheFall()
		{
			Boot();
			Create("Spiked1");
			Do("click OK");
			Player.AddItem(EBlockType.WoodSpikes, 1, false);
			Do("click Inventory", "click ItemWoodSpikes", "click Inventory");
			Transform camera = Camera.main.transform;
			Vector3 rest = camera.localPosition;
			WalkIntoSpikes();
			Assert.Equal(95, Player.damageHandler.health);
			Assert.Contains("InGameMenu/Health [text] 95", Show());
			Assert.NotEqual(rest, camera.localPosition);

			// Fallen out below the world: put back on top of the column.
			Vector3 position = Player.transform.position;
			Player.transform.position = new Vector3(position.x, -5, position.z);
			EngineHost.RunFrame();
			Assert.InRange(Player.bottomPosition.y - Game.world.GetHighestBlockHeight((int)position.x, (int)position.z), 0.4f, 0.6f);
			Do("wait 0.5");
			Assert.InRange(Player.bottomPosition.y - Game.world.GetHighestBlockHeight((int)position.x, (int)position.z), 0.4f, 0.6f);

			// Immortal in creative.
			Do("click Pause", "click MainMenu", "wait 0.1");
			Create("Spiked2", true);
			Do("click Slot6");
			WalkIntoSpikes();
			Assert.Equal(100, Player.damageHandler.health);
		}

		[Fact]
		public void Job7_DieAndRespawnAtTheBed()
		{
			Boot();
			Create("Sleeper1");
			Do("click OK");
			Player.AddItem(EBlockType.Bed, 1, false);
			Do("click Inventory", "click ItemBed", "click Inventory");
			CPosition3 bed = AimAtGround();
			Do("tap");
			Assert.Equal(EBlockType.Bed, TypeAt(bed));

			// Death while a crafting table is being made (2 s): the queue is dropped, the menu closes.
			Do("click Inventory", "click CraftTab", "click CraftCraftingTable");
			Assert.Equal(96, Player.GetAmountItem(EBlockType.PlankWood));
			Player.GetDamage(new DamageInfo(1000, EWeaponType.Unspecified));
			Do("wait 0.1");
			DrainWorker();
			Assert.Equal("DeathMenu", Menu());
			Do("click Respawn");
			WaitForWorld();
			Do("wait 3");
			Assert.Equal("InGameMenu", Menu());
			Assert.Equal(0, Player.GetAmountItem(EBlockType.CraftingTable));
			Assert.Equal(100, Player.damageHandler.health);
			Assert.Equal(new Vector2(bed.x, bed.z), new Vector2(Player.transform.position.x, Player.transform.position.z));

			// A save made while dead respawns on load, at the bed.
			Player.transform.position += Vector3.right * 3;
			Player.GetDamage(new DamageInfo(1000, EWeaponType.Unspecified));
			Do("wait 0.1", "click MainMenu", "wait 0.1");
			Do("click ButtonLoadWorld_Sleeper1");
			WaitForWorld();
			Assert.Equal(100, Player.damageHandler.health);
			Assert.Equal(new Vector2(bed.x, bed.z), new Vector2(Player.transform.position.x, Player.transform.position.z));
		}

		[Fact]
		public void Job8_AdForHealth()
		{
			Boot();
			Create("Healed1");
			Do("click OK");
			Assert.DoesNotContain("WatchAd", Show());
			Player.GetDamage(new DamageInfo(60, EWeaponType.Unspecified));
			Do("wait 0.1");
			int mark = Log.Length;
			Do("click WatchAd");
			Assert.Equal(90, Player.damageHandler.health);
			Assert.Contains("showInterstitial, intersHealth", Log.Substring(mark));
			// Still hurt: the button waits its cool-down; at full health it hides.
			Assert.Contains("HealthAd/WatchAd [button, off]", Show());
			Do("wait 20");
			Do("click WatchAd");
			Assert.Equal(100, Player.damageHandler.health);
			Assert.DoesNotContain("WatchAd", Show());
			// Hurt again: the button comes back.
			Player.GetDamage(new DamageInfo(10, EWeaponType.Unspecified));
			Do("wait 0.1");
			Assert.Contains("HealthAd/WatchAd [button", Show());
		}

		[Fact]
		public void Job9_PickedItemsAndTooltips()
		{
			Boot();
			Create("Notes1");
			Do("click OK", "click Slot0");
			CPosition3 cell = AimAtGround();
			Do("tap", "hold 0.8");
			Assert.Contains("Text [text] +1", Show());

			// Out of arrows shows at once; the bed's notice waits its turn, each with its sound.
			Player.AddItem(EBlockType.StoneBow, 1, false);
			Player.AddItem(EBlockType.Bed, 1, false);
			Do("click Inventory", "click ItemStoneBow", "click Inventory", "tap", "wait 0.1");
			Assert.Contains("Tooltip/Text [text] Out of ", Show());
			int mark = Log.Length;
			Do("click Inventory", "click ItemBed", "click Inventory", "tap", "wait 0.1");
			Assert.Equal(EBlockType.Bed, TypeAt(cell));
			Assert.Contains("Tooltip/Text [text] Out of ", Show());
			Do("wait 3");
			Assert.Contains("Tooltip/Text [text] Respawn point was set.", Show());
			Assert.Contains("Audio: play EOthersSound.Tooltip", Log.Substring(mark));
		}

		#endregion
	}
}
