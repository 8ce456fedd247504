using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
	/// <summary>
	/// Furnace tab of the cross menu, usable near a furnace. The Energy tab lists the fuels the
	/// player owns: tapping one burns it and adds its energy. The Resource tab lists what the
	/// furnace makes: tapping a product shows its resource and, if the player has the resource and
	/// the furnace has the energy for the production time, queues it.
	/// </summary>
	public class CFusionManager : CMonoBehaviour
	{
		[Tooltip("Mrizka polozek aktualniho tabu")]
		[SerializeField]
		private CItemListMenuScript itemsMenu;

		[Tooltip("Zobrazeni suroviny vybraneho produktu")]
		[SerializeField]
		private CItemSource resourceSource;

		[Tooltip("Text s ulozenou energii")]
		[SerializeField]
		private Text energyText;

		[Tooltip("Fronta vyroby")]
		[SerializeField]
		private CCraftingItemWaiting[] waitingItems;

		private CProductionQueue queue;
		private EFusionTab shownTab = EFusionTab.Resource;
		private float energy;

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

		public void Init()
		{
			if (queue != null)
			{
				return;
			}

			queue = new CProductionQueue(waitingItems);
			queue.onProduced = OnProduced;
			itemsMenu.onItemSelected = OnItemSelected;
			resourceSource.ResetResource();
		}

		private void OnEnable()
		{
			if (queue != null)
			{
				StartCoroutine(ShowWhenSized());
			}
		}

		/// <summary>The grid measures itself one frame after the tab is shown.</summary>
		private IEnumerator ShowWhenSized()
		{
			yield return StartCoroutine(itemsMenu.SetSize());
			Refresh();
		}

		public void TabResourceClick()
		{
			shownTab = EFusionTab.Resource;
			Refresh();
		}

		public void TabEnergyClick()
		{
			shownTab = EFusionTab.Energy;
			Refresh();
		}

		private void OnProduced()
		{
			if (gameObject.activeInHierarchy)
			{
				Refresh();
			}
		}

		private void Refresh()
		{
			List<KeyValuePair<EBlockType, int>> items = new List<KeyValuePair<EBlockType, int>>();
			if (shownTab == EFusionTab.Energy)
			{
				List<EBlockType> fuels = CConfigFusion.GetAllEnergies();
				for (int i = 0; i < fuels.Count; i++)
				{
					int amount = inventory.GetItemAmount(fuels[i]);
					if (amount > 0)
					{
						items.Add(new KeyValuePair<EBlockType, int>(fuels[i], amount));
					}
				}
			}
			else
			{
				List<EBlockType> products = CConfigFusion.GetAllItems();
				for (int i = 0; i < products.Count; i++)
				{
					items.Add(new KeyValuePair<EBlockType, int>(products[i], -1));
				}
			}

			itemsMenu.ShowItems(items);
			energyText.text = energy.ToString("0.##", CultureInfo.InvariantCulture);
		}

		private void OnItemSelected(EBlockType pType)
		{
			if (!CConfigFusion.CheckFusionItemTab(pType, shownTab))
			{
				return;
			}

			if (shownTab == EFusionTab.Energy)
			{
				if (IsNearFurnace && inventory.IsInInventoryAmount(pType, 1))
				{
					inGameController.playerManager.RemoveItem(pType, 1);
					energy += CConfigFusion.fusionEnergy[pType];
				}
			}
			else
			{
				SResource resource = CConfigFusion.fusionCombosResource[pType];
				resourceSource.SetResource(resource.blockType, resource.amount);
				Fuse(pType, resource);
			}

			Refresh();
		}

		/// <summary>
		/// Energy is drawn per minute of production: a 15 s product at 1 per minute takes 0.25.
		/// </summary>
		private void Fuse(EBlockType pProduct, SResource pResource)
		{
			SProduct product = CConfigFusion.fusionCombosProduct[pProduct];
			float cost = CConfigFusion.fusionCombosEnergy[pProduct] * product.produceTime / 60f;
			if (!IsNearFurnace
				|| !inventory.IsInInventoryAmount(pResource.blockType, pResource.amount)
				|| energy < cost
				|| !queue.CanEnqueue(ECraftingCombo.None, product))
			{
				return;
			}

			inGameController.playerManager.RemoveItem(pResource.blockType, pResource.amount);
			energy -= cost;
			queue.Enqueue(ECraftingCombo.None, product);
		}
	}
}
