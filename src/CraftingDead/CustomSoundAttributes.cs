/*
 * Defines audio clip asset types, one per sound category, that tell the shared audio system which
 * category and id each clip answers to. CAudioClip supplies the shared parts: the game-wide sound
 * manager and a custom curve id chosen in the inspector. Each subclass stores a value of its own
 * enum and returns it as an integer from GetId, with the matching ESoundCategory from GetCategory.
 * This pair mirrors what CAudioHandle.PlaySound sends for the same enum, so a clip is found by the
 * category and id it is played with. CAudioMusicClip derives from the music clip base instead and
 * exposes only an EMusic id. The CreateAssetMenu attributes add each type under Audio in the Unity
 * asset creation menu.
 */
using UnityEngine;
using SolvoTix;
using SolvoTix.Audio;

namespace CraftingDead
{
    // --------------
    // Audio clips
    //

    // Abstract
    public abstract class CAudioClip : CAudioClipBase
    {
        // --------------
        // Variables
        //

        // Serialized private
        [SerializeField] private ECustomCurveId id;

        // --------------
        // Functions
        //
        // Protected

        protected override CSoundManagerBase GetManager()
        {
            // Same manager source as CAudioHandle and CAudioObserver, so clips and players share
            // one manager.
            return CCraftingDead.Instance.soundManager;
        }

        protected override int GetCustomCurveId()
        {
            // Returns the curve id chosen for this asset, as an integer for the base class.
            return (int)id;
        }
    }

    // --------------
    // Ambient sound
    //
    [CreateAssetMenu(menuName = "Audio/Ambient sound")]
    public class CAmbientSoundClip : CAudioClip
    {
        // --------------
        // Variables
        //

        // Serialized private
        [SerializeField] private EAmbientSound soundType;

        // --------------
        // Functions
        //
        // Public

        public override int GetId()
        {
            // The enum value set on the asset becomes the clip id; it must line up with the value
            // passed to PlaySound.
            return (int)soundType;
        }

        public override int GetCategory()
        {
            // Must agree with the category CAudioHandle uses for EAmbientSound, or lookups will
            // not match.
            return (int)ESoundCategory.AMBIENT;
        }
    }

    // --------------
    // NPC sound
    //
    [CreateAssetMenu(menuName = "Audio/NPC sound")]
    public class CNpcSoundClip : CAudioClip
    {
        // --------------
        // Variables
        //

        // Serialized private

        [SerializeField]
        private ENpcType soundType;

        // --------------
        // Functions
        //
        // Public

        public override int GetId()
        {
            // Reuses ENpcType values as sound ids within the NPC category.
            return (int)soundType;
        }

        public override int GetCategory()
        {
            return (int)ESoundCategory.NPC;
        }
    }

    // --------------
    // Others sound
    //
    [CreateAssetMenu(menuName = "Audio/Other sound")]
    public class COthersSoundClip : CAudioClip
    {
        // --------------
        // Variables
        //

        // Serialized private

        [SerializeField]
        private EOthersSound soundType;

        // --------------
        // Functions
        //
        // Public

        public override int GetId()
        {
            // Id within the OTHERS category, taken from the EOthersSound set on the asset.
            return (int)soundType;
        }

        public override int GetCategory()
        {
            return (int)ESoundCategory.OTHERS;
        }
    }

    // --------------
    // Player sound
    //
    [CreateAssetMenu(menuName = "Audio/Player sound")]
    public class CPlayerSoundClip : CAudioClip
    {
        // --------------
        // Variables
        //

        // Serialized private

        [SerializeField]
        private EPlayerSound soundType;

        // --------------
        // Functions
        //
        // Public

        public override int GetId()
        {
            // Id within the PLAYER category, taken from the EPlayerSound set on the asset.
            return (int)soundType;
        }

        public override int GetCategory()
        {
            return (int)ESoundCategory.PLAYER;
        }
    }

    // --------------
    // Weapon sound
    //
    [CreateAssetMenu(menuName = "Audio/Weapon sound")]
    public class CWeaponSoundClip : CAudioClip
    {
        // --------------
        // Variables
        //

        // Serialized private

        [SerializeField]
        private EWeaponType soundType;

        // --------------
        // Functions
        //
        // Public

        public override int GetId()
        {
            // Reuses EWeaponType values as sound ids within the WEAPON category.
            return (int)soundType;
        }

        public override int GetCategory()
        {
            return (int)ESoundCategory.WEAPON;
        }
    }

    // --------------
    // Music sound
    //
    [CreateAssetMenu(menuName = "Audio/Music")]
    public class CAudioMusicClip : CAudioMusicClipBase
    {
        // --------------
        // Variables
        //

        // Serialized private

        [SerializeField]
        private EMusic music;

        // --------------
        // Functions
        //
        // Public

        public override int GetMusicId()
        {
            // Music has no category; this id alone matches what CSoundManager.PlayMusic passes.
            return (int)music;
        }
    }
}
