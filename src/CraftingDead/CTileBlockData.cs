using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Data of a block drawn from one atlas tile on every face, with empty spaces, so the faces of
	/// its neighbours stay drawn (plants and held items).
	/// </summary>
	public abstract class CTileBlockData : CBlockDataBase
	{
		private readonly CPosition2 tile;

		protected CTileBlockData(CPosition2 pSpritePos, SBlockInfo pBlockInfo, CPosition2 pTile)
			: base(pSpritePos, pBlockInfo)
		{
			tile = pTile;
			hasEmptySpaces = true;
		}

		protected override Rect texRect
		{
			get { return TileRect(tile); }
		}

		protected override Rect spriteRect
		{
			get { return TileRect(spritePosition); }
		}

		protected override CPosition2 TexturePosition(EDirection pDirection)
		{
			return tile;
		}
	}
}
