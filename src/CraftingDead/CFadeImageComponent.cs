/*
 * Shows and hides a UI image either at once or by tweening its colour with LeanTween, over the
 * configured duration or a given one. Fading in starts from zero alpha and ends at opaque white.
 * Fading out tweens to transparent white and deactivates the GameObject when the tween completes.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CFadeImageComponent : CMonoBehaviour {
#pragma warning disable 649
        [SerializeField, Tooltip("Povinne. Reference na image, ktery se bude fadeovat")] Image image;
        [SerializeField, Tooltip("Jak dlouho bude trvat")] float fadeDuration;
#pragma warning restore 649
        static readonly Color whiteColor = new Color(1f, 1f, 1f, 1f);

        void Awake() {
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
        }

        public void Show() {
            SetImageAlpha(1);
            gameObject.SetActive(true);
        }

        public void ShowFade() {
            ShowFade(fadeDuration);
        }

        public void ShowFade(float pSeconds) {
            // Alpha is zeroed before activation, so the image never appears at its previous alpha
            // for a frame.
            SetImageAlpha(0);
            gameObject.SetActive(true);
            LeanTween.color(image.rectTransform, whiteColor, pSeconds);
        }

        public void HideFade() {
            HideFade(fadeDuration);
        }

        public void HideFade(float pSeconds) {
            LTDescr fade = LeanTween.color(image.rectTransform, new Color(1f, 1f, 1f, 0f), pSeconds);
            fade.onComplete = Hide;
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        void SetImageAlpha(float pAlpha) {
            Color imageColor = image.color;
            imageColor.a = pAlpha;
            image.color = imageColor;
        }
    }
}
