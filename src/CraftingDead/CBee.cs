/*
 * Flying hostile NPC built on the shared enemy AI. Gravity is off, and velocity is recomputed from
 * the full 3D forward vector, so turning toward a target also makes the bee climb or dive. While
 * following out of attack range it skips the ground-based stuck and side checks. Instead it keeps
 * flying, detours around another enemy, or attacks whatever else blocks it. A height ceiling
 * reverses climbing velocity, and day and night use their own random-decision bands.
 */
using UnityEngine;
using System;

namespace CraftingDead
{
	public sealed class CBee : CEnemyNpc
	{
		[Tooltip("Collider, ktery nekoliduje s hracem pri smrti NPC.")]
		[SerializeField]
		private Collider deathCollider;

		[Tooltip("Maximalni vyska, do ktere muze vcela litat. Musi byt vetsi nez 0.")]
		[SerializeField]
		private float maxHeight;

		/// <summary>
		/// Unity calls Awake and OnEnable by name on this class, so each one forwards to the enemy
		/// base for its setup.
		/// </summary>
		private void Awake()
		{
			base.Awake();
		}

		private void OnEnable()
		{
			base.OnEnable();
			// With gravity off the bee holds its altitude. The colliders are reset here because
			// DeathAnimation swaps them, and an enabled bee must start with the main collider
			// active.
			body.useGravity = false;
			mainCollider.enabled = true;
			deathCollider.enabled = false;
		}

		// This method will find out if whether the Bee should move to follow player or
		// If the Bee should attack the block, in front of it because there is no way around it
		// Otherwise, is somehow find a path.
		// Returns a boolean to indicate wheter the Bee is still in 'following' state.
		protected override bool OnPlayerOutOfDamageWhileFollowing() {
			// A false return makes FollowingBehaviour return before its detour-state step. Unlike
			// the base version, nothing here counts stuck time or probes the sides.
			if (HaveSpace(0, size.y-1)) {
				if (!isPathFindingActive) {
					LookAtPlayer(false);
				}
				RecomputeVelocity();
				return true;
			}
			else {
				// The ray over rows 0 to size.y-1 names the blocker: another enemy NPC is steered
				// around, and anything else becomes a block target.
				DamagedObjectInfo damagedObject = CUtility.GetDamagedObjectInfo(FindRaycastHit(0, size.y-1, true), gameController.world);
				if (damagedObject.damageable is CEnemyNpc) {
					FindOtherWay();
					return false;
				} else {
					SetAttackingTarget(damagedObject.damageable, true);
					return false;
				}
			}
		}

		protected override void ProcessMovingForward()
		{
			CastHeightRays();
			// Only climbing is capped. With maxHeight 4, velocity (1, 0.5, 0) at height 5 becomes
			// (-1, -0.5, 0), so the horizontal motion turns back too.
			if (this.velocity.y > 0f && GetHeight() > this.maxHeight)
			{
				this.velocity = -this.velocity;
			}
		}

		public float GetHeight()
		{
			CWorld world = gameController.world;
			Vector3 pos = transform.position;
			CPosition3 ceilingPos = new CPosition3(
				Mathf.RoundToInt(pos.x),
				0,
				Mathf.RoundToInt(pos.z)
			);
			// Scans down the rounded x/z column one unit at a time. For example, at pos.y 6.3 with
			// a block at y 4, the checks hit 6, 5, then 4 and return 6.3 - 4.3 = 2.0. With no
			// block in the column it returns pos.y.
			for(float y = pos.y; y >= 0f; y--)
			{
				ceilingPos.y = (int)y;
				if (world.GetBlock(ceilingPos, true) != null)
				{
					return pos.y - y;
				}
			}
			return pos.y;
		}

		public override void SetLookingDirection(Vector3 pLookAtVec)
		{
			// LookAt tilts the bee toward the target's height. RecomputeVelocity copies that tilt
			// into velocity only while the bee is already moving.
			transform.LookAt(pLookAtVec);
			if (base.isInMove)
			{
				RecomputeVelocity();
			}
		}

		protected override void DeathAnimation()
		{
			// The colliders are swapped before the base death handling runs.
			this.mainCollider.enabled = false;
			this.deathCollider.enabled = true;
			base.DeathAnimation();
		}

		protected override void RecomputeVelocity()
		{
			this.velocity = transform.forward * this.speed;
		}

		protected override void MakeRandomDecisionInDay(bool pForced)
		{
			// A forced call draws from [0, 0.004), so it always lands in a band. Below 0.001 a
			// standing bee turns and a walking one stops. 0.001 to 0.002 gives
			// SetRandomLookingDirection(false) and a walk, and up to 0.004 gives
			// SetRandomLookingDirection(true) and a walk.
			float randomValue = (!pForced ? UnityEngine.Random.value : UnityEngine.Random.Range(0f, 0.004f));
			if (randomValue < 0.001f)
			{
				switch (movingState) {
					case EMovingState.Standing: SetRandomLookingDirection(true); break;
					case EMovingState.Walking: SetIdle(); break;
				}
			}
			else if (randomValue < 0.002f)
			{
				SetRandomLookingDirection(false);
				MoveForward(EMovingState.Walking, false);
			}
			else if (randomValue < 0.004f) {
				SetRandomLookingDirection(true);
				MoveForward(EMovingState.Walking, false);
			}
		}

		protected override void MakeRandomDecisionAtNight(bool pForced)
		{
			// Forced draws span [0, 0.012), but standing and walking bees act only below 0.006. A
			// forced call therefore changes nothing for them about half the time.
			float randomValue = (!pForced ? UnityEngine.Random.value : UnityEngine.Random.Range(0f, 0.012f));
			switch (movingState)
			{
				case EMovingState.Standing:
					if (randomValue < 0.003f)
					{
						SetRandomLookingDirection(false);
						MoveForward(EMovingState.Walking, false);
					}
					else if (randomValue < 0.006f)
					{
						LookAtPlayer(false);
						MoveForward(EMovingState.Walking, false);
					}
					break;
				case EMovingState.Walking:
					if (randomValue < 0.002f)
					{
						SetIdle();
					}
					else if (randomValue < 0.004f)
					{
						SetRandomLookingDirection(false);
					}
					else if (randomValue < 0.006f) {
						LookAtPlayer(false);
					}
					break;
				default:
					if (randomValue < 0.008f)
					{
						SetRandomLookingDirection(false);
						MoveForward(EMovingState.Walking, false);
					}
					else if (randomValue < 0.012f) {
						SetRandomLookingDirection(true);
						MoveForward(EMovingState.Walking, false);
					}
					break;
			}
		}
	}
}
