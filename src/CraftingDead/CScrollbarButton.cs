/*
 * Moves a linked scrollbar by a tenth of its range per click: the down button lowers the value and
 * the other button raises it. Unity's Scrollbar clamps the value to 0 to 1.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
    public class CScrollbarButton : CMonoBehaviour {
        [SerializeField] [Tooltip("Reference na gameobject scrollbaru")]
        private Scrollbar scrollBar;

        #region PROTECTED

        #region UNITY

        private void Awake() {
            CAssert.AutoCheck(this);
        }

        #endregion
        #endregion

        #region PUBLIC

        public void OnScrollButtonClick(bool pIsDownButton) {
            if (pIsDownButton) {
                this.scrollBar.value -= 0.1f;
            }
            else {
                this.scrollBar.value += 0.1f;
            }
        }

        #endregion
    }
}
