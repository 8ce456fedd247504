using System;

namespace CraftingDead
{
	/// <summary>
	/// Spawn rule of one NPC type: the first day it may appear and its weight in the random pick,
	/// by day and by night. Enemies get extra weight as the days go by.
	/// </summary>
	public struct SNpcGeneratorData
	{
		/// <summary>
		/// The type spawns only once the day count has reached this value (day 1 is the first day).
		/// </summary>
		public int minDaysCount;

		public float dayProbability;

		public float nightProbability;

		public bool isEnemy;

		/// <summary>
		/// Same weight by day and by night (friendly animals).
		/// </summary>
		public SNpcGeneratorData(int pMinDaysCount, float pProbability, bool pIsEnemy) : this(pMinDaysCount, pProbability, pProbability, pIsEnemy)
		{
		}

		/// <summary>
		/// Separate day and night weights (enemies: rare by day, common at night).
		/// </summary>
		public SNpcGeneratorData(int pMinDaysCount, float pDayProbability, float pNightProbability, bool pIsEnemy)
		{
			minDaysCount = pMinDaysCount;
			dayProbability = pDayProbability;
			nightProbability = pNightProbability;
			isEnemy = pIsEnemy;
		}

		/// <summary>
		/// Weight of this type in the weighted roll. For enemies the per-day bonus of
		/// CConfigNPC.additionalEnemyProbabilityPerDay (day 1 uses the first entry, day 5 and later
		/// the last) and additionalEnemyProbabilityEachDay for every day that has passed are added.
		/// Example: a zombie at night on day 3 weighs 1.0 + 0.1 + 2 * 0.01 = 1.12.
		/// </summary>
		public float GetProbability(bool pIsDay, int pDayCount)
		{
			float probability = pIsDay ? dayProbability : nightProbability;

			if (isEnemy)
			{
				float[] perDay = CConfigNPC.additionalEnemyProbabilityPerDay;
				int passedDays = Math.Max(0, pDayCount - 1);
				probability += perDay[Math.Min(passedDays, perDay.Length - 1)];
				probability += CConfigNPC.additionalEnemyProbabilityEachDay * passedDays;
			}

			return probability;
		}
	}
}
