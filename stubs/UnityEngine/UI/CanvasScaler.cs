// Stand-in for Unity's UnityEngine.UI.CanvasScaler: the reference resolution as state (no
// scaling is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Scales a canvas to the screen (only the settings are kept).</summary>
	public partial class CanvasScaler : UIBehaviour
	{
		[SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

		/// <summary>The resolution the UI was laid out for (default 800×600).</summary>
		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}
	}
}
