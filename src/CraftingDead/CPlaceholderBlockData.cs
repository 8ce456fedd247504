using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Data of the secondary cells of a multi-cell object (the upper half of a door, the foot of a
	/// bed). Such a cell draws nothing, since the object's main cell draws the whole model; it only
	/// occupies the cell and gets its collider box. Texture and damage come from the main cell
	/// (CBlock.texture, CBlock.DamageHandler), so it owns no atlas tile: both rectangles are empty.
	/// </summary>
	public sealed class CPlaceholderBlockData : CBlockDataBase
	{
		public CPlaceholderBlockData(SBlockInfo pBlockInfo)
			: base(CPosition2.zero, pBlockInfo)
		{
		}

		protected override Rect texRect
		{
			get { return new Rect(0f, 0f, 0f, 0f); }
		}

		protected override Rect spriteRect
		{
			get { return new Rect(0f, 0f, 0f, 0f); }
		}

		protected override CPosition2 TexturePosition(EDirection pDirection)
		{
			return CPosition2.zero;
		}
	}
}
