using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// A plain unit cube (terrain, ores, planks, bricks, machines, leaves, water...). Each face takes
	/// its texture tile from the top, bottom, front or side tile; the side tile is also the block's
	/// particle texture.
	/// </summary>
	public sealed class CCubeBlockData : CFullBlockData
	{
		private readonly CPosition2 topTile;
		private readonly CPosition2 bottomTile;
		private readonly CPosition2 sideTile;
		private readonly CPosition2 frontTile;

		/// <summary>
		/// The same tile on all six faces.
		/// </summary>
		public CCubeBlockData(CPosition2 pSpritePos, SBlockInfo pBlockInfo, CPosition2 pTile)
			: this(pSpritePos, pBlockInfo, pTile, pTile, pTile, pTile)
		{
		}

		/// <summary>
		/// Own tiles for the top and the bottom, one tile for the four sides.
		/// </summary>
		public CCubeBlockData(CPosition2 pSpritePos, SBlockInfo pBlockInfo, CPosition2 pTopTile, CPosition2 pBottomTile, CPosition2 pSideTile)
			: this(pSpritePos, pBlockInfo, pTopTile, pBottomTile, pSideTile, pSideTile)
		{
		}

		/// <summary>
		/// Own tiles for the top, the bottom and the front face; the other three sides share one.
		/// </summary>
		public CCubeBlockData(CPosition2 pSpritePos, SBlockInfo pBlockInfo, CPosition2 pTopTile, CPosition2 pBottomTile, CPosition2 pSideTile, CPosition2 pFrontTile)
		{
			SetBlockInfo(pSpritePos, pBlockInfo);
			topTile = pTopTile;
			bottomTile = pBottomTile;
			sideTile = pSideTile;
			frontTile = pFrontTile;
		}

		protected override Rect texRect
		{
			get { return TileRect(sideTile); }
		}

		protected override Rect spriteRect
		{
			get { return TileRect(spritePosition); }
		}

		protected override CPosition2 TexturePosition(EDirection pDirection)
		{
			switch (pDirection)
			{
				case EDirection.Up:
					return topTile;
				case EDirection.Down:
					return bottomTile;
				case EDirection.Front:
					return frontTile;
				default:
					return sideTile;
			}
		}
	}
}
