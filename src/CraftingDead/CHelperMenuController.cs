/*
 * Drives the pulse hints on the main menu's create-game arrow and new-game button from a bool
 * stored through CPlayerPrefsX under key "1". Awake picks which scale animation runs from that
 * flag, and DeactivateCreateNewGameArrowHelp sets the flag and moves the pulse from the arrow to
 * the new-game button.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CHelperMenuController : CExtendedMonoBehaviour
    {
        [SerializeField]
        [Tooltip("Povinne. Ref na pravoi sipku u create newgame")]
        private GameObject buttonArrowRight;

        [SerializeField]
        [Tooltip("Povinne. Ref na new game button")]
        private GameObject buttonNewGame;

        //privatni
        private CScaleAnimationComponent arrowRightScaleAnim;
        private CScaleAnimationComponent buttonNewGameAnim;

        private void Awake()
        {
            arrowRightScaleAnim = buttonArrowRight.GetComponent<CScaleAnimationComponent>();
            buttonNewGameAnim = buttonNewGame.GetComponent<CScaleAnimationComponent>();

            // When the flag is unset, only the arrow animation is switched on here, and the
            // new-game button's animation keeps whatever enabled state it has in the scene.
            if (CPlayerPrefsX.GetBool("1", false))
            {
                arrowRightScaleAnim.enabled = false;
                buttonNewGameAnim.enabled = true;
            }
            else
            {
                arrowRightScaleAnim.enabled = true;
            }
        }

        /// <summary>
        ///     Vypne napovedu sipky u vytvoreni nove hry.
        /// </summary>
        public void DeactivateCreateNewGameArrowHelp()
        {
            CPlayerPrefsX.SetBool("1", true);
            arrowRightScaleAnim.enabled = false;
            arrowRightScaleAnim.StopPulse();
            buttonNewGameAnim.enabled = true;
        }
    }
}
