using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix.Menu {
	/// <summary>
	/// One dialog that serves as either an info box with a close button or a confirm box with ok
	/// and no buttons; call InitAsInfo or InitAsConfirm before opening it.
	/// </summary>
	public abstract class CMenuConfirmBlock : CMenuBase {
		#region Variables

		/// <summary>
		/// Reference na tlačítko ok
		/// </summary>
		[SerializeField]
		private GameObject okButton;

		/// <summary>
		/// Reference na tlačítko cancel
		/// </summary>
		[SerializeField]
		private GameObject noButton;

		/// <summary>
		/// Tlačítko při informačním okně close
		/// </summary>
		[SerializeField]
		private GameObject closeButton;

		/// <summary>
		/// Reference na text
		/// </summary>
		[SerializeField]
		private Text content;

		private Action onClose;
		private Action onOk;

		private Action selectedAction;

		#endregion

		#region Public methods

		/// <summary>
		/// Inicializuje menu jako informační okno
		/// </summary>
		/// <param name="pText">Informační text</param>
		/// <param name="pOnClose">Akce spuštěná po zavření tohoto okna</param>
		public void InitAsInfo(string pText, Action pOnClose) {
			CUtils.SetActive(okButton, false);
			CUtils.SetActive(noButton, false);
			// The close button is optional, so it is checked before use; ok and no are expected to
			// be assigned.
			if(closeButton) { CUtils.SetActive(closeButton, true); }

			content.text = pText;
			// onOk is left as it was, so a value from an earlier InitAsConfirm survives here.
			onClose = pOnClose;
		}

		/// <summary>
		/// Inicializuje menu jako potvrzovací okno
		/// </summary>
		/// <param name="pText">Potvrzovací otázka</param>
		/// <param name="pOnOk">Akce spuštěná po potvrzení</param>
		/// <param name="pOnNo">Akce spuštěná po zrušení</param>
		public void InitAsConfirm(string pText, Action pOnOk, Action pOnNo) {
			CUtils.SetActive(okButton, true);
			CUtils.SetActive(noButton, true);
			if(closeButton) { CUtils.SetActive(closeButton, false); }

			content.text = pText;
			onOk = pOnOk;
			onClose = pOnNo;
		}

		public override IEnumerator Close(bool pCloseInterupted) {
			// Closing without pressing a button, for example from the manager, counts as close or
			// cancel.
			if(selectedAction == null) {
				onClose();
			} else {
				selectedAction();
			}
			// Cleared, so a later close of a reused dialog without a button press runs onClose.
			selectedAction = null;
			return base.Close(pCloseInterupted);
		}

		#endregion

		#region Buttons

		public void button_Ok() {
			selectedAction = onOk;
			CloseThisMenu();
		}

		public void button_Close() {
			selectedAction = onClose;
			CloseThisMenu();
		}
		#endregion
	}
}
