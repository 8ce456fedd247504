/*
 * Shows one crafting queue slot with a product icon, a countdown in the form "seconds:hundredths"
 * and a multiplier such as "3x". SetParams sets the product and its duration. SetTimer records the
 * start time and the coroutine doing the production, and Update redraws the remaining time each
 * frame while a coroutine is stored. The multiplier exists only as text and is parsed by dropping
 * its trailing "x". ResetTimer returns the slot to its empty state, and SetItem copies another
 * slot's state into this one.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CItemWaiting : CMonoBehaviour {
        [Tooltip("Ikona, ktera se nastavi, pokud se na dane pozici nic necrafti")]
        [SerializeField]
        private Sprite itemDefaultIcon;

        [Tooltip("Komponenta ikony, ktera zobrazuje produkt")]
        [SerializeField]
        private Image itemIcon;

        [Tooltip("Jak dlouho se jeste bude craftit")]
        [SerializeField]
        private Text timeText;

        [Tooltip("Kolik se toho bude craftit")]
        [SerializeField]
        private Text multiplier;

        /// <summary>
        /// Time.time when the countdown started; remaining time is startTime + ProduceTime -
        /// Time.time.
        /// </summary>
        private float startTime;
        private Coroutine coroutine;

        public float ProduceTime {
            get;
            private set;
        }

        public int Amount {
            get;
            private set;
        }

        #region UNITY

        protected void Awake() {
            CAssert.AutoCheck(this);
            this.coroutine = null;
            this.ProduceTime = 0F;
            this.startTime = 0F;
            this.multiplier.text = string.Empty;
            this.timeText.text = "00:00";
        }

        private void Update() {
            if (this.coroutine != null) {
                // For example, a start of 10 s, a produce time of 5 s and a current time of 12.25
                // s leave 2.75, shown as "02:75".
                float fTime = this.startTime + this.ProduceTime - Time.time;

                // Once time runs out, the text keeps its last drawn value.
                if (fTime > 0) {
                    int decs = (int) ((fTime - (int) fTime) * 100);
                    this.timeText.text = ((int) fTime).ToString("00") + ":" + decs.ToString("00");
                }
            }
        }

        #endregion

        #region PUBLIC

        /// <summary>
        /// A produce time of 3.5 gives "03:50". The multiplier is written only when empty, so
        /// calling this again keeps a count that is already shown.
        /// </summary>
        public void SetParams(SProduct pProduct, int pMultiplier = 1) {
            this.ProduceTime = pProduct.produceTime;
            this.itemIcon.sprite = CConfigBlocks.GetBlockSprite(pProduct.product.blockType);
            int decs = (int) ((this.ProduceTime - (int) this.ProduceTime) * 100);

            this.timeText.text = ((int) this.ProduceTime).ToString("00") + ":" + decs.ToString("00");

            if (this.multiplier.text == string.Empty) {
                this.multiplier.text = pMultiplier + "x";
            }

            this.Amount = pProduct.product.amount;
        }

        /// <summary>
        /// Any coroutine stored earlier is stopped through the player manager before the new one is
        /// stored, so only one runs per slot.
        /// </summary>
        public void SetTimer(Coroutine pCoroutine) {
            if (this.coroutine != null) {
                CSingleton<CInGameController>.Instance.playerManager.StopCoroutine(this.coroutine, false);
            }

            this.startTime = Time.time;
            this.coroutine = pCoroutine;
        }

        /// <summary>
        /// Also true when ProduceTime is 0, as in an empty slot.
        /// </summary>
        public bool IsTimerDone() {
            return (this.startTime + this.ProduceTime - Time.time > 0F) == false;
        }

        /// <summary>
        /// Copies every field, including the coroutine reference, so both slots refer to the same
        /// running coroutine until one is reset.
        /// </summary>
        public void SetItem(CItemWaiting item) {
            this.coroutine = item.coroutine;
            this.Amount = item.Amount;
            this.ProduceTime = item.ProduceTime;
            this.startTime = item.startTime;
            this.itemIcon.sprite = item.itemIcon.sprite;
            this.timeText.text = item.timeText.text;
            this.multiplier.text = item.multiplier.text;
        }

        public bool IsSetTimer() {
            return this.ProduceTime > 0F;
        }

        /// <summary>
        /// "3x" plus 1 becomes "4x". The text must not be empty.
        /// </summary>
        public void AddMultiplier(int pMultiplier = 1) {
            this.multiplier.text = (int.Parse(this.multiplier.text.Substring(0, this.multiplier.text.Length - 1)) +
                                    pMultiplier) + "x";
        }

        /// <summary>
        /// Dropping to zero or below clears the whole slot and stops its coroutine instead of
        /// showing "0x".
        /// </summary>
        public void SubMultiplier(int pMultiplier = 1) {
            int nMultiplier = int.Parse(this.multiplier.text.Substring(0, this.multiplier.text.Length - 1));
            nMultiplier -= pMultiplier;

            if (nMultiplier <= 0) {
                this.ResetTimer(true);
                return;
            }

            this.multiplier.text = nMultiplier + "x";
        }

        /// <summary>
        /// Returns -1 for an empty slot.
        /// </summary>
        public int GetMultiplier() {
            if (this.multiplier.text.Length > 0) {
                return int.Parse(this.multiplier.text.Substring(0, this.multiplier.text.Length - 1));
            }

            return -1;
        }

        /// <summary>
        /// With pStopCoroutine false, the coroutine keeps running but the slot still forgets it.
        /// </summary>
        public void ResetTimer(bool pStopCoroutine = true) {
            if (this.coroutine != null) {
                if (pStopCoroutine) {
                    CSingleton<CInGameController>.Instance.playerManager.StopCoroutine(this.coroutine, false);
                }
            }

            this.coroutine = null;
            this.startTime = Time.time;
            this.ProduceTime = 0F;
            this.itemIcon.sprite = this.itemDefaultIcon;
            this.timeText.text = "00:00";
            this.multiplier.text = string.Empty;
        }

        #endregion
    }
}
