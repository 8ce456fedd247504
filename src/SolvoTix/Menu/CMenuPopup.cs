using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix.Menu {
	/// <summary>
	/// Klasický popup - ukáže se a po zavření se zase zobrazí popup pod ním, silence mode, ...
	/// </summary>
	public abstract class CMenuPopup : CMenuBase {

		#region Variables

		[SerializeField]
		private int priority;
		public int Priority { get { return priority; } }

		#endregion

		#region Public methods

		/// <summary>
		/// Left empty so manager.OnMenuOpen is not called for popups, which would clash with the
		/// silence mode.
		/// </summary>
		protected override void OnOpen() {
			//nevolá se - konfliktní se silence módem
		}

		protected override void OnClose(bool pCloseInterupted) {
			manager.OnPopupClose();
		}

		#endregion

	}
}
