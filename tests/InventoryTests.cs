// Tests of the inventory jobs of issue 7 (inventory, hotbar, crafting, furnace, chests, armour,
// weapons), run through the host's scene builders and the device, as the program runs them.
using System;
using CraftingDead;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class InventoryTests : CHostTest
	{
		#region Helpers

		/// <summary>A new survival world past its first-start help.</summary>
		private void Survival(string pName)
		{
			Boot();
			Create(pName);
			Do("click OK");
		}

		private static int Amount(EBlockType pType)
		{
			return Game.playerManager.GetAmountItem(pType);
		}

		/// <summary>How far the player has moved on the ground since pFrom.</summary>
		private static float Walked(Vector3 pFrom)
		{
			Vector3 way = Game.playerTransform.position - pFrom;
			way.y = 0;
			return way.magnitude;
		}

		/// <summary>What `show` prints for a widget whose path ends with pName ("" when not shown).</summary>
		private static string Shown(string pName)
		{
			foreach (string line in Show().Split('\n'))
			{
				int at = line.IndexOf("/" + pName + " [", StringComparison.Ordinal);
				if (at >= 0)
				{
					return line.Substring(line.IndexOf("] ", at, StringComparison.Ordinal) + 2).Trim();
				}
			}
			return "";
		}

		/// <summary>The block a hit on the screen's middle touches (null: none).</summary>
		private static CBlock Touched(RaycastHit pHit)
		{
			return Game.world.GetBlock((CPosition3)(pHit.point - pHit.normal * 0.05f));
		}

		private static bool IsChest(RaycastHit pHit)
		{
			return Touched(pHit) is CBlock chest && chest.type == EBlockType.Chest;
		}

		/// <summary>
		/// Turns the view (as a user looks around, by pStep and lower after each round, walking on
		/// after two rounds) until the middle of the screen shows what pWanted accepts within
		/// reach, then taps there.
		/// </summary>
		private void TapOn(Func<RaycastHit, bool> pWanted, string pStep = "look 160 0")
		{
			for (int turn = 0; turn < 48; turn++)
			{
				RaycastHit hit;
				if (CentreHit(6f, out hit) && pWanted(hit))
				{
					Do("tap", "wait 0.1");
					return;
				}
				Do(turn % 12 == 11 ? "look 160 -40" : pStep);
				if (turn % 24 == 23)
				{
					// Nothing here: walk on a few steps and look again from the middle height.
					Do("look 0 120", "move 0 1 1", "wait 0.5", "look 0 -60");
				}
			}
			Assert.Fail("nothing to tap in view from " + Game.playerTransform.position);
		}

		/// <summary>
		/// Builds the item in hand on the top of the ground 2 to 6 away (not on a station, which a
		/// tap would open) with no creature on it.
		/// </summary>
		private void PlaceAhead()
		{
			Do("look 0 -60");
			TapOn(hit => hit.normal.y > 0.9f && hit.distance > 2f && Touched(hit) is CBlock ground && ground.type < EBlockType.Chest
				&& Physics.OverlapBox(hit.point + Vector3.up, Vector3.one, Quaternion.identity, LayerMasks.Living).Length == 0);
		}

		/// <summary>
		/// Crafts one of the recipe on the crafting tab, waits pSeconds for it, then puts the
		/// product on hotbar slot 1, closes the menu and builds it ahead.
		/// </summary>
		private void CraftAndPlace(string pRecipe, EBlockType pType, float pSeconds)
		{
			Do("click Inventory", "click CraftTab", "click Craft" + pRecipe, "wait " + pSeconds, "click BlocksTab", "click Slot1", "click Item" + pType, "click Back");
			Assert.Equal(1, Amount(pType));
			PlaceAhead();
			Assert.Equal(0, Amount(pType));
		}

		#endregion

		#region Jobs

		[Fact]
		public void Job1_TheInventoryButtonOpensTheCrossMenuAndStopsMovement()
		{
			Survival("Bagged1");
			Do("click Inventory");
			Assert.Equal("CrossMenu", Menu());
			string shown = Show();
			foreach (string tab in new[] { "ArmorTab", "CraftTab", "BlocksTab", "FusionTab" })
			{
				Assert.Contains("Canvas/CrossMenu/" + tab + " [button]", shown);
			}
			// The blocks tab is open first: the start kit not on the hotbar.
			Assert.Contains("BlocksPage/InventoryGrid/Viewport/Table/ItemStonePickAxe [button] 1", shown);
			Assert.False(Game.firstPersonController.enabled);
			Vector3 before = Game.playerTransform.position;
			Do("move 0 1 1");
			Assert.True(Walked(before) < 0.01f);

			Do("click Back");
			Assert.Equal("InGameMenu", Menu());
			Assert.True(Game.firstPersonController.enabled);
			Do("move 0 1 1");
			Assert.True(Walked(before) > 0.5f);
		}

		[Fact]
		public void Job2_AHotbarSlotPutsItsItemInHandAndGoesBackToTheGridWithTheInventoryOpen()
		{
			Survival("Bagged2");
			Mesh handBlock = Game.handItemController.transform.Find("HandBlock").GetComponent<MeshFilter>().sharedMesh;
			Do("click Slot1");
			Assert.Empty(handBlock.vertices);
			Do("click Slot0");
			Assert.Equal(EBlockType.PlankWood, Game.bottomBar.SelectedItemType);
			Assert.NotEmpty(handBlock.vertices);
			Assert.False(Game.handItemController.IsAnyWeaponInHand);

			// The pickaxe on slot 1: its stone model is in hand instead of a block.
			Do("click Slot1", "click Inventory", "click ItemStonePickAxe", "click Back", "click Slot0", "click Slot1");
			Assert.Empty(handBlock.vertices);
			Assert.True(Game.handItemController.IsAnyWeaponInHand);
			Assert.True(Game.handItemController.transform.Find("PickAxe/Stone").gameObject.activeInHierarchy);

			// With the inventory open, a filled slot's item goes back to the grid.
			Do("click Inventory", "click Slot4");
			Assert.Equal("", Shown("Slot4"));
			Assert.Equal("20", Shown("ItemTorch"));
			Assert.Equal(20, Amount(EBlockType.Torch));
		}

		[Fact]
		public void Job3_AGridTileSwapsIntoTheSelectedHotbarSlot()
		{
			Survival("Bagged3");
			// Slot 0 holds the planks: the cactus takes its place and the planks go to the grid.
			Do("click Slot0", "click Inventory", "click ItemCactus");
			Assert.Equal(EBlockType.Cactus, Game.bottomBar.SelectedItemType);
			Assert.Equal("8", Shown("Slot0"));
			Assert.Equal("100", Shown("ItemPlankWood"));
			Assert.Equal("", Shown("ItemCactus"));
			Assert.Equal(100, Amount(EBlockType.PlankWood));
			Assert.Equal(8, Amount(EBlockType.Cactus));
		}

		[Fact]
		public void Job4_CraftingTakesTheResourcesAndQueuesTheProductWhenTheSourceIsNear()
		{
			Survival("Bagged4");
			Do("click Inventory", "click CraftTab");
			// The chest needs a crafting table near: nothing happens.
			Do("click CraftChest");
			Assert.Equal(100, Amount(EBlockType.PlankWood));
			Assert.Equal("00:00", Shown("Waiting0/Time"));

			// The table needs no source: 4 planks go at once, the table comes after 2 s.
			Do("click CraftCraftingTable");
			Assert.Equal(96, Amount(EBlockType.PlankWood));
			Assert.Equal("1x", Shown("Waiting0/Multiplier"));
			Assert.Equal(0, Amount(EBlockType.CraftingTable));
			Do("wait 2.1");
			Assert.Equal(1, Amount(EBlockType.CraftingTable));
			Assert.Equal("00:00", Shown("Waiting0/Time"));

			// Placed ahead, the table is near when the menu opens.
			Do("click BlocksTab", "click Slot1", "click ItemCraftingTable", "click Back");
			PlaceAhead();
			Assert.Equal(0, Amount(EBlockType.CraftingTable));
			// The furnace's stones are missing: nothing happens.
			Do("click Inventory", "click CraftTab", "click CraftFurnace");
			Assert.Equal("", Shown("Waiting0/Multiplier"));
			Do("click CraftChest");
			Assert.Equal(88, Amount(EBlockType.PlankWood));
			Assert.Equal("1x", Shown("Waiting0/Multiplier"));

			// Death drops the queue: the chest never comes.
			Game.playerManager.GetDamage(new DamageInfo(1000, EWeaponType.Unspecified));
			Do("wait 0.1", "click Respawn");
			WaitForWorld();
			Do("click Inventory", "click CraftTab");
			Assert.Equal("00:00", Shown("Waiting0/Time"));
			Do("wait 3.5");
			Assert.Equal(0, Amount(EBlockType.Chest));
		}

		[Fact]
		public void Job5_TheFurnaceBurnsFuelAndMeltsAResourceOverItsTime()
		{
			Survival("Melted5");
			// What mining would give: stones for the furnace and coal to melt.
			Game.playerManager.AddItem(EBlockType.Stones, 8);
			Game.playerManager.AddItem(EBlockType.Coal, 2);
			Do("click Inventory", "click FusionTab", "click TabEnergy", "click ItemPlankWood");
			// No furnace near: the fuel is kept.
			Assert.Equal(100, Amount(EBlockType.PlankWood));
			Assert.Equal("0", Shown("FusionPage/Energy"));
			Do("click Back");

			CraftAndPlace("CraftingTable", EBlockType.CraftingTable, 2.1f);
			CraftAndPlace("Furnace", EBlockType.Furnace, 4.1f);
			// Near the furnace but without energy: the coal stays.
			Do("click Inventory", "click FusionTab", "click TabResource", "click ItemCoalIngot");
			Assert.Equal(2, Amount(EBlockType.Coal));
			Assert.Equal("1", Shown("FusionPage/Resource0/Amount"));

			// A plank gives 1 energy; a coal ingot takes 15 s at 1 a minute.
			Do("click TabEnergy", "click ItemPlankWood");
			Assert.Equal(95, Amount(EBlockType.PlankWood));
			Assert.Equal("1", Shown("FusionPage/Energy"));
			Do("click TabResource", "click ItemCoalIngot");
			Assert.Equal(1, Amount(EBlockType.Coal));
			Assert.Equal("0.75", Shown("FusionPage/Energy"));
			Assert.Equal("1x", Shown("FusionPage/Waiting0/Multiplier"));
			Do("wait 14.5");
			Assert.Equal(0, Amount(EBlockType.CoalIngot));
			Do("wait 0.6");
			Assert.Equal(1, Amount(EBlockType.CoalIngot));
		}

		[Fact]
		public void Job6_AChestKeepsWhatIsMovedIntoItAcrossSaveAndLoad()
		{
			Survival("Stored6");
			CraftAndPlace("CraftingTable", EBlockType.CraftingTable, 2.1f);
			CraftAndPlace("Chest", EBlockType.Chest, 3.1f);
			// The view is on the chest: a tap opens it.
			TapOn(IsChest);
			Assert.Equal("ChestMenu", Menu());
			Assert.Equal("8", Shown("InventoryGrid/Viewport/Table/ItemCactus"));
			Do("click ItemCactus", "click ItemTorch");
			Assert.Equal("8", Shown("ChestGrid/Viewport/Table/ChestItemCactus"));
			Assert.Equal("", Shown("ItemCactus"));
			Assert.Equal(0, Amount(EBlockType.Cactus));
			Do("click ChestItemTorch");
			Assert.Equal(20, Amount(EBlockType.Torch));
			Do("click Back");
			Assert.Equal("InGameMenu", Menu());

			Do("click Pause", "click MainMenu", "wait 0.1");
			DrainWorker();
			Assert.Contains("\"type\":" + (int)EBlockType.Cactus + ",\"amount\":8", System.IO.File.ReadAllText(SavePath("Stored6", "world")));
			Do("click ButtonLoadWorld_Stored6");
			WaitForWorld();
			// The load keeps the player's place and heading but not the camera's tilt: looking down finds the chest.
			TapOn(IsChest, "look 0 -15");
			Assert.Equal("ChestMenu", Menu());
			Assert.Equal("8", Shown("ChestItemCactus"));
			Assert.Equal("", Shown("ChestItemTorch"));
			Do("click ChestItemCactus");
			Assert.Equal(8, Amount(EBlockType.Cactus));
		}

		[Fact]
		public void Job7_WornArmourAddsItsPowerToThePercentShownAndThePlayer()
		{
			Boot();
			Create("Armored7", true);
			Do("click Inventory", "click ArmorTab", "click ItemAIronHelmet", "click ItemADiaVest");
			Assert.Equal("Armor: 30 %", Shown("ArmorValue"));
			Assert.Equal("30", Shown("Armor"));
			Assert.Equal(30, Game.playerManager.damageHandler.armor);
			// Another helmet takes the worn one's place.
			Do("click ItemAGoldHelmet");
			Assert.Equal("Armor: 33 %", Shown("ArmorValue"));
			// Tapping a worn piece takes it off.
			Do("click Worn0");
			Assert.Equal("Armor: 25 %", Shown("ArmorValue"));
			Assert.Equal(25, Game.playerManager.damageHandler.armor);
		}

		[Fact]
		public void Job8_AWeaponHitsHarderAndTheBowShootsItsArrows()
		{
			Survival("Armed8");
			// What mining would give: a stone and leaves for a bow and four arrows.
			Game.playerManager.AddItem(EBlockType.Stones, 1);
			Game.playerManager.AddItem(EBlockType.Leaves, 2);
			Do("click Inventory", "click CraftTab", "click TabWeapon", "click CraftStoneBow", "click CraftStoneArrow", "wait 4.2", "click Back");
			Assert.Equal(4, Amount(EBlockType.StoneArrow));

			// The bare hand (empty slot 1) takes 1 from a soft block of the ground, the stone pickaxe 4.
			CBlock block = null;
			Do("click Slot1", "look 0 -60");
			TapOn(hit => hit.normal.y > 0.9f && (block = Touched(hit)) != null && CConfigBlocks.GetDamageType(block.type) == EDamageType.DamageSoft && block.health > 7);
			int full = block.blockData.maxHealth;
			Assert.Equal(full - 1, block.health);
			Do("click Slot2", "click Inventory", "click BlocksTab", "click ItemStonePickAxe", "click Back", "tap", "wait 0.5");
			Assert.Equal(full - 5, block.health);

			// A shot takes a stone arrow and launches it.
			Do("click Slot3", "click Inventory", "click ItemStoneBow", "click Back", "look 0 100", "tap", "wait 0.8");
			Assert.Equal(3, Amount(EBlockType.StoneArrow));
			GameObject arrow = GameObject.Find("Arrow(Clone)");
			Assert.True(arrow != null && arrow.activeSelf);
			Assert.True(Vector3.Distance(arrow.transform.position, Game.playerTransform.position) > 3f);
			// An enemy standing against the player, facing him, is hit as well.
			Transform player = Game.playerTransform;
			CNpcBase zombie = Game.npcManager.GenerateNPC(ENpcType.Zombie, player.position + player.forward * 3f, false, false, false);
			Do("wait 0.5");
			zombie.transform.position = Game.playerManager.bottomPosition + player.forward * 0.8f;
			zombie.transform.rotation = Quaternion.LookRotation(-player.forward);
			Vector3 aim = Camera.main.WorldToViewportPoint(zombie.transform.position + Vector3.up);
			Do("tap " + aim.x * Screen.width + " " + aim.y * Screen.height, "wait 0.8");
			Assert.True(zombie.damageHandler.health < zombie.damageHandler.maxHealth);
			Do("tap", "wait 0.8", "tap", "wait 0.8");
			Assert.Equal(0, Amount(EBlockType.StoneArrow));
			Do("tap", "wait 0.1");
			Assert.Equal("Out of Stone Arrow", Shown("Tooltip/Text"));

			// A release with no bow in hand gives the arrow back.
			Do("click Slot1");
			Game.handPicker.Shoot(Vector2.zero);
			Assert.Equal(1, Amount(EBlockType.StoneArrow));
		}

		#endregion
	}
}
