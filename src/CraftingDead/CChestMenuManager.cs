using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// The "ChestMenu": the player's inventory on one side and the open chest on the other. Tapping
	/// an item moves its whole stack to the other side. Movement is off while the menu is open.
	/// </summary>
	public class CChestMenuManager : CMonoBehaviour
	{
		private const string C_MENU_NAME = "ChestMenu";

		[Tooltip("Mrizka inventare hrace v menu truhly")]
		public CItemListMenuScript inventoryChestMenuScript;

		[Tooltip("Mrizka obsahu truhly")]
		public CItemListMenuScript chestChestMenuScript;

		private CObjectChest chest;

		private static CInGameController inGameController
		{
			get { return CSingleton<CInGameController>.Instance; }
		}

		/// <summary>
		/// Measures both grids while the menu is hidden behind the loading screen; SetSize needs its
		/// grid active for one frame.
		/// </summary>
		public IEnumerator CacheMenu()
		{
			gameObject.SetActive(true);
			yield return StartCoroutine(inventoryChestMenuScript.SetSize());
			yield return StartCoroutine(chestChestMenuScript.SetSize());
			gameObject.SetActive(false);
		}

		/// <summary>Opens the menu on the current chest, or closes it when open.</summary>
		public void ToggleMenu()
		{
			if (inGameController.inGameManager.GetActualMenu() == C_MENU_NAME)
			{
				inGameController.inGameManager.CloseActualMenu(true);
				inGameController.SetPauseMovement(true);
			}
			else
			{
				inGameController.inGameManager.ShowMenu(C_MENU_NAME, false);
				inGameController.SetPauseMovement(false);
				ShowChest(inGameController.world.currentChest);
			}
		}

		/// <summary>Closes the menu if it is open and gives movement back.</summary>
		public void Close()
		{
			if (inGameController.inGameManager.GetActualMenu() == C_MENU_NAME)
			{
				inGameController.inGameManager.CloseActualMenu(true);
				inGameController.SetPauseMovement(true);
			}
		}

		/// <summary>Shows pChest (and the player's inventory) in the menu.</summary>
		public void ShowChest(CObjectChest pChest)
		{
			chest = pChest;
			inventoryChestMenuScript.onItemSelected = MoveToChest;
			chestChestMenuScript.onItemSelected = MoveToInventory;
			Refresh();
		}

		private void Refresh()
		{
			List<KeyValuePair<EBlockType, int>> inventoryItems = new List<KeyValuePair<EBlockType, int>>();
			foreach (KeyValuePair<EBlockType, SInventoryItem> item in inGameController.crossMenu.GetBlockManager().itemsAll)
			{
				// Worn armour stays on the player.
				if (!item.Value.isEquipped && item.Value.amount > 0)
				{
					inventoryItems.Add(new KeyValuePair<EBlockType, int>(item.Key, item.Value.amount));
				}
			}
			inventoryChestMenuScript.ShowItems(inventoryItems);

			List<KeyValuePair<EBlockType, int>> chestItems = new List<KeyValuePair<EBlockType, int>>();
			if (chest != null && chest.items != null)
			{
				for (int i = 0; i < chest.items.Count; i++)
				{
					chestItems.Add(new KeyValuePair<EBlockType, int>(chest.items[i].type, chest.items[i].amount));
				}
			}
			chestChestMenuScript.ShowItems(chestItems);
		}

		private void MoveToChest(EBlockType pType)
		{
			int amount = inGameController.playerManager.GetAmountItem(pType);
			if (chest == null || amount <= 0)
			{
				return;
			}

			chest.AddItem(pType, amount);
			inGameController.playerManager.RemoveItem(pType, amount);
			Refresh();
		}

		private void MoveToInventory(EBlockType pType)
		{
			if (chest == null)
			{
				return;
			}

			int amount = chest.TakeItem(pType);
			if (amount > 0)
			{
				inGameController.playerManager.AddItem(pType, amount);
			}
			Refresh();
		}
	}
}
