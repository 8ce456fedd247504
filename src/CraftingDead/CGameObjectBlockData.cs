using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Data of a block drawn from a prefab model instead of a cube (torch, light post, doors, bed,
	/// chest, spikes, fences). The model may span several cells: blockPositions lists the cells
	/// relative to the cell the player aims at, the main cell first. CWorld places the main cell with
	/// this data and the others as Placeholder cells, their offsets turned with the block's facing.
	/// The model's UVs address a region of the block atlas; UVOffset moves them to this block's
	/// region, so models of one shape can share a mesh and differ only in texture.
	/// </summary>
	public class CGameObjectBlockData : CBlockDataBase
	{
		/// <summary>
		/// The model: the CGameObjectComponent of the prefab Resources/Prefabs/&lt;name&gt;.
		/// </summary>
		public readonly CGameObjectComponent gameObjectComponent;

		/// <summary>
		/// Cells of the object; [0] is the main cell (not turned), the rest are turned with the
		/// block's facing around it.
		/// </summary>
		public readonly CPosition3[] blockPositions;

		/// <summary>
		/// Added to every UV of the model.
		/// </summary>
		public readonly Vector2 UVOffset;

		/// <summary>
		/// pMainBlockIndex says which entry of pBlockPositions is the main cell; it is moved to the
		/// front. The prefab must exist and carry a CGameObjectComponent, otherwise this throws.
		/// </summary>
		public CGameObjectBlockData(CPosition2 pSpritePos, Vector2 pUVOffset, string pPrefabName, SBlockInfo pBlockInfo, CPosition3[] pBlockPositions, int pMainBlockIndex = 0)
			: base(pSpritePos, pBlockInfo)
		{
			UVOffset = pUVOffset;
			// A model does not fill its cell, so the faces of the neighbours stay drawn.
			hasEmptySpaces = true;
			blockPositions = (CPosition3[])pBlockPositions.Clone();
			if (pMainBlockIndex != 0)
			{
				CPosition3 main = blockPositions[pMainBlockIndex];
				blockPositions[pMainBlockIndex] = blockPositions[0];
				blockPositions[0] = main;
			}
			gameObjectComponent = Resources.Load<GameObject>("Prefabs/" + pPrefabName).GetComponent<CGameObjectComponent>();
		}

		/// <summary>
		/// The tile of the atlas the model's texture starts at, used as the block's particle texture.
		/// </summary>
		protected override Rect texRect
		{
			get { return new Rect(UVOffset.x, UVOffset.y, TILE_SIZE, TILE_SIZE); }
		}

		protected override Rect spriteRect
		{
			get { return TileRect(spritePosition); }
		}

		/// <summary>
		/// A model has one texture region for all faces: the tile at UVOffset.
		/// </summary>
		protected override CPosition2 TexturePosition(EDirection pDirection)
		{
			return new CPosition2(Mathf.FloorToInt(UVOffset.x / TILE_SIZE + 0.5f), Mathf.FloorToInt(UVOffset.y / TILE_SIZE + 0.5f));
		}
	}
}
