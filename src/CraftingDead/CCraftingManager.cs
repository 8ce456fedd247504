using System.Collections.Generic;
using Common;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Crafting tab of the cross menu. Lists the recipes of the chosen tab as tiles, dimmed when
	/// the player lacks the resources or is not near the station. Tapping a tile shows its
	/// resources and, when it can be made, takes them from the inventory and queues the product;
	/// the product reaches the inventory after its production time.
	/// </summary>
	public class CCraftingManager : CMonoBehaviour
	{
		[Tooltip("Prefab polozky receptu")]
		[SerializeField]
		private GameObject craftingItemPrefab;

		[Tooltip("Misto, kam se budou polozky receptu vkladat")]
		[SerializeField]
		private RectTransform itemsTableTransform;

		[Tooltip("Pozice prvni polozky")]
		[SerializeField]
		private Vector2 startPos = new Vector2(-300, 240);

		[Tooltip("Mezera mezi polozkami")]
		[SerializeField]
		private float itemSpace = 110f;

		[Tooltip("Pocet polozek v rade")]
		[SerializeField]
		private int columns = 5;

		[Tooltip("Pruhlednost receptu, ktery nelze vyrobit")]
		[SerializeField]
		private float inactiveIntensity = 0.4f;

		[Tooltip("Zobrazeni surovin vybraneho receptu")]
		[SerializeField]
		private CItemSource[] resourceSources;

		[Tooltip("Fronta vyroby")]
		[SerializeField]
		private CCraftingItemWaiting[] waitingItems;

		private List<CCraftingItemComponent> craftingItems;
		private CProductionQueue queue;
		private SCraftingCategory shownCategory = new SCraftingCategory(ECraftingTab.Block, ECraftingSource.None);

		/// <summary>The player stands near a crafting table (set when the cross menu opens).</summary>
		public bool IsNearCraftingTable { get; set; }
		/// <summary>The player stands near a furnace (set when the cross menu opens).</summary>
		public bool IsNearFurnace { get; set; }

		private static CInGameController inGameController
		{
			get { return CSingleton<CInGameController>.Instance; }
		}

		private static CInventoryManager inventory
		{
			get { return inGameController.crossMenu.GetBlockManager(); }
		}

		/// <summary>Creates a tile for every recipe (once).</summary>
		public void Init()
		{
			if (craftingItems != null)
			{
				return;
			}

			craftingItems = new List<CCraftingItemComponent>();
			queue = new CProductionQueue(waitingItems);
			queue.onProduced = OnProduced;
			foreach (KeyValuePair<ECraftingCombo, SProduct> recipe in CConfigCrafting.craftingCombosProducts)
			{
				GameObject tile = Instantiate(craftingItemPrefab, itemsTableTransform);
				tile.name = "Craft" + recipe.Key;
				CCraftingItemComponent item = tile.GetComponent<CCraftingItemComponent>();
				item.Init(recipe.Key, recipe.Value.product.blockType);
				craftingItems.Add(item);
			}
			ShowResources(ECraftingCombo.None);
			RefreshItems();
		}

		private void OnEnable()
		{
			// The stock and the stations may have changed while the tab was hidden.
			if (craftingItems != null)
			{
				RefreshItems();
			}
		}

		public void TabBlockClick()
		{
			SetTab(ECraftingTab.Block);
		}

		public void TabFoodClick()
		{
			SetTab(ECraftingTab.Food);
		}

		public void TabArmorClick()
		{
			SetTab(ECraftingTab.Armor);
		}

		public void TabWeaponClick()
		{
			SetTab(ECraftingTab.Weapon);
		}

		/// <summary>A recipe tile was tapped: show its resources and make it if possible.</summary>
		public void OnSelectItem(CCraftingItemComponent pItem)
		{
			ShowResources(pItem.CraftCombo);
			if (Craft(pItem.CraftCombo))
			{
				RefreshItems();
			}
		}

		/// <summary>Drops the production queue (the player died).</summary>
		public void ResetCraftingItems()
		{
			if (queue != null)
			{
				queue.Clear();
			}
			ShowResources(ECraftingCombo.None);
		}

		/// <summary>A product arrived: it may be the resource of another recipe.</summary>
		private void OnProduced()
		{
			if (gameObject.activeInHierarchy)
			{
				RefreshItems();
			}
		}

		private void SetTab(ECraftingTab pTab)
		{
			shownCategory.tab = pTab;
			ShowResources(ECraftingCombo.None);
			RefreshItems();
		}

		/// <summary>
		/// Lays out the tiles of the shown tab (favourites first) and dims those that cannot be made.
		/// </summary>
		private void RefreshItems()
		{
			int slot = 0;
			for (int pass = 0; pass < 2; pass++)
			{
				bool favorites = pass == 0;
				for (int i = 0; i < craftingItems.Count; i++)
				{
					CCraftingItemComponent item = craftingItems[i];
					bool shown = shownCategory.Compare(CConfigCrafting.craftingCombosCategory[item.CraftCombo]);
					if (item.IsFavorite != favorites)
					{
						continue;
					}
					if (!shown)
					{
						item.SetActive(false);
						continue;
					}

					bool canCraft = CanCraft(item.CraftCombo);
					item.SetActive(true, canCraft, canCraft ? 1f : inactiveIntensity);
					item.transform.localPosition = startPos + new Vector2((slot % columns) * itemSpace, -(slot / columns) * itemSpace);
					slot++;
				}
			}
		}

		/// <summary>Station near, every resource in the inventory and room in the queue.</summary>
		private bool CanCraft(ECraftingCombo pCombo)
		{
			switch (CConfigCrafting.GetComboSource(pCombo))
			{
				case ECraftingSource.CraftingTable:
					if (!IsNearCraftingTable)
					{
						return false;
					}
					break;
				case ECraftingSource.Furnace:
					if (!IsNearFurnace)
					{
						return false;
					}
					break;
			}

			SResource[] resources = CConfigCrafting.craftingCombosResources[pCombo];
			for (int i = 0; i < resources.Length; i++)
			{
				if (!inventory.IsInInventoryAmount(resources[i].blockType, resources[i].amount))
				{
					return false;
				}
			}

			return queue.CanEnqueue(pCombo, CConfigCrafting.craftingCombosProducts[pCombo]);
		}

		private bool Craft(ECraftingCombo pCombo)
		{
			if (!CanCraft(pCombo))
			{
				return false;
			}

			SResource[] resources = CConfigCrafting.craftingCombosResources[pCombo];
			for (int i = 0; i < resources.Length; i++)
			{
				inGameController.playerManager.RemoveItem(resources[i].blockType, resources[i].amount);
			}
			return queue.Enqueue(pCombo, CConfigCrafting.craftingCombosProducts[pCombo]);
		}

		/// <summary>Shows the resources of a recipe; None clears the slots.</summary>
		private void ShowResources(ECraftingCombo pCombo)
		{
			SResource[] resources;
			if (pCombo == ECraftingCombo.None || !CConfigCrafting.craftingCombosResources.TryGetValue(pCombo, out resources))
			{
				resources = new SResource[0];
			}

			for (int i = 0; i < resourceSources.Length; i++)
			{
				if (i < resources.Length)
				{
					resourceSources[i].SetResource(resources[i].blockType, resources[i].amount);
				}
				else
				{
					resourceSources[i].ResetResource();
				}
			}
		}
	}
}
