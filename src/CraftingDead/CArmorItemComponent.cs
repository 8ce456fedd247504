/*
 * Shows one armor piece in the armor menu, either as one of the four worn body slots or as an
 * entry in the grid, with a block sprite, a frame sprite and an amount text. Init fills it from a
 * block type and an amount, and Select reports it to the owning CArmorManager and plays a short
 * scale pulse. Reset returns it to the default icon with type None. Equality and hashing use only
 * Type, so two components holding the same block type compare equal.
 */
using SolvoTix;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CArmorItemComponent : CMonoBehaviour {
        [Tooltip("Obrazek polozky")]
        [SerializeField]
        private Image frameImage;

        [Tooltip("Obrazek ohraniceni polozky")]
        [SerializeField]
        private Image itemImage;

        [Tooltip("Defaultni ikona pokud zadny predmet oblecen")]
        [SerializeField]
        private Sprite defaultIcon;

        [Tooltip("Pocet kusu polozky")]
        [SerializeField]
        private Text itemAmountText;

        [Tooltip("Reference na rodicovsky skript")]
        [SerializeField] [CanBeNull]
        private CArmorManager armorManager;

        /// <summary>
        /// Shared by every instance: the pulse grows the item to 1.2 times its normal size.
        /// </summary>
        private static Vector3 scaleSize = CVector3.one * 1.2f;
        /// <summary>
        /// The scale tween now running, kept so a new selection can cancel it before starting
        /// another.
        /// </summary>
        private LTDescr tween;

        public EBlockType Type;
        /// <summary>
        /// True for the four worn body slots, false for the pieces in the grid.
        /// </summary>
        public bool IsEquiped = false;

        #region PROTECTED

        #region UNITY

        private void Awake() {
            CAssert.AutoCheck(this);
        }

        #endregion
        #endregion

        #region PUBLIC

        /// <summary>
        /// A negative amount hides the amount text. Otherwise survival mode shows the number and
        /// the creative and editor modes show an empty text. For example, an amount of -1 hides the
        /// text, and 3 in survival shows "3".
        /// </summary>
        public void Init(CArmorManager pParent, EBlockType pType, int pItemAmount) {
            this.armorManager = pParent;
            this.Type = pType;
            this.itemImage.sprite = CConfigBlocks.GetBlockSprite(this.Type);

            if (pItemAmount < 0) {
                this.itemAmountText.gameObject.SetActive(false);
            }
            else {
                this.itemAmountText.gameObject.SetActive(true);

                // A game mode not listed below leaves the amount text as it was.
                switch (CSingleton<CInGameController>.Instance.gameMode) {
                    case CCraftingDead.EGameMode.SurvivalMode:
                        this.itemAmountText.text = pItemAmount.ToString();
                        break;

                    case CCraftingDead.EGameMode.CreativeMode:
                    case CCraftingDead.EGameMode.EditorPoi:
                    case CCraftingDead.EGameMode.EditorMap:
                        this.itemAmountText.text = string.Empty;
                        break;
                }
            }
        }

        public void Select() {
            if (this.armorManager != null) {
                // The manager is told first, so selection, equip and swap happen even when the
                // pulse below is skipped.
                this.armorManager.SelectedItem(this);

                if (this.enabled && this.Type != EBlockType.None) {
                    // Cancelling the running tween keeps quick repeated clicks from stacking scale
                    // animations.
                    if (this.tween != null) {
                        this.tween.cancel();
                    }

                    // Scales up over 0.1 s, then the completion callback scales back to one over
                    // 0.1 s and stores that second tween so it can be cancelled too.
                    this.tween = LeanTween.scale(this.gameObject, CArmorItemComponent.scaleSize, 0.1f);
                    this.tween.setOnComplete(
                        () =>
                        {
                            this.tween = LeanTween.scale(this.gameObject, CVector3.one, 0.1f);
                        }
                    );
                }
            }
            else {
                CDebug.LogWarning("Prefab v armor menu nema prirazeni armor manager!");
            }
        }

        /// <summary>
        /// Clears the amount text, icon and type only; IsEquiped and the frame sprite keep their
        /// values.
        /// </summary>
        public void Reset() {
            this.itemAmountText.text = string.Empty;
            this.itemImage.sprite = this.defaultIcon;
            this.Type = EBlockType.None;
        }

        public void SetFrameImage(Sprite pImage) {
            this.frameImage.sprite = pImage;
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Zero or a negative amount leaves the previous text in place.
        /// </summary>
        public void ChangeAmountText(int pAmount) {
            if (pAmount > 0) {
                this.itemAmountText.text = pAmount.ToString();
            }
        }

        /// <summary>
        /// Runtime types must match exactly, and then only Type is compared; List lookups such as
        /// Remove and Contains match on this.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || GetType() != obj.GetType()) {
                return false;
            }

            CArmorItemComponent otherArmorItem = (CArmorItemComponent) obj;
            return otherArmorItem.Type == this.Type;
        }

        public override int GetHashCode() {
            return this.Type.GetHashCode();
        }

        #endregion
    }
}
