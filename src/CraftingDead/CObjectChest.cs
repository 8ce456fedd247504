using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Contents of one placed chest, kept in CWorld.chestMap by the chest's position and saved with
	/// the world.
	/// </summary>
	public class CObjectChest
	{
		private readonly Vector3 position;

		/// <summary>Stacks in the chest, one per item type.</summary>
		public List<ChestItem> items;

		public CObjectChest(Vector3 pPosition)
		{
			position = pPosition;
			items = new List<ChestItem>();
		}

		/// <summary>Shows this chest in the chest menu.</summary>
		public void LoadItemsToMenu()
		{
			CSingleton<CInGameController>.Instance.chestMenu.ShowChest(this);
		}

		/// <summary>Save data of the chest: its position and its stacks.</summary>
		public CSerializedChest Save()
		{
			CSerializedChest save = new CSerializedChest();
			save.position = position;
			save.items = Items();
			return save;
		}

		/// <summary>Puts pAmount of pType into the chest, onto its stack if there is one.</summary>
		public void AddItem(EBlockType pType, int pAmount)
		{
			List<ChestItem> stacks = Items();
			for (int i = 0; i < stacks.Count; i++)
			{
				if (stacks[i].type == pType)
				{
					stacks[i].amount += pAmount;
					return;
				}
			}
			stacks.Add(new ChestItem(pType, pAmount));
		}

		/// <summary>Takes the whole stack of pType out; returns how many were taken.</summary>
		public int TakeItem(EBlockType pType)
		{
			List<ChestItem> stacks = Items();
			for (int i = 0; i < stacks.Count; i++)
			{
				if (stacks[i].type == pType)
				{
					int amount = stacks[i].amount;
					stacks.RemoveAt(i);
					return amount;
				}
			}
			return 0;
		}

		/// <summary>A chest read from an old save may have no list.</summary>
		private List<ChestItem> Items()
		{
			if (items == null)
			{
				items = new List<ChestItem>();
			}
			return items;
		}
	}
}
