/*
 * Shows a target's health as "health / max" text and as a percentage slider. It remembers the last
 * target and the values it drew, so repeated ShowSlider calls for an unchanged target do nothing.
 * HideSlider clears those values so the next ShowSlider redraws.
 */
namespace CraftingDead {
	using UnityEngine;
	using UnityEngine.UI;
	using SolvoTix;

    //Slider zajistujici zobrazovani zivotu
    public class CHealthSlider : CMonoBehaviour {
		[Tooltip("Zobrazeni info zdravi")]
		[SerializeField]
		protected Text text; 

		[Tooltip("GUI prvek zdravi")]
		[SerializeField]
		protected Slider slider; 

		/**
		* Last target
		*/
		private CDamageHandlerBase lastTarget; 

		/// <summary>
		/// -1 means nothing is shown. HideSlider acts only when both hold a real value.
		/// </summary>
		private int health = -1;
		private int maxHealth = -1;

		private void Awake() {
			CAssert.AutoCheck(this);
		}
        
		//Zobrazeni slideru
		public void ShowSlider(CDamageHandlerBase pTargetObject) {
			// If the same target still has the shown values, nothing changes.
			if(this.lastTarget == pTargetObject && this.health == pTargetObject.health && this.maxHealth == pTargetObject.maxHealth) {
				return;
			}
			this.gameObject.SetActive(true);
			this.lastTarget = pTargetObject;
			this.UpdateSlider(pTargetObject);
		}

		//Aktualizace slideru  
		public void UpdateSlider(CDamageHandlerBase pTargetObject) {
			if(this.lastTarget != null && pTargetObject == this.lastTarget) {
				this.health = pTargetObject.health;
				this.maxHealth = pTargetObject.maxHealth;
				this.text.text = this.health + " / " + this.maxHealth;
				// Float division gives a 0-100 percent, e.g. health 30 of 120 gives 25.
				this.slider.value = 100.0f * this.health / this.maxHealth;
			}
		}

		//Skryti slideru
		public void HideSlider() {
			if(this.health == -1 || this.maxHealth == -1) return;
			this.gameObject.SetActive(false);
			this.health = -1;
			this.maxHealth = -1;
		}
	}
}
