/*
 * Three pool ID components each hold an enum value chosen in the inspector and return its integer
 * value as the pool ID.
 */
namespace CraftingDead {
    using SolvoTix;
    using System;
    using UnityEngine;

    public class CBloodParticlePoolId : CPoolIdBase {
        [SerializeField]
        private EParticleType poolId;

        /// <summary>
        /// The ID is the enum's underlying integer, so it changes if that member's value changes.
        /// </summary>
        public override int GetId() {
            return (int)poolId;
        }

        /// <summary>
        /// None of these ID types supplies its own pool controller; asking for one throws
        /// NotSupportedException.
        /// </summary>
        public override CPoolControllerBase GetPoolController() {
            throw new System.NotSupportedException();
        }
    }

    public class CNpcPoolId : CPoolIdBase {
        [SerializeField]
        private ENpcType poolId;

        public override int GetId() {
            return (int)poolId;
        }

        public override CPoolControllerBase GetPoolController() {
            throw new System.NotSupportedException();
        }
    }

    public partial class CObjectsPoolId : CPoolIdBase {
        [SerializeField]
        private EBlockType poolId;

        public override int GetId() {
            return (int)poolId;
        }

        public override CPoolControllerBase GetPoolController() {
            throw new System.NotSupportedException();
        }
    }
}
