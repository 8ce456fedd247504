// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: a colour and the RectTransform
// of the widget, state only (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Base of the drawn widgets (Text, Image, RawImage).</summary>
	public abstract partial class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		[System.NonSerialized] private RectTransform mRectTransform;

		/// <summary>Tint of the widget; alpha fades (LeanTween) write it.</summary>
		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>The RectTransform of the widget's GameObject.</summary>
		public RectTransform rectTransform
		{
			get
			{
				if (mRectTransform == null)
				{
					mRectTransform = GetComponent<RectTransform>();
				}
				return mRectTransform;
			}
		}
	}

	/// <summary>A Graphic that a Mask could clip (no masking is simulated).</summary>
	public abstract partial class MaskableGraphic : Graphic
	{
	}
}
