/*
 * Common base class for the game's components.
 */
using System;
using UnityEngine;

namespace CraftingDead {
    public class CMonoBehaviour : MonoBehaviour {
        public void Log(object message) {
        }

        public void LogWarning(object message) {
        }

        public void LogError(object message) {
        }

        public void LogException(Exception exception) {
        }

        /// <summary>
        /// Tests only the C# reference, so a destroyed component still converts to true, unlike
        /// Unity's own object check.
        /// </summary>
        public static implicit operator bool(CMonoBehaviour exists) {
            return !ReferenceEquals(exists, null);
        }
    }
}
