/*
 * Plays game sounds for one GameObject, with one PlaySound overload for each sound enum. Each
 * overload logs the request when the sound manager's Debug flag is on. It then turns its enum into
 * an integer id, pairs that id with the matching ESoundCategory, and calls the base integer
 * PlaySound with the loop and 2D flags. The manager comes from GetManager, which returns the
 * game-wide soundManager held by CCraftingDead.Instance, so that instance must exist before any
 * sound plays.
 */
using UnityEngine;
using UnityEngine.Audio;
using SolvoTix;
using SolvoTix.Audio;

namespace CraftingDead
{
    public class CAudioHandle : CAudioHandleBase
    {
        // --------------
        // Constructors
        //
        public CAudioHandle(GameObject pObject) : base(pObject)
        {
        }

        // --------------
        // Properties
        //
        public bool Debug { get { return (GetManager() as CSoundManager).Debug; } }

		// --------------
		// Functions
		//
		// Public

        public AudioSource PlaySound(ENpcType pNpcType, bool pLoop = false, bool pIs2D = false)
        {
            if (Debug)
                CDebug.Log("Play " + pNpcType, soundSource);
            // The category and id together pick the clip. For example, an ENpcType value is sent
            // as category NPC with the enum's underlying int as id.
            return PlaySound((int)ESoundCategory.NPC, (int)pNpcType, pLoop, pIs2D);
        }

        public AudioSource PlaySound(EOthersSound pOthersType, bool pLoop = false, bool pIs2D = false)
        {
            if (Debug)
                CDebug.Log("Play " + pOthersType, soundSource);
            return PlaySound((int)ESoundCategory.OTHERS, (int)pOthersType, pLoop, pIs2D);
        }

        public AudioSource PlaySound(EWeaponType pWeaponType, bool pLoop = false, bool pIs2D = false)
        {
            if (Debug)
                CDebug.Log("Play " + pWeaponType, soundSource);
            return PlaySound((int)ESoundCategory.WEAPON, (int)pWeaponType, pLoop, pIs2D);
        }

        public AudioSource PlaySound(EAmbientSound pAmbientSound, bool pLoop = false, bool pIs2D = false)
        {
            if (Debug)
                CDebug.Log("Play " + pAmbientSound, soundSource);
            return PlaySound((int)ESoundCategory.AMBIENT, (int)pAmbientSound, pLoop, pIs2D);
        }

        public AudioSource PlaySound(EPlayerSound pPlayerSound, bool pLoop = false, bool pIs2D = false)
        {
            if (Debug)
                CDebug.Log("Play " + pPlayerSound, soundSource);
            return PlaySound((int)ESoundCategory.PLAYER, (int)pPlayerSound, pLoop, pIs2D);
        }

		// Protected

        protected override CSoundManagerBase GetManager()
        {
            // Looked up on every call, so the current soundManager of the game singleton is always
            // used.
            return CCraftingDead.Instance.soundManager;
        }
    }
}
