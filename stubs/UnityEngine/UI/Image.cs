// Stand-in for Unity's UnityEngine.UI.Image and RawImage: sprite/texture, image type and fill
// amount kept as state.
namespace UnityEngine.UI
{
	/// <summary>A UI picture showing a Sprite.</summary>
	public partial class Image : MaskableGraphic
	{
		/// <summary>How the sprite is drawn (kept only).</summary>
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Type m_Type = Type.Simple;
		[SerializeField] private float m_FillAmount = 1f;

		/// <summary>The shown sprite.</summary>
		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		/// <summary>Draw mode (kept only).</summary>
		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		/// <summary>Filled part for Type.Filled, clamped to 0..1.</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	/// <summary>A UI picture showing a Texture.</summary>
	public partial class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;

		/// <summary>The shown texture.</summary>
		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}
	}
}
