/*
 * Runs the same show, fade-in, fade-out and hide flow as the image fader on a UI Text's colour:
 * fades start from alpha zero and tween to opaque white, and fading out deactivates the GameObject
 * once the tween completes.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CFadeTextComponent : CMonoBehaviour {
        [SerializeField, Tooltip("Nastavi text, ktery se bude fadovat")]
        Text text;
        [SerializeField, Tooltip("Jak dlouho bude trvat fadovani")] 
        float fadeDuration;

        public void Show() {
            SetTextAlpha(1);
            this.gameObject.SetActive(true);
        }

        public void ShowFade() {
            ShowFade(fadeDuration);
        }

        public void ShowFade(float pSeconds) {
            SetTextAlpha(0);
            this.gameObject.SetActive(true);
            LeanTween.textColor(text.rectTransform, new Color(1f, 1f, 1f, 1f), pSeconds);
        }

        public void HideFade() {
            HideFade(fadeDuration);
        }

        public void HideFade(float pSeconds) {
            LTDescr fade = LeanTween.textColor(text.rectTransform, new Color(1f, 1f, 1f, 0f), pSeconds);
            // Hide runs only when the tween finishes, so the object stays active throughout the
            // fade.
            fade.onComplete = Hide;
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }

        void SetTextAlpha(float pAlpha) {
            Color textColor = text.color;
            textColor.a = pAlpha;
            text.color = textColor;
        }
    }
}
