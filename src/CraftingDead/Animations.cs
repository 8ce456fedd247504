/*
 * Caches Animator hashes once, so callers pass integer ids to the Animator instead of rehashing
 * the names on every call. Each hash is Animator.StringToHash of the listed name.
 */
using UnityEngine;

namespace CraftingDead
{
    public static class Animations
    {
        /// <summary>
        /// Kept as a string next to its hash below, so the plain name and the Shoot hash always
        /// match.
        /// </summary>
        public static readonly string ShootS = "Shoot";

        public static readonly int Idle = Animator.StringToHash("Idle");
        public static readonly int Walk = Animator.StringToHash("Walk");
        public static readonly int Attack = Animator.StringToHash("Attack");
        public static readonly int Run = Animator.StringToHash("Run");
        public static readonly int Eat = Animator.StringToHash("Eat");
        public static readonly int Swing = Animator.StringToHash("Swing");
        public static readonly int Dig = Animator.StringToHash("Dig");
        public static readonly int Shoot = Animator.StringToHash(ShootS);
        public static readonly int StartShoot = Animator.StringToHash("StartShoot");
        public static readonly int Throw = Animator.StringToHash("Throw");
        public static readonly int Climb = Animator.StringToHash("Climb");
        public static readonly int Climbing = Animator.StringToHash("Climbing");
    }
}
