using System;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// An inventory grid that shows a given list of items (not the player's inventory manager) and
	/// reports a tapped tile to its owner: the two sides of the chest menu and the furnace tab.
	/// Its tiles are the inventory tile prefab; SetSize must have run before they are laid out.
	/// </summary>
	public class CItemListMenuScript : CInventoryMenuScript
	{
		[Tooltip("Menu, do ktereho mrizka patri")]
		[SerializeField]
		private Menu menu = Menu.InventoryCross;

		[Tooltip("Zacatek jmena objektu polozky")]
		[SerializeField]
		private string itemNamePrefix = "Item";

		/// <summary>Called with the type of a tapped tile.</summary>
		public Action<EBlockType> onItemSelected;

		/// <summary>Replaces the tiles with one per (type, amount); a negative amount shows no count.</summary>
		public void ShowItems(IList<KeyValuePair<EBlockType, int>> pItems)
		{
			wasInitialized = true;
			RemoveTiles(inventoryItemList);
			RemoveTiles(inventoryItemListInactive);
			selectedItem = null;

			for (int i = 0; i < pItems.Count; i++)
			{
				GameObject tile = Instantiate(inventoryItemPrefab, transform);
				tile.name = itemNamePrefix + pItems[i].Key;
				// Hidden until ReloadGUI places it.
				tile.SetActive(false);
				CInventoryItemComponent item = tile.GetComponent<CInventoryItemComponent>();
				item.Init(this, pItems[i].Key, pItems[i].Value, false);
				inventoryItemList.Add(item);
			}

			needToReloadGUI = true;
			ReloadGUI(menu);
		}

		/// <summary>Frames the tapped tile and passes its type on.</summary>
		public override void SelectedItem(CInventoryItemComponent pInventoryItem)
		{
			if (selectedItem != null)
			{
				HighlightItem(selectedItem, defaultFrame);
			}
			selectedItem = pInventoryItem;
			HighlightItem(selectedItem, selectedFrame);

			if (onItemSelected != null)
			{
				onItemSelected(pInventoryItem.type);
			}
		}

		private static void RemoveTiles(List<CInventoryItemComponent> pItems)
		{
			for (int i = 0; i < pItems.Count; i++)
			{
				// Deactivated now, destroyed at the end of the frame.
				pItems[i].gameObject.SetActive(false);
				Destroy(pItems[i].gameObject);
			}
			pItems.Clear();
		}
	}
}
