/*
 * Plays sounds through AudioSource components that it adds to one GameObject, reusing them per
 * sound. Sources are kept in a two-level map, category id then sound id, and each entry is a list
 * of the sources created for that pair. PlaySound picks an idle source from the pair's list or
 * adds a new component. It then hands the source to the manager returned by the subclass's
 * GetManager, which does the actual playback.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

namespace SolvoTix.Audio {
    public abstract class CAudioHandleBase {

        #region Variables
        protected readonly GameObject soundSource;
        /// <summary>
        /// Keyed by category id, then by sound id. Sources are only ever added, so a pair's list
        /// grows to the highest number of its sounds that were playing at once.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, List<AudioSource>>> sources;
        #endregion

        #region Public methods

        /// <summary>
        /// Základní konstruktor
        /// </summary>
        /// <param name="pObject">Ke kterému na kterým chci vytvořit AudioSource</param>
        protected CAudioHandleBase(GameObject pObject) {
            soundSource = pObject;
            sources = new Dictionary<int, Dictionary<int, List<AudioSource>>>(new IntDictionaryComparer());
        }

        protected abstract CSoundManagerBase GetManager();

        /// <summary>
        /// Play sound.
        /// </summary>
        /// <param name="pCategoryId">Category id within audio source he want play sound.</param>
        /// <param name="pId">Sound Id</param>
        /// <param name="pLoop">If <c>true</c> play sound in loop. Otherwise one time. Default false</param>
        /// <param name="pIs2D">If <c>true</c> play as 2D sound. Otherwise 3D sound. Default false</param>
        public AudioSource PlaySound(int pCategoryId, int pId, bool pLoop = false, bool pIs2D = false) {
            Dictionary<int, List<AudioSource>> catSource;
            AudioSource source;
            List<AudioSource> idSources;

            // Example: the first call for category 3, sound 7 creates both map levels and one
            // source. A second call while that source still plays adds a second one. A later call,
            // after either has finished, reuses the finished one.
            if (sources.TryGetValue(pCategoryId, out catSource)) {
                if (catSource.TryGetValue(pId, out idSources)) {
                    for (int i = 0; i < idSources.Count; i++) {
                        if (!idSources[i].isPlaying) {
                            PlaySound(idSources[i], pCategoryId, pId, pIs2D, pLoop);
                            return idSources[i];
                        }
                    }
                    // Every source for this pair is busy, so one more component is added and kept
                    // in the list.
                    source = GetNewSource();
                    idSources.Add(source);
                    PlaySound(source, pCategoryId, pId, pIs2D, pLoop);
                    return source;
                } else {
                    source = GetNewSource();
                    PlaySound(source, pCategoryId, pId, pIs2D, pLoop);
                    idSources = new List<AudioSource>();
                    idSources.Add(source);
                    catSource.Add(pId, idSources);
                    return source;
                }
            } else {
                source = GetNewSource();
                catSource = new Dictionary<int, List<AudioSource>>();
                catSource.Add(pId, new List<AudioSource> { source });
                sources.Add(pCategoryId, catSource);
                PlaySound(source, pCategoryId, pId, pIs2D, pLoop);
                return source;
            }
        }

        private AudioSource GetNewSource() {
            return soundSource.AddComponent<AudioSource>();
        }

        /// <summary>
        /// The parameter order differs from the public overload: is2D comes before loop.
        /// </summary>
        private void PlaySound(AudioSource pSource, int pCategoryId, int pId, bool pIs2D, bool pLoop) {
            GetManager().PlaySound(pSource, pCategoryId, pId, pIs2D, pLoop);
        }
        #endregion
    }
}
