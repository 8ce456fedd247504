/*
 * Commercial-break overlay: Show pauses the game and activates it, SetText writes a number into
 * it, and Hide deactivates it. Each method logs any exception instead of throwing it.
 */
namespace CraftingDead{
	using System;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;
	using SolvoTix;
    
    /**
	* Represents commercial break
	* (no other functionalities)
	*/
	public class CUICommercialBreak : CMonoBehaviour {

		[SerializeField]
		private Text numberText; 

		public void Show() {
			try{
				CSingleton<CInGameController>.Instance.SetPause(true);
				this.gameObject.SetActive(true);
			} catch (Exception e) {
				Debug.LogError("Show: " + e.Message);
			}
		}

		public void SetText(int pNumber) {
			try {
				this.numberText.text = "" + pNumber;
			} catch (Exception e) {
				Debug.LogError ("SetText: " + e.Message);
			}
		}

		public void Hide() {
			try {
				this.gameObject.SetActive(false);
				CInGameController controller = CSingleton<CInGameController>.Instance;
				// Unpauses only when the current menu is "InGameMenu", so hiding the break over
				// another menu leaves the game paused.
				if (controller.inGameManager.GetActualMenu () == "InGameMenu") {
					controller.SetPause (false);
				}
			} catch (Exception e) {
				Debug.LogError ("Hide: " + e.Message);
			}
		}
	}
}
