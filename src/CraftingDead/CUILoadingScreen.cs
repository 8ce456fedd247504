namespace CraftingDead {
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.SceneManagement;
	using SolvoTix;

    //Informace o stavu nacitani sveta
    public class CUILoadingScreen : CMonoBehaviour {
        
		//Zobrazuje stav nacitani sveta
		[SerializeField]
		[Tooltip("Zobrazuje stav nacitani sveta")]
		private Text progressText; 

		private int lastProgress; //Posledni nactene procenta

        public void Awake() {
            CAssert.IsAssigned(progressText, transform);
        }
        
        /// Zobrazeni obrazovky pri nacitani
        public void Show() {
            gameObject.SetActive(true);
        }

        public void SetProgress(float pProgress) {
            // The input is rounded, so 3.6 and 4.4 both show as 4.
            int progress = Mathf.RoundToInt(pProgress);

			// Pokud se pokrok v procentech nezmenil, nic neprovadime
            if (progress == lastProgress) {
                return;
            }
            
			this.progressText.text = progress + " %";

			this.lastProgress = progress;
			// The interstitial is requested only when the rounded progress first becomes 4; loads
			// that skip 4 show none.
			if (progress == 4) {
				using (AndroidJavaClass cls = new AndroidJavaClass("com.crazy.craft.Ads")) {
					cls.CallStatic("showInterstitial", "intersLoading");
				}
			}
		}

        /// Nastaveni textu
        public void SetText(object pText) {
            //Aby se jim texty daly predavat bez funkce ToString
            if (pText is string) {
                this.progressText.text = (string) pText;
            }
            else {
                // Any non-string value is cast to float; an int or other boxed type throws here.
                this.SetProgress((float) pText);
            }
        }

        //Skryti obrazovky
        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
