// Stand-in for Unity's UnityEngine.UI.Image and RawImage: the sprite kept as
// state.
namespace UnityEngine.UI
{
	/// <summary>A UI picture showing a Sprite.</summary>
	public partial class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;

		/// <summary>The shown sprite.</summary>
		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}
	}

	/// <summary>A UI picture showing a Texture.</summary>
	public partial class RawImage : MaskableGraphic
	{
	}
}
