using System.Collections;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Products waiting to be made, shown in a row of CCraftingItemWaiting slots. The first slot
	/// runs: after its production time one unit goes to the player's inventory and the next unit
	/// (or the next slot, moved up) starts. Timers are coroutines on the player, as CItemWaiting
	/// expects (they stop when the player dies).
	/// </summary>
	public class CProductionQueue
	{
		private readonly CCraftingItemWaiting[] slots;

		/// <summary>Called after a unit has reached the inventory.</summary>
		public System.Action onProduced;

		public CProductionQueue(CCraftingItemWaiting[] pSlots)
		{
			slots = pSlots;
		}

		private static CPlayerManager playerManager
		{
			get { return CSingleton<CInGameController>.Instance.playerManager; }
		}

		/// <summary>A unit of this product can be queued (same product queued, or a free slot).</summary>
		public bool CanEnqueue(ECraftingCombo pCombo, SProduct pProduct)
		{
			return pProduct.produceTime <= 0f || FindSlot(pCombo, pProduct.product.blockType) >= 0 || FindFreeSlot() >= 0;
		}

		/// <summary>
		/// Queues one unit; a product without production time is given at once. Returns false when
		/// the queue is full.
		/// </summary>
		public bool Enqueue(ECraftingCombo pCombo, SProduct pProduct)
		{
			if (pProduct.produceTime <= 0f)
			{
				playerManager.AddItem(pProduct.product.blockType, pProduct.product.amount);
				if (onProduced != null)
				{
					onProduced();
				}
				return true;
			}

			int index = FindSlot(pCombo, pProduct.product.blockType);
			if (index >= 0)
			{
				slots[index].AddMultiplier();
				return true;
			}

			index = FindFreeSlot();
			if (index < 0)
			{
				return false;
			}

			slots[index].SetParams(pCombo, pProduct);
			if (index == 0)
			{
				StartFirst();
			}
			return true;
		}

		/// <summary>Drops everything queued and stops the running timer.</summary>
		public void Clear()
		{
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].ResetTimer(true);
			}
		}

		private int FindSlot(ECraftingCombo pCombo, EBlockType pProduct)
		{
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].IsSetTimer() && slots[i].CraftCombo == pCombo && slots[i].ProductType == pProduct)
				{
					return i;
				}
			}
			return -1;
		}

		private int FindFreeSlot()
		{
			for (int i = 0; i < slots.Length; i++)
			{
				if (!slots[i].IsSetTimer())
				{
					return i;
				}
			}
			return -1;
		}

		private void StartFirst()
		{
			CCraftingItemWaiting first = slots[0];
			// On the player's live coroutines, where CItemWaiting stops it; they end when the player dies.
			first.SetTimer(playerManager.StartCoroutine(Produce(first.ProduceTime), false));
		}

		private IEnumerator Produce(float pTime)
		{
			yield return new WaitForSeconds(pTime);

			CCraftingItemWaiting first = slots[0];
			playerManager.AddItem(first.ProductType, first.Amount);
			if (first.GetMultiplier() > 1)
			{
				first.SubMultiplier();
				StartFirst();
			}
			else
			{
				ShiftQueue();
			}

			if (onProduced != null)
			{
				onProduced();
			}
		}

		private void ShiftQueue()
		{
			CCraftingItemWaiting first = slots[0];

			// The finished slot is emptied and the rest move up one place.
			first.ResetTimer(false);
			for (int i = 0; i < slots.Length - 1; i++)
			{
				if (!slots[i + 1].IsSetTimer())
				{
					break;
				}
				slots[i].SetItem(slots[i + 1]);
				slots[i + 1].ResetTimer(false);
			}

			if (slots[0].IsSetTimer())
			{
				StartFirst();
			}
		}
	}
}
