using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Second half of the block data base: construction from a property bundle, the atlas layout
	/// and the UVs of a face.
	/// </summary>
	public abstract partial class CBlockDataBase
	{
		#region Atlas
		/// <summary>
		/// Both atlases (block textures and inventory icons) are grids of 16 x 16 equal tiles; a
		/// tile position counts tiles from the bottom-left corner, as UVs do.
		/// </summary>
		public const int ATLAS_TILES = 16;
		public const float TILE_SIZE = 1f / ATLAS_TILES;

		/// <summary>
		/// Tile of the inventory icon in the icon atlas.
		/// </summary>
		protected CPosition2 spritePosition;

		/// <summary>
		/// Normalised atlas rectangle of one tile.
		/// </summary>
		protected static Rect TileRect(CPosition2 pTile)
		{
			return new Rect(pTile.x * TILE_SIZE, pTile.y * TILE_SIZE, TILE_SIZE, TILE_SIZE);
		}
		#endregion Atlas

		/// <summary>
		/// For subclasses that set their properties afterwards with SetBlockInfo (the cube base
		/// CFullBlockData has only this constructor).
		/// </summary>
		protected CBlockDataBase()
		{
		}

		/// <summary>
		/// Takes the icon tile and the bundle's properties, as SetBlockInfo.
		/// </summary>
		protected CBlockDataBase(CPosition2 pSpritePos, SBlockInfo pBlockInfo)
		{
			SetBlockInfo(pSpritePos, pBlockInfo);
		}

		/// <summary>
		/// Copies the bundle's properties. The type (and with it the category) is set afterwards by
		/// SetType; hasEmptySpaces is the subclass's own property.
		/// </summary>
		protected void SetBlockInfo(CPosition2 pSpritePos, SBlockInfo pBlockInfo)
		{
			spritePosition = pSpritePos;
			maxHealth = pBlockInfo.maxHealth;
			hasBoxCollider = pBlockInfo.hasBoxCollider;
			hasMeshCollider = pBlockInfo.hasMeshCollider;
			hasSameColliderGeometry = pBlockInfo.hasSameColliderGeometry;
			containsAlpha = pBlockInfo.containsAlpha;
			rebuildable = pBlockInfo.rebuildable;
			range = pBlockInfo.range;
		}

		/// <summary>
		/// UVs of the whole tile that TexturePosition gives for the face, in the corner order of
		/// CMeshData.AddFace: bottom-left, top-left, top-right, bottom-right.
		/// </summary>
		protected void FaceUVs(EDirection pDirection, out Vector2 bl, out Vector2 tl, out Vector2 tr, out Vector2 br)
		{
			CPosition2 tile = TexturePosition(pDirection);
			float u0 = tile.x * TILE_SIZE;
			float v0 = tile.y * TILE_SIZE;
			float u1 = u0 + TILE_SIZE;
			float v1 = v0 + TILE_SIZE;
			bl = new Vector2(u0, v0);
			tl = new Vector2(u0, v1);
			tr = new Vector2(u1, v1);
			br = new Vector2(u1, v0);
		}
	}
}
