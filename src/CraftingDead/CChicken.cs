/*
 * Friendly NPC whose only own behaviour is a day-start roll: while alive, it calls LayEgg when a
 * uniform random value falls below eggProbability, which defaults to 0.6.
 */
using UnityEngine;
using System;

namespace CraftingDead
{
	public sealed class CChicken : CFriendlyNpc
	{
		[Tooltip("S jakou pravdepodobnosti snese vejce")]
		[SerializeField]
		private float eggProbability = 0.6f;

		private void Awake()
		{
			base.Awake();
		}

		private void OnEnable()
		{
			base.OnEnable();
		}

		public override void OnDayStart()
		{
			if (alive && UnityEngine.Random.value < eggProbability)
				LayEgg();
		}

		private void LayEgg()
		{
		}
	}
}
