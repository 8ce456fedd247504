/*
 * Drives one menu's open and close sequence: its state flag, optional Animator playback, and
 * activation of the menu object or its canvas. EnableMenu and DisableMenu each stop any running
 * transition and start Open or Close. Open and Close wait for the animation, record the final
 * state and report to the CMenuManager given in Init. The running transition is tracked in
 * currentCoroutine, which is cleared when it completes.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

/// <summary>
/// Base for menu.
/// </summary>
namespace SolvoTix.Menu {
	public abstract class CMenuBase : CExtendedMonoBehaviour {
		#region Editor
		/// <summary>
		/// Zda je menu defaultně zapnuté
		/// </summary>
		[SerializeField, Tooltip("Zda je menu defaultně zapnuté")]
		private bool enabledByDefault;
		/// <summary>
		/// Zda se má při vypínání provolat SetActive nebo deaktivovat canvas
		/// </summary>
		[SerializeField, Tooltip("Zda se má při vypínání provolat SetActive nebo deaktivovat canvas")]
		private bool useSetActive = true;

		[SerializeField]
		private bool setLastSibling = true;
		[SerializeField]
		private AnimatorOverrideController overrideController;
		#endregion

		#region Variables
		protected CMenuManager manager;

		private Animator animatorComponent;

		/// <summary>
		/// Obsahuje aktualně běžící coroutinu
		/// </summary>
		protected IEnumerator currentCoroutine;


		public event Action OnMenuOpen;
		public event Action OnMenuClose;

		public enum EMenuState {
			/// <summary>
			/// Opened
			/// </summary>
			Opened,
			/// <summary>
			/// Collapsed
			/// </summary>
			Closed,
			/// <summary>
			/// Fade In
			/// </summary>
			Opening,
			/// <summary>
			/// Fade Out
			/// </summary>
			Closing
		}

		public EMenuState MenuState { get; protected set; }

		#endregion

		abstract public int GetMenuId();

		#region Animation state hashes

		/// <summary>
		/// Layer 0 of the override controller is expected to have states with these names.
		/// </summary>
		private readonly int openStateHash = Animator.StringToHash("Open");
		private readonly int closeStateHash = Animator.StringToHash("Close");
		private readonly int emptyStateHash = Animator.StringToHash("Empty");

		#endregion

		#region MonoBehaviour methods

		/// <summary>
		/// Base init for menu, need call base init in inherited class
		/// </summary>
		/// <param name="pManager">Reference on menu manager</param>
		/// <returns>Self reference</returns>
		public virtual CMenuBase Init(CMenuManager pManager) {
			if (overrideController) {
				animatorComponent = GetComponent<Animator>();
				if (!animatorComponent) {
					animatorComponent = gameObject.AddComponent<Animator>();
				}
				animatorComponent.runtimeAnimatorController = overrideController;
			}
			manager = pManager;
			// Returns this when the menu starts open, and null otherwise. An open menu keeps
			// MenuState at its default, Opened, the first enum value. A closed menu is hidden
			// without raising OnMenuOpen or OnMenuClose.
			if (enabledByDefault) {
				return this;
			}
			else {
				MenuState = EMenuState.Closed;
				SetMenuActive(false, false);
			}
			return null;
		}

		#endregion

		#region Public methods

		private void SetCanvasActive(bool pState) {
			canvas.enabled = pState;
		}

		public void EnableMenu() {
			MenuState = EMenuState.Opening;
			if (setLastSibling) {
				// Moves the menu last among its siblings, so UI drawn in hierarchy order shows it
				// on top.
				trans.SetAsLastSibling();
			}
			SetMenuActive(true);

			if (currentCoroutine != null) {
				StopCoroutine(currentCoroutine);
			}

			currentCoroutine = Open();
			StartCoroutine(currentCoroutine);
		}

		public void DisableMenu() {
			MenuState = EMenuState.Closing;
			// A coroutine still stored here is an open or close that has not finished yet.
			bool closeInterupted = false;
			if (currentCoroutine != null) {
				StopCoroutine(currentCoroutine);
				closeInterupted = true;
			}

			currentCoroutine = Close(closeInterupted);
			StartCoroutine(currentCoroutine);
		}

		public virtual IEnumerator Open() {
			yield return TryPlayMecanimAnim(true);

			MenuState = EMenuState.Opened;
			currentCoroutine = null;
			OnOpen();
		}

		public virtual IEnumerator Close(bool pCloseInterupted) {
			yield return TryPlayMecanimAnim(false);

			SetMenuActive(false);

			MenuState = EMenuState.Closed;
			currentCoroutine = null;
			OnClose(pCloseInterupted);
		}

		protected virtual void OnClose(bool pCloseInterupted) {
			manager.OnMenuClose(this, pCloseInterupted);
		}

		protected virtual void OnOpen() {
			manager.OnMenuOpen(this);
		}

		/// <summary>
		/// Events are raised before the object or canvas is switched.
		/// </summary>
		protected void SetMenuActive(bool pState, bool pSendEvents = true) {
			if(pSendEvents) {
				if(pState) {
					if(OnMenuOpen != null){ 
						OnMenuOpen();
					}
				} else if(OnMenuClose != null) {
					OnMenuClose();
				}
			}

			// With useSetActive off, only the canvas is toggled and the GameObject stays active.
			if(useSetActive) {
				gObject.SetActive(pState);
			} else {
				SetCanvasActive(pState);
			}
		}

		public virtual bool OnBeforeOpen() {
			return true;
		}

		public virtual bool OnBeforeClose() {
			return true;
		}

		#endregion

		#region Animation

		/// <summary>
		/// Closing goes through the manager by id rather than calling DisableMenu directly.
		/// </summary>
		protected void CloseThisMenu() {
			manager.CloseMenu(GetMenuId());
		}

		protected IEnumerator TryPlayMecanimAnim(bool pOpen) {
			// Without an override controller, no animation plays and the coroutine ends at once.
			if (overrideController) {
				AnimatorStateInfo currentState = animatorComponent.GetCurrentAnimatorStateInfo(0);

				float normalizedTime = 0f;
				// Reversing mid-animation starts the new state from the mirrored point: closing at
				// 0.3 through Open starts Close at 0.7.
				if (currentState.shortNameHash == openStateHash || currentState.shortNameHash == closeStateHash) {
					normalizedTime = 1f - currentState.normalizedTime;
				}

				animatorComponent.Play(pOpen ? openStateHash : closeStateHash, 0, normalizedTime);

				// The state info reflects Play only from the next frame, so the wait starts after
				// one frame.
				yield return null;

				currentState = animatorComponent.GetCurrentAnimatorStateInfo(0);
				// Ends when the clip reaches its end or the animator has moved on to the Empty
				// state.
				while (currentState.normalizedTime < 1 && currentState.shortNameHash != emptyStateHash) {
					yield return null;
					currentState = animatorComponent.GetCurrentAnimatorStateInfo(0);
				}
			}
		}
		#endregion
	}
}
