/*
 * Shows one resource or product slot as an icon and an amount text. SetResource fills or clears
 * the slot, AddAmount changes the number currently shown, and ResetResource puts the default
 * sprite back.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CItemSource : CMonoBehaviour {
        [Tooltip("Obrazek, ktery se bude nastavovat, pokud neni nastavena surovina/produkt")]
        [SerializeField]
        private Sprite resourceDefaultSprite;

        [Tooltip("Komponenta zobrazujici obrazek suroviny/produktu")]
        [SerializeField]
        private Image sourceIcon;

        [Tooltip("Mnozstvi")]
        [SerializeField]
        private Text sourceAmount;

        #region PROTECTED
        #region UNITY

        private void Awake() {
            CAssert.AutoCheck(this);
        }

        #endregion UNITY
        #endregion PROTECTED

        #region PUBLIC

        /// <summary>
        /// None clears the icon to no sprite at all, not to the default sprite that ResetResource
        /// uses.
        /// </summary>
        public void SetResource(EBlockType pBlockType, int pAmount) {
            if (pBlockType == EBlockType.None) {
                this.sourceIcon.sprite = null;
                this.sourceAmount.text = string.Empty;
            }
            else {
                this.sourceIcon.sprite = CConfigBlocks.GetBlockSprite(pBlockType);
                this.sourceAmount.text = pAmount.ToString();
            }
        }

        /// <summary>
        /// The number is kept only as text. It is parsed, increased and written back, so the text
        /// must already hold an integer, for example after SetResource with a real block type.
        /// Parsing an empty string throws.
        /// </summary>
        public void AddAmount(int pAmount) {
            this.sourceAmount.text = (int.Parse(this.sourceAmount.text) + pAmount).ToString();
        }

        public void ResetResource() {
            this.sourceIcon.sprite = this.resourceDefaultSprite;
            this.sourceAmount.text = string.Empty;
        }

        #endregion PUBLIC
    }
}
