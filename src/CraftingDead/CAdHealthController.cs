namespace CraftingDead {
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;
	using SolvoTix;

    //Kontroler pro tlacitko pro ziskani healthu za zhlednuti reklamy
    public class CAdHealthController : CMonoBehaviour {

		[Tooltip("Tlacitko na zisk zivota za shlednuti reklamy")]
		[SerializeField]
		private Button healthButton; 

		[Tooltip("Text mnozstvi ziskaneho zdravi")]
		[SerializeField]
		private Text healthText; 

		private CDamageEnemyHandler playerDamageHandler;
		private float lastAdHealthTime;

		private Coroutine coroutine; //Courutina

		private void Awake() {
			CAssert.AutoCheck(this);
		}

		public void Init() {
			// Starting at -20 makes CanShow true from the first frame, since the cooldown is 20
			// seconds.
			lastAdHealthTime = -20f;
			healthText.text = "+" + 50;
			playerDamageHandler = CSingleton<CInGameController>.Instance.playerManager.damageHandler;
		}

		//Funkce vracejici True/False podle toho, zda uz uplynula doba od posledniho zhlednuti reklamy
		private bool CanShow() {
			// The button becomes usable only after more than 20 seconds since the last reward.
			return lastAdHealthTime + 20f < Time.time;
		}

		//Skryti tlacitka
		public void HideButton() {
			// Hiding stops a running check, so it no longer blocks the next ShowButton.
			coroutine = null;
			gameObject.SetActive(false);
		}

		//Ukazani tlacitka s podminkami pro zobrazeni
		public void ShowButton() {
			// A running check or an already visible button blocks a second coroutine.
			if(coroutine != null || gameObject.activeSelf) return;
			// The button shows only when health is below maximum, and only a shown button runs the
			// check coroutine.
			gameObject.SetActive(playerDamageHandler.health < playerDamageHandler.maxHealth);
			if (gameObject.activeSelf) coroutine = StartCoroutine (CheckCoroutine ());
		}

		//Coroutine
		private IEnumerator CheckCoroutine () {
			healthButton.interactable = false;

			// Waits every frame until an ad is ready; the button stays disabled meanwhile.
			while (!CSingleton<CCraftingDead>.Instance.adController.adForHealthReady) {
                yield return null;
            }
                
            if (CanShow()) {
				healthButton.interactable = true;
				coroutine = null;
			} else {
				// When still in cooldown the wait is a full 20 seconds, not only the remaining
				// time.
				this.Timer(() => {healthButton.interactable = true; coroutine = null;}, 20f, true);
			}
		}

		//Funkce reprezentujici akci tlacitka
		public void ButtonShowAdAction() {
			CSingleton<CCraftingDead>.Instance.adController.ShowAdForHealth(() => {
				CSingleton<CInGameController>.Instance.playerManager.GainHealth(50);		
				lastAdHealthTime = Time.time;
				
				// After the reward the button stays visible but disabled for 20 seconds if health
				// is still below maximum.
				if (playerDamageHandler.health < playerDamageHandler.maxHealth) {
						this.Timer(() => { healthButton.interactable = true; }, 20f, true);
						healthButton.interactable = false;
				} else {
					HideButton();
				}
			});
		}
	}
}
