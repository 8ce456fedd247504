// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot (stored only, nothing is drawn).
namespace UnityEngine
{
	/// <summary>A part of a texture used as a 2D image.</summary>
	public sealed partial class Sprite : Object
	{
		private Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		/// <summary>The sprite's rectangle in the texture, in pixels.</summary>
		public Rect rect { get; private set; }

		/// <summary>Pivot in pixels relative to the rectangle's corner (Sprite.Create takes it normalised).</summary>
		public Vector2 pivot { get; private set; }

		public float pixelsPerUnit { get; private set; }

		/// <summary>A sprite of the texture's rectangle; pPivot is normalised (0..1) within the rectangle.</summary>
		public static Sprite Create(Texture2D pTexture, Rect pRect, Vector2 pPivot, float pPixelsPerUnit, uint pExtrude, SpriteMeshType pMeshType)
		{
			if (pTexture == null)
			{
				Debug.LogError("Sprite.Create: texture is null");
				return null;
			}
			Sprite s = new Sprite();
			s.texture = pTexture;
			s.rect = pRect;
			s.pivot = new Vector2(pPivot.x * pRect.width, pPivot.y * pRect.height);
			s.pixelsPerUnit = pPixelsPerUnit <= 0f ? 100f : pPixelsPerUnit;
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
