/*
 * Holds one fence model for each layout of connected sides, each loaded by name from a prefab
 * under Resources/Prefabs when the object is built. CBlock.SetFenceDirection picks among them by
 * the index the world computes, and the no-side name is also passed to the base class.
 */
using UnityEngine;

namespace CraftingDead {
	public sealed class CGameObjectFenceData : CGameObjectBlockData {
		public CGameObjectComponent NoSide { get; private set; }
		public CGameObjectComponent OneSide { get; private set; }
		public CGameObjectComponent TwoSide { get; private set; }
		public CGameObjectComponent ThreeSide { get; private set; }
		public CGameObjectComponent FourSide { get; private set; }
		public CGameObjectComponent TwoSide90 { get; private set; }

		public CGameObjectFenceData(CPosition2 pSpritePos, Vector2 pUVOffset, string pNoSide, string pOneSide, string pTwoSides, string pThreeSides, string pFourSides, string pTwoSides90, SBlockInfo pBlockInfo, CPosition3[] pBlockPositions, int pMainBlockIndex = 0) : base(pSpritePos, pUVOffset, pNoSide, pBlockInfo, pBlockPositions, pMainBlockIndex) {
			// Each prefab must exist and carry a CGameObjectComponent, since Load yields null for
			// an unknown path and calling GetComponent on null throws.
			NoSide = Resources.Load<GameObject>("Prefabs/" + pNoSide).GetComponent<CGameObjectComponent>();
			OneSide = Resources.Load<GameObject>("Prefabs/" + pOneSide).GetComponent<CGameObjectComponent>();
			TwoSide = Resources.Load<GameObject>("Prefabs/" + pTwoSides).GetComponent<CGameObjectComponent>();
			ThreeSide = Resources.Load<GameObject>("Prefabs/" + pThreeSides).GetComponent<CGameObjectComponent>();
			FourSide = Resources.Load<GameObject>("Prefabs/" + pFourSides).GetComponent<CGameObjectComponent>();
			TwoSide90 = Resources.Load<GameObject>("Prefabs/" + pTwoSides90).GetComponent<CGameObjectComponent>();
		}

		/// <summary>
		/// A single-cell fence that occupies only the origin cell, with main block index 0.
		/// </summary>
		public CGameObjectFenceData(CPosition2 pSpritePos, Vector2 pUVOffset, string pNoSide, string pOneSide, string pTwoSides, string pThreeSides, string pFourSides, string pTwoSides90, SBlockInfo pBlockInfo) : this(pSpritePos, pUVOffset, pNoSide, pOneSide, pTwoSides, pThreeSides, pFourSides, pTwoSides90, pBlockInfo, new CPosition3[] { CPosition3.zero}) {}
	}
}
