/*
 * Plays the button-click sound through the game's shared sound manager audio handle.
 */
using SolvoTix;

namespace CraftingDead {
    public class CPlayClickSound : CMonoBehaviour {
        public void PlayButtonSound() {
            CCraftingDead.Instance.soundManager.AudioHandle.PlaySound(EOthersSound.ButtonClick, false, true);
        }
    }
}
