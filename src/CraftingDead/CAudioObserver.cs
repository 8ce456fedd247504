/*
 * Audio observer that gets its sound manager from the game-wide soundManager held by
 * CCraftingDead.Instance.
 */
using SolvoTix;
using SolvoTix.Audio;

namespace CraftingDead
{
    public class CAudioObserver : CAudioObserverBase
    {
        // --------------
        // Functions
        //
        // Protected

        protected override CSoundManagerBase GetManager()
        {
            return CCraftingDead.Instance.soundManager;
        }
    }
}
