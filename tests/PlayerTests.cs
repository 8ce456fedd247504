// Tests of the jobs of issue 6 (building, mining and the player's life), run through the host's
// scene builders and the device, as the program runs them.
using CraftingDead;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayerTests : CHostTest
	{
		#region Helpers

		/// <summary>
		/// Turns the view (lowered a little after each round) until its centre aims at the top of
		/// the ground 2 to 6 away with two free cells above it and no creature there; returns the
		/// lower free cell, where a block would be built.
		/// </summary>
		private CPosition3 AimAtGround()
		{
			Do("look 0 -150");
			for (int turn = 0; turn < 60; turn++)
			{
				Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 6f, LayerMasks.WithoutLight) && hit.normal.y > 0.9f && hit.distance > 2f)
				{
					var cell = new CPosition3(Mathf.RoundToInt(hit.point.x), Mathf.RoundToInt(hit.point.y + 0.05f), Mathf.RoundToInt(hit.point.z));
					if (Game.world.GetBlock(cell) == null && Game.world.GetBlock(cell + CPosition3.up) == null
						&& Physics.OverlapBox(cell.ToVector3(), new Vector3(1f, 1.5f, 1f), Quaternion.identity, LayerMasks.Living).Length == 0)
					{
						return cell;
					}
				}
				Do(turn % 20 == 19 ? "look 100 -40" : "look 100 0");
			}
			Assert.Fail("no ground to aim at\n" + Log);
			return default(CPosition3);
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
			DrainWorker();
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
			Assert.Null(Game.world.GetBlock(new CPosition3(Player.bottomPosition + Vector3.up * 0.5f)));
			Assert.Equal(99, Player.GetAmountItem(EBlockType.PlankWood));

			Reload("Builder1");
			Assert.Equal(EBlockType.PlankWood, TypeAt(cell));
		}

		[Fact]
		public void Job2_MineABlock()
		{
			Boot();
			Create("Miner1");
			Do("click OK", "click Slot0");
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
			Assert.Contains("HealthSlider/Text [text] " + block.DamageHandler.health + " / " + block.DamageHandler.maxHealth, Show());
			for (int i = 0; i < 20 && TypeAt(ground) != EBlockType.None; i++)
			{
				Do("hold 0.5");
			}
			Assert.Equal(EBlockType.None, TypeAt(ground));
			Assert.Equal(1, Player.GetAmountItem(groundType));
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

		#endregion
	}
}
