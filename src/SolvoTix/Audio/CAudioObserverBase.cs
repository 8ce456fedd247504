/*
 * Registers every clip from the serialized array with the sound manager that the subclass returns,
 * once, when Awake runs.
 */
using UnityEngine;

namespace SolvoTix.Audio {
    public abstract class CAudioObserverBase : CExtendedMonoBehaviour {

        [SerializeField]
        private CAudioClipBase[] clips;

        private void Awake() {
            this.IsAssigned(GetClips());
            for (int i = 0; i < GetClips().Length; i++) {
                GetManager().RegisterClip(GetClips()[i]);
            }
        }

        protected abstract CSoundManagerBase GetManager();

        protected CAudioClipBase[] GetClips() {
            return clips;
        }
    }
}
