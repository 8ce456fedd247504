// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot (stored only, nothing is drawn).
namespace UnityEngine
{
	/// <summary>A part of a texture used as a 2D image.</summary>
	public sealed partial class Sprite : Object
	{
		private Sprite()
		{
		}

		/// <summary>A sprite of the texture's rectangle; pPivot is normalised (0..1) within the rectangle.</summary>
		public static Sprite Create(Texture2D pTexture, Rect pRect, Vector2 pPivot, float pPixelsPerUnit, uint pExtrude, SpriteMeshType pMeshType)
		{
			if (pTexture == null)
			{
				Debug.LogError("Sprite.Create: texture is null");
				return null;
			}
			Sprite s = new Sprite();
			s.name = pTexture.name;
			return s;
		}
	}

	/// <summary>Mesh shape of a sprite (stored only).</summary>
	public enum SpriteMeshType
	{
		FullRect = 0,
		Tight = 1
	}
}
