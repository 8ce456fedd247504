/*
 * Serializable weapon stats: damage, weapon type, attack speed and knockback force. Each
 * CreateDamageInfo overload passes damage, type and force into a new DamageInfo, along with a
 * source that is either passed in, left null, or built from transforms. speed is stored but no
 * overload passes it on.
 */
using System;
using UnityEngine;


namespace CraftingDead
{
    [Serializable]
    public struct   WeaponInfo
    {
        /// <summary>
        /// By default force is 0 and speed is 0.15.
        /// </summary>
        public  WeaponInfo(int pDamage, EWeaponType pType, float pForce=0f, float pSpeed=0.15f)
        {
            damage  = pDamage;
            type    = pType;
            speed   = pSpeed;
            force   = pForce;
        }

        /// <summary>
        /// pSource is a nullable DamageSource and is null unless the caller supplies one.
        /// </summary>
        public DamageInfo   CreateDamageInfo(DamageSource? pSource=null)
        {
            return  new DamageInfo(damage, type, force, pSource);
        }

        /// <summary>
        /// Builds the DamageSource from a source transform, a weapon transform and the damageable.
        /// </summary>
        public DamageInfo   CreateDamageInfo(Transform pSource, Transform pWeapon, IDamageable pDamageable)
        {
            return  new DamageInfo(damage, type, force, new DamageSource(pSource, pWeapon, pDamageable));
        }

        /// <summary>
        /// Like the three-part overload, but builds the DamageSource from one transform and the
        /// damageable only.
        /// </summary>
        public DamageInfo   CreateDamageInfo(Transform pTransform, IDamageable pDamageable)
        {
            return new DamageInfo(damage, type, force, new DamageSource(pTransform, pDamageable));
        }


        [Tooltip("Hodnota damage")]
        public      int             damage;

        [Tooltip("Typ zbrane")]
        public      EWeaponType     type;

        [Tooltip("Rychlost utoceni")]
        public      float           speed;

        [Tooltip("Sila odhodenia")]
        public      float           force;
    }
}
