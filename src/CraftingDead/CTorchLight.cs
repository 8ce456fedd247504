/*
 * Drives a Light on the same object. Awake caches the Light, and OnEnable starts a repeating
 * half-second timer that lowers the light's intensity as the ambient sky colour's red channel
 * rises. range and isActive pass straight through to the Light and the GameObject.
 */
using SolvoTix;
using System;

using UnityEngine;

namespace CraftingDead
{
    public class CTorchLight : CMonoBehaviour
    {
        #region Variables
        private Light baseLight;

        public Boolean isGenerated;

        public Single intensity;

        public Single range
        {
            get { return baseLight.range; }
            set { baseLight.range = value; }
        }

        public Boolean isActive
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
        #endregion Variables

        #region Constants
        const Single CONVERT_RATIO = 1.4285715f;
        const Single UPDATE_TIME = 0.5f;
        #endregion Constants

        #region MonoBehaviour
        private void Awake()
        {
            baseLight = GetComponent<Light>();
        }

        private void OnEnable()
        {
            this.Timer(TimerUpdate, 0, UPDATE_TIME, true);
        }

        private void TimerUpdate()
        {
            // With intensity 1 and ambient red 0.1 the result is 1. At red 0.45 it is 1 - 0.35 ×
            // 1.4285715 ≈ 0.5. The result is not clamped.
            baseLight.intensity = intensity * (1 - (RenderSettings.ambientSkyColor.r - 0.1f) * CONVERT_RATIO);
        }
        #endregion MonoBehaviour

        public override String ToString()
        {
            return "Light " + new CPosition3(transform.position) + (isGenerated ? ", generated" : string.Empty);
        }
    }
}
