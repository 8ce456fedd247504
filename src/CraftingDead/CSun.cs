namespace CraftingDead {
    using SolvoTix;
    using SolvoTix.Attributes;
    using System;
    using UnityEngine;

    public class CSun : CMonoBehaviour {
        /// <summary>
        /// Svetlo, ktere slunce produkuje
        /// </summary>
        [Tooltip("Svetlo, ktere slunce produkuje")]
        [SerializeField]
        private Light sunLight;
        /// <summary>
        /// Intezita svitivosti slunce
        /// </summary>
        [Tooltip("Intezita svitivosti slunce")]
        [SerializeField, Range(0.0f, 8.0f)]
        private float intensity;
        /// <summary>
        /// Rychlos tpohybu slunce
        /// </summary>
        [Tooltip("Rychlos tpohybu slunce")]
        [SerializeField]
        private float speed;
        /// <summary>
        /// Vyska objektu slunce
        /// </summary>
        [Tooltip("Vyska objektu slunce")]
        [SerializeField]
        private float height;

        private Transform targetTransform;
        private Vector3 relativeDistance;

        /// <summary>
        /// The player's position with its height replaced by the fixed sun height, so the sun's
        /// orbit ignores player height.
        /// </summary>
        private Vector3 targetPosition {
            get {
                Vector3 ret = targetTransform.position;
                ret.y = height;
                return ret;
            }
        }

        /// <summary>
        /// Intenzita slunce
        /// </summary>
        /// <remarks>Intezita svitivosti objektu (bez vetru)</remarks>
        public float Intensity {
            get { return sunLight.intensity; }
            set {
                sunLight.intensity = value;
            }
        }

        // Use this for initialization
        void Start() {
            this.AutoCheck();
            targetTransform = CInGameController.Instance.playerTransform;
            // The initial offset is kept and carried over each frame, so the sun follows the
            // player while it rotates.
            relativeDistance = transform.position - targetPosition;
            // A full 360 degrees over one day: a 1200 s day gives 0.3 degrees per second. This
            // overrides the serialized speed.
            speed = 360 / CInGameController.Instance.dayController.totalSeconds;
        }

        // Update is called once per frame
        void LateUpdate() {
            // The sun neither moves nor follows the player while paused.
            if (CInGameController.Instance.paused) {
                return;
            }
            Vector3 target = targetPosition;
            transform.position = target + relativeDistance;
            transform.RotateAround(target, CVector3.forward,
                speed * Time.deltaTime
            );
            // The offset is stored after rotating, so the rotation builds up from frame to frame.
            relativeDistance = transform.position - target;
        }

        /// <summary>
        /// Nastavi intezitu slunce
        /// </summary>
        /// <param name="delta">Ke kterému času dne 0.0 až 1.0</param>
        public void SetIntensity(float delta) {
            // 0 gives full intensity and 1 gives zero. At zero or below, the light is disabled
            // rather than left on at zero.
            delta = (1.0f - delta) * intensity;
            if (delta <= 0.0f) {
                if (sunLight.enabled) {
                    sunLight.enabled = false;
                }
            }
            else if (!sunLight.enabled) {
                sunLight.enabled = true;
            }
            Intensity = delta;
        }
    }
}
