/*
 * Game sound manager that adds three things: a CAudioHandle bound to its own GameObject and
 * created on first access, enum-based music playback, and a master volume backed by the mixer's
 * "MasterVolume" parameter. MasterVolume is read and written in linear units and converted to and
 * from the mixer's decibel value. Writes are applied one frame later through a coroutine.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using SolvoTix;
using SolvoTix.Audio;

namespace CraftingDead
{
    public class CSoundManager : CSoundManagerBase
    {
        // --------------
        // Variables
        //

        // Serialize private
        [SerializeField] private AudioMixer mixer;

        // Private
        private CAudioHandle audioHandle;
        /// <summary>
        /// Read by CAudioHandle and PlayMusic to decide whether to log each play request.
        /// </summary>
        public bool Debug;

        // --------------
        // Properties
        //
        public CAudioHandle AudioHandle
        {
            get
            {
                // Created lazily, so every caller of this property shares one handle.
                if (audioHandle == null)
                    audioHandle = new CAudioHandle(gameObject);
                return audioHandle;
            }
        }

        // --------------
        // Functions
        //
        // Public

        public void PlayMusic(EMusic pMusic)
        {
            if (Debug)
                CDebug.Log("Play " + pMusic);
            PlayMusic((int)pMusic);
        }

        public float MasterVolume
        {
            get
            {
                float value;
                // If the mixer lacks the parameter, value keeps its default of 0 before
                // conversion.
                mixer.GetFloat("MasterVolume", out value);
                value = DecibelsToLinear(value);
                return value;
            }
            set
            {
                // The write is deferred by a frame, so reading MasterVolume right after setting it
                // still returns the old level.
                StartCoroutine(ChangeVolume(value));
            }
        }

        IEnumerator ChangeVolume(float value)
        {
            yield return null;
            value = LinearToDecibels(value);
            mixer.SetFloat("MasterVolume", value);
        }
    }
}
