/*
 * Shared AI for hostile NPCs: UpdateBehavior dispatches on movingState to NormalBehaviour,
 * FollowingBehaviour or AttackingBehaviour, which move the NPC between wandering, chasing the
 * player and attacking the player or a blocking block. Sight is tested with two parallel raycasts.
 * A blocked chase falls back to breaking a block or to a detour run by the pathfindingState
 * machine in FindOtherWay. Hits and arrows come from OnAttackAnimation and Shoot, which re-check
 * sight each time. Day or night, read from dayController, changes speed, animation speed, sight
 * range and decision odds.
 */
using UnityEngine;
using SolvoTix;
using System;

namespace CraftingDead 
{
	public class CEnemyNpc : CNpcBase
	{
		/// <summary>
		/// Gates chasing and attacking the player in NormalBehaviour and AttackingBehaviour.
		/// OnEnable and damage from the player set it back to true.
		/// </summary>
		public bool canAttackAtPlayer = true;
		
		/// <summary>
		/// Assigned to aiUpdateTimer when following the player or attacking him; StopAttacking and
		/// StopFollowingPlayer assign AI_UPDATE_TIMER instead.
		/// </summary>
		protected const float ATTACK_FOLLOW_UPDATE_TIMER = 0.2f;
		
		protected const float MIN_VERTICAL_DISTANCE = 0.25f;
		
		[TooltipAttribute("Rychlost v noci")]
		[SerializeField]
		protected float nightSpeedRate;
		
		[TooltipAttribute("Ako daleko bude vidiet (cez den)")]
		[SerializeField]
		protected float visibilityRange;
		
		[TooltipAttribute("Ako daleko bude vidiet (v noci)")]
		[SerializeField]
		protected float visibilityIncreaseAtNight;
		
		/// <summary>
		/// Full field-of-view angle. Awake halves it so it can be compared with Vector3.Angle
		/// measured from the forward axis, and NormalBehaviour ignores it at night.
		/// </summary>
		[TooltipAttribute("Ake velke je zorne pole NPC cez den (v noci je to 360°)")]
		[SerializeField]
		protected float visibilityAngle;
		
		[TooltipAttribute("Pocet sekund medzi animaciami utoku")]
		[SerializeField]
		protected float damagePause;
		
		[TooltipAttribute("Kolko pockat po spusteni animacie poskodenia")]
		[SerializeField]
		protected float damageDelay;
		
		[TooltipAttribute("Ako vysoko robi damage")]
		[SerializeField]
		protected float damageHeight;
		
		[TooltipAttribute("Po kolkych dnoch sa zacne generovat")]
		[SerializeField]
		protected int minDayCount;

		[SerializeField]
		protected DamageInfo damageInfo;
		
		/// <summary>
		/// Awake adds raycastPivot.z to this value once per Awake call.
		/// </summary>
		[TooltipAttribute("Ako daleko robi damage")]
		[SerializeField]
		protected float damageRange;
		
		[TooltipAttribute("Relativna pozicia originu raycastov")]
		[SerializeField]
		protected Vector3 playerRayOffset;
		
		protected CDayController dayController;
		
		protected CPlayerManager playerManager;
		
		protected Transform playerTransform;
		
		/// <summary>
		/// Player position recorded when a new detour starts in FindOtherWay.
		/// </summary>
		protected Vector3? followingTarget;
		
		/// <summary>
		/// Anchor for stuck detection. It stays null until ResetStuckState first stores a position,
		/// and CheckForStuck does nothing while it is null.
		/// </summary>
		protected Vector3? oldPosition;
		
	 	protected IDamageable attackingTarget;
		
		/// <summary>
		/// Counts CheckForStuck calls made without leaving MAX_STUCK_DISTANCE of oldPosition; it is
		/// a call count, not seconds.
		/// </summary>
		protected float stuckTimer;
		
		protected bool isDamagingBlock;
		
		/// <summary>
		/// Detour state: 0 means no detour, 1 to 5 and 10 to 11 are the steps on one side, and the
		/// negative values mirror them on the other side.
		/// </summary>
		protected int pathfindingState;
		
		/// <summary>
		/// Saved detour state, so a restarted detour keeps the same side. StopPathfinding(true)
		/// clears it.
		/// </summary>
		protected int lastPathfindingState;

		protected static float MAX_STUCK_TIME = 9f;
		
		protected static float MAX_STUCK_DISTANCE = 3f;
		
		public override float speed
		{
			get {
				// At night the base speed is scaled; for example, 2 with nightSpeedRate 1.5 gives
				// 3.
				return dayController.isDay ? base.speed : base.speed * nightSpeedRate;
			}
		}
		
		public override float animSpeed
		{
			get {
				return dayController.isDay ? base.animSpeed : base.animSpeed * nightSpeedRate;
			}
		}
		
		protected float visibilityDistance {
			get {
				return GetVisibilityDistance(dayController.isDay, dayController.dayCount);
			}
		}

		protected bool HaveDirectRayToPlayer(float maxAngle, float maxDistance) {
			RaycastHit hitobj;
			return HaveDirectRayToPlayer(maxAngle, maxDistance, out hitobj);
		}
		
		protected bool HaveDirectRayToPlayer(float maxAngle, float maxDistance, out DamagedObjectInfo obstacle) {
			RaycastHit hitobj;
			if (HaveDirectRayToPlayer(maxAngle, maxDistance, out hitobj)) {
				// On a false return obstacle is always DamagedObjectInfo.none, so this overload
				// reports a hit only when that hit is the player.
				obstacle = CUtility.GetDamagedObjectInfo(ref hitobj, CInGameController.Instance.world);
				return true;
			} else {
				obstacle = DamagedObjectInfo.none;
				return false;
			}
		}
		
		protected bool HaveDirectRayToPlayer(float maxAngle, float maxDistance, out RaycastHit hit)
		{
			Vector3 direction = GetPlayerDirection(false);
			Vector3 rayOrigin = centerPosition + playerRayOffset;
			Vector3 offset = transform.right * 0.05f;
			Vector3 playerDirection = playerManager.bottomPosition - transform.position;

			// For every type but Skeleton this fails early when the player's feet are more than
			// 1.5 below the NPC's position or more than size.y above it.
			if (npcType != ENpcType.Skeleton && (playerDirection.y < -1.5f || playerDirection.y > size.y)) {
				hit = CUtility.emptyHit;
				return false;
			}

			// The cross product's y is the sine of the horizontal turn from forward to the player,
			// scaled by Rad2Deg. A player 30° to the right gives about 0.5 × 57.3 ≈ 28.6, which is
			// under 60. A player on the left gives a negative value, which passes any positive
			// maxAngle.
			if (!(Vector3.Cross(transform.forward, playerDirection.normalized).y * Mathf.Rad2Deg < maxAngle)) {
				hit = CUtility.emptyHit;
				return false;
			} else {
				// Two rays 0.05 to each side of the origin are cast, and either one reaching the
				// player first is enough.
				bool good1 = Physics.Raycast(rayOrigin + offset, direction, out hit, maxDistance, LayerMasks.Collidable, QueryTriggerInteraction.Ignore);

				if (good1 && hit.IsPlayer())
				{
					return true;
				}
				
				RaycastHit hit2;
				bool good2 = Physics.Raycast(rayOrigin - offset, direction, out hit2, maxDistance, LayerMasks.Collidable, QueryTriggerInteraction.Ignore);

				if (good2 && hit2.IsPlayer())
				{
					hit = hit2;
					return true;
				}
				else
				{
					// On failure hit describes the blocker: the first ray's if it hit anything,
					// else the second's if it hit something, else the first ray's empty result.
					if (!good1 && good2)
					{
						hit = hit2;
					}
					return false;
				}
			}
		}

		protected ECompositeDirection IsSpaceRightOrLeft() {
			Vector3 forwardOffset = transform.forward * 0.7f;
			Vector3 horizontalOffset = transform.right;
			Vector3 position = centerPosition;

			// Each ray goes diagonally, 0.7 forward and 1 sideways, for 1.25 units from the
			// centre. The value returned names the free side, Front when both are blocked, and
			// Left | Right when both are open.
			bool rightBlocked = body.Raycast(position, forwardOffset + horizontalOffset, 1.25f, LayerMasks.Collidable, QueryTriggerInteraction.Ignore, 0.01f);
			bool leftBlocked = body.Raycast(position, forwardOffset - horizontalOffset, 1.25f, LayerMasks.Collidable, QueryTriggerInteraction.Ignore, 0.01f);

			if (rightBlocked && leftBlocked) return ECompositeDirection.Front;
			else if (rightBlocked) return ECompositeDirection.Left;
			else if (leftBlocked) return ECompositeDirection.Right;
			else return ECompositeDirection.Left | ECompositeDirection.Right;
		}
		
		protected bool isPathFindingActive {
			get {
				return pathfindingState != 0;
			}
		}
		
		protected void Awake()
		{
			base.Awake();
			dayController = gameController.dayController;
			playerManager = gameController.playerManager;
			playerTransform = playerManager.transform;
			// Both adjustments change the serialized fields themselves, so each Awake call applies
			// them again.
			damageRange += raycastPivot.z;
			damageInfo.source = new DamageSource(transform, this);
			visibilityAngle /= 2f;
		}
		
		protected void OnEnable()
		{
			base.OnEnable();
			// Each enable starts with no detour, no stuck history, and attacks on the player
			// allowed.
			this.pathfindingState = 0;
			this.lastPathfindingState = 0;
			followingTarget = null;
			oldPosition = null;
			stuckTimer = 0f;
			canAttackAtPlayer = true;
		}
		
		protected void Shoot()
		{
			// A block target is shot without a sight check. A player target needs a clear ray
			// within 60 and damageRange; otherwise the NPC goes back to following.
			if (attackingTarget == null || attackingTarget.dead) {
				StopAttacking();
				return;
			} else if (isDamagingBlock) {
				ShootArrow();
			} else {
				if (HaveDirectRayToPlayer(60f, damageRange)) {
					ShootArrow();
				}
				else {
					OnPlayerGotAwayForShoot();
				}
			}
		}
		
		private void ShootArrow()
		{
			// The arrow starts one unit ahead, raised by damageHeight, and aims at the player's
			// transform. It gets random spread of ±1.9° of yaw and -2° to 18° about the left axis,
			// so the pitch spread is uneven.
			Vector3 position = transform.position + transform.forward;
			position.y += damageHeight;
			
			Quaternion rotation = Quaternion.LookRotation(playerTransform.position - position);
			
			rotation *= Quaternion.Euler(CVector3.up * UnityEngine.Random.Range(-1.9f, 1.9f));
			rotation *= Quaternion.Euler(CVector3.left * UnityEngine.Random.Range(-2.0f, 18f));
			CInGameController.Instance.handItemController.ShootArrow(transform, position, rotation, default(Vector2));
			
			audioHandle.PlaySound(EWeaponType.Bow, false, false);
		}
		
		protected virtual void OnAttackAnimation()
		{
			if (attackingTarget == null || attackingTarget.dead) {
				StopAttacking();
				return;
			} else if (isDamagingBlock) {
				// GetDamage returns true when the hit killed the target, which ends the attack and
				// picks the next behaviour.
				if (attackingTarget.GetDamage(damageInfo, false)) StopAttacking(true);
			} else {
				DamagedObjectInfo obstacle;
				if (HaveDirectRayToPlayer(60f, damageRange, out obstacle)) {
					if (attackingTarget.GetDamage(damageInfo, false)) StopAttacking(true);
				}
				else {
					// Because obstacle is none whenever sight fails, this call takes the follow
					// branch of OnPlayerGotAwayForAttack.
					OnPlayerGotAwayForAttack(obstacle);
				}
			}
		}
		
		public void StopAttacking(bool pChangeBehaviour = true)
		{
			// isDamagingBlock is read here but not cleared. A finished block attack therefore
			// resumes the chase, while a finished player attack forces a random decision.
			ResetStuckState();
			attackingTarget = null;
			aiUpdateTimer = AI_UPDATE_TIMER;
			if (pChangeBehaviour) {
				if (isDamagingBlock) {
					StartFollowPlayer();
				}
				else {
					MakeRandomDecision(true);
				}
			}
		}
		
		private void ResetStuckState()
		{
			oldPosition = transform.position;
			stuckTimer = 0f;
		}
		
		protected void OnPlayerGotAwayForAttack(DamagedObjectInfo obstacle)
		{
			ResetStuckState();
			// Skeletons never break blocks. Other types attack the obstacle only when it carries
			// the Chunk tag.
			if (npcType != ENpcType.Skeleton && obstacle && obstacle.gameObject.CompareTag("Chunk")) {
				SetAttackingTarget(obstacle.damageable, true);
			} else {
				StopAttacking(false);
				StartFollowPlayer();
			}
		}
		
		protected void OnPlayerGotAwayForShoot()
		{
			ResetStuckState();
			attackingTarget = null;
			StartFollowPlayer();
		}
		
		public void StopFollowingPlayer()
		{
			StopPathfinding(true);
			ResetStuckState();
			this.aiUpdateTimer = AI_UPDATE_TIMER;
			MakeRandomDecision(true);
		}
		
		protected void SetAttackingTarget(IDamageable pDamageableObject, bool pIsBlock)
		{
			SetMovingState(EMovingState.Attacking);
			this.isDamagingBlock = pIsBlock;
			// A block target keeps the current detour. A player target ends the detour and forgets
			// its side.
			if (!pIsBlock) {
				this.aiUpdateTimer = ATTACK_FOLLOW_UPDATE_TIMER;
				StopPathfinding(true);
			}
			this.attackingTarget = pDamageableObject;
		}
		
		public void StartFollowPlayer()
		{
			// Turning toward the player is skipped during a detour so the detour heading is kept.
			if (!isPathFindingActive) {
				LookAtPlayer(false);
			}
			
			this.aiUpdateTimer = ATTACK_FOLLOW_UPDATE_TIMER;
			MoveForward(EMovingState.Following, true);
		}
		
		protected void MoveForward(EMovingState state, bool pCanDamageObstacle)
		{
			SetMovingState(state);
		}
		
		public override bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
		{
			base.GetDamage(pDamageInfo, pInstantKill);
			if (damageHandler.dead) {
				base.OnNpcDied(pDamageInfo);
				return true;
			}
			else {
				if (pDamageInfo.source) {
					// Knockback points away from the attacker: x and z are scaled by force and y
					// is fixed at 0.2. For example, an attacker one unit to the west with force 5
					// gives (5, 0.2, 0).
					Vector3 force = (transform.position - pDamageInfo.source.attacker.position).normalized;
					force.x *= pDamageInfo.force;
					force.y = 0.2f;
					force.z *= pDamageInfo.force;
					this.externalForce = true;
					SetMovingState(EMovingState.Standing);
					this.velocity = force;
					// Damage from the player re-enables attacks on him and starts a chase, even if
					// attacks were switched off.
					if (pDamageInfo.source.damageable is CPlayerManager) {
						this.canAttackAtPlayer = true;
						StartFollowPlayer();
					}
				}
				else {
					this.externalForce = true;
					SetMovingState(EMovingState.Standing);
					// Without a source the NPC is only nudged back along its facing.
					this.velocity = -transform.forward * 0.1f;
				}
				return false;
			}
		}
		
		protected virtual void NormalBehaviour()
		{
			Vector3 direction = GetPlayerDirection(true);
			
			// Within sight range and allowed to attack, a clear ray in damageRange starts the
			// attack. Otherwise the chase starts only after player damage, at night, or with the
			// player inside the half-angle cone. Out of range, a blocked way ahead starts a detour
			// and ends the tick.
			if (canAttackAtPlayer && playerManager.alive && direction.magnitude < visibilityDistance) {
				if (HaveDirectRayToPlayer(60f, damageRange)) {
					SetAttackingTarget(playerManager, false);
				}
				else if (lastDamageWasFromPlayer || dayController.isNight || Vector3.Angle(direction, transform.forward) < visibilityAngle) {
					StartFollowPlayer();
				}
			}
			else if (!HaveSpace(2, size.y)) {
				FindOtherWay();
				return;
			}
			
			// The stuck check and random decision run even after an attack or chase was started
			// above. Once stuck, a block within 0.5 ahead makes the NPC face the point mirrored
			// through its position; for example, position (0,0,0) and hit (0,0,1) give (0,0,-1).
			// Without such a block nothing is decided.
			if (stuckTimer >= MAX_STUCK_TIME) {
				RaycastHit block;
				if (body.SweepTest(transform.forward, out block, 0.5f, QueryTriggerInteraction.Ignore) && block.IsBlock()) {
					SetLookingDirection(2f * transform.position - block.point);
					return;
				}
			}
			else {
				MakeRandomDecision(false);
			}
		}
		
		protected virtual void AttackingBehaviour()
		{
			// Stuck state is reset each tick, so time spent attacking never counts as being stuck.
			this.ResetStuckState();
			if (this.isDamagingBlock)
			{
				Vector3 direction = this.GetPlayerDirection(true);
				// While breaking a block, a visible player takes over as target; this check
				// accepts any angle and the whole sight range. Otherwise the chase resumes once
				// the way ahead or one side is open.
				if (canAttackAtPlayer && playerManager.alive && direction.magnitude < this.visibilityDistance && this.HaveDirectRayToPlayer(180f, this.visibilityDistance)) {
					this.SetAttackingTarget(this.playerManager, false);
				} else if (this.HaveSpace(2, this.size.y) || this.IsSpaceRightOrLeft() != ECompositeDirection.Front) {
					this.StartFollowPlayer();
				}
			}
			else
			{
				// Against the player the NPC only keeps facing him; the hits themselves come from
				// OnAttackAnimation or Shoot.
				this.LookAtPlayer(false);
			}
		}
		
		protected virtual void FollowingBehaviour()
		{
			// Nothing is decided mid-jump. ProcessMovingForward clears jumping on each forward
			// step.
			if (this.jumping) {
				return;
			}
			
			Vector3 direction = this.GetPlayerDirection(true);
			float distance = direction.magnitude;

			if (this.playerManager.dead || distance > this.visibilityDistance) {
				StopFollowingPlayer();
			}
			else {
				// Non-flying NPCs do not follow a player more than 1.5 below them; they start a
				// detour instead.
				if (movingType != EMovingType.Flying && direction.y < -1.5f) {
					FindOtherWay();
					return;
				}

				if (distance > damageRange) {
					// Both helpers return false when they changed course this tick, which skips
					// the detour-state step below.
					if (!OnPlayerOutOfDamageWhileFollowing()) return;
				}
				else if(PlayerIsCloseWhileFollowing()) return;

				// A clear tick during a detour sets the state to ±10, and a second clear tick in a
				// row ends the detour while keeping its side. For example, state 3 becomes 10 and
				// then 0. If FindOtherWay runs first, it advances 10 to 11 and then turns back to
				// 1.
				if (pathfindingState == 10 || pathfindingState == -10) {
					StopPathfinding(false);
				}
				else if (isPathFindingActive) {
					pathfindingState = Math.Sign(pathfindingState) * 10;
				}
			}
		}
		
		protected void CheckForStuck()
		{
			if (oldPosition.HasValue) {
				// For example, nine calls without moving more than 3 units from oldPosition bring
				// stuckTimer to MAX_STUCK_TIME. A longer move re-anchors the position and clears
				// the count.
				if (CVector3.Distance3D(transform.position, oldPosition.Value) > MAX_STUCK_DISTANCE) {
					this.oldPosition = transform.position;
					this.stuckTimer = 0f;
				}
				else {
					this.stuckTimer += 1f;
				}
			}
		}
		
		protected virtual bool OnPlayerOutOfDamageWhileFollowing()
		{
			// A true return lets FollowingBehaviour continue to its detour-state step; false means
			// this method already changed course.
			this.CheckForStuck();
			if (stuckTimer >= MAX_STUCK_TIME && CheckDestroyingBlock()) {
				return true;
			}
			else if (SomethingInFront(1, size.y)) {
				switch (IsSpaceRightOrLeft()) {
					case ECompositeDirection.Front:
						// With both diagonals blocked, a block is broken only while the NPC is not
						// yet stuck. A stuck NPC whose block check above failed detours instead.
						if (stuckTimer < MAX_STUCK_TIME && CheckDestroyingBlock()) {
							return true;
						} else {
							FindOtherWay();
							return false;
						}
					case ECompositeDirection.Left:
						FindOtherWay(ECompositeDirection.Left);
						return false;
					case ECompositeDirection.Right:
						FindOtherWay(ECompositeDirection.Right);
						return false;
					case ECompositeDirection.Left | ECompositeDirection.Right:
						FindOtherWay(ECompositeDirection.Left | ECompositeDirection.Right);
						return false;
				}
			}
			else if (!isPathFindingActive) {
				LookAtPlayer(false);
				RecomputeVelocity();
			}
			return true;
		}
		
		private bool CheckDestroyingBlock()
		{
			int blockCounter = 0;
			// Rays are cast from row size.y down to 0, size.y + 1 rays in all. A non-Skeleton
			// targets the first hit that is not an enemy NPC.
			for (int j = size.y; j >= 0; j--) {
				RaycastHit hit = FindRaycastHit(j);
				if (hit.transform.IsNotNull()) {
					if (npcType != ENpcType.Skeleton) {
						DamagedObjectInfo info = CUtility.GetDamagedObjectInfo(ref hit, gameController.world);
						if (!(info.damageable is CEnemyNpc)) {
							SetAttackingTarget(info.damageable, true);
							return true;
						}
					}
					++blockCounter;
				}
			}
			
			// Without a target, the result compares the hit count with size.y. With size.y 2, hits
			// on two of the three rows give false, while 0, 1 or 3 hits give true.
			return blockCounter != size.y;
		}
		
		protected bool PlayerIsCloseWhileFollowing()
		{
			// In damage range, a clear ray starts the attack, and a free path 1.5 straight ahead
			// keeps the NPC going while stuck time is counted.
			if (HaveDirectRayToPlayer(60f, damageRange)) {
				SetAttackingTarget(playerManager, false);
				return true;
			}
			
			if (CanGoForward(0.0f, 1.5f)) {
				CheckForStuck();
				return true;
			}
			
			this.CheckForStuck();

			switch(IsSpaceRightOrLeft())
			{
				case ECompositeDirection.Front:
					if (npcType != ENpcType.Skeleton) {
						// Non-Skeletons attack whatever the full-height ray hits unless it is
						// another enemy NPC. If the ray hits nothing, nothing is done this tick.
						RaycastHit hit = FindRaycastHit(0, size.y, true);
						if (hit.collider.IsNotNull()) {
							DamagedObjectInfo info = CUtility.GetDamagedObjectInfo(ref hit, gameController.world);
							if (!(info.damageable is CEnemyNpc)) {
								SetAttackingTarget(info.damageable, true);
							} else {
								FindOtherWay();
							}
						}
					} else {
						FindOtherWay();
					}
					break;

				case ECompositeDirection.Left:
					FindOtherWay(ECompositeDirection.Left);
					break;
				case ECompositeDirection.Right:
					FindOtherWay(ECompositeDirection.Right);
					break;
				case ECompositeDirection.Left | ECompositeDirection.Right:
					FindOtherWay(ECompositeDirection.Left | ECompositeDirection.Right);
					break;
			}
			// Each blocked case returns false so FollowingBehaviour skips its detour-state step.
			return false;
		}
		
		protected void FindOtherWay(ECompositeDirection pSuggestedDirection = ECompositeDirection.None)
		{
			// A running detour only saves its state. A new detour picks a side first, reusing the
			// saved side if there is one. It then records the player position, stops moving, and
			// takes its first step in the same call.
			if (isPathFindingActive) {
				lastPathfindingState = pathfindingState;
			} else {
				if (lastPathfindingState != 0) {
					switch(pSuggestedDirection) {
						case ECompositeDirection.Left: pathfindingState = 1; break;
						case ECompositeDirection.Right: pathfindingState = -1; break;
						case ECompositeDirection.Left | ECompositeDirection.Right: pathfindingState = UnityEngine.Random.value < 0.5f ? -1 : 1; break;
						default: pathfindingState = Math.Sign(lastPathfindingState); break;
					}
				} else if (pSuggestedDirection == ECompositeDirection.Left) {
					// A suggested side is taken when a 45° probe of length size.z succeeds;
					// otherwise a coin flip picks the side.
					pathfindingState = CanGoForward(45f, size.z) ? 1 : (UnityEngine.Random.value < 0.5f ? -1 : 1);
				} else if (pSuggestedDirection == ECompositeDirection.Right) {
					pathfindingState = CanGoForward(-45f, size.z) ? -1 : (UnityEngine.Random.value < 0.5f ? -1 : 1);
				} else if (CanGoForward(45f, size.z)) {
					pathfindingState = 1;
				} else if (CanGoForward(-45f, size.z)) {
					pathfindingState = -1;
				} else {
					pathfindingState = UnityEngine.Random.value < 0.5f ? -1 : 1;
				}
				this.followingTarget = playerTransform.position;
				this.velocity = CVector3.zero;
			}
			
			// Positive states turn -45° per call: 1 to 4 each turn and advance, so four calls turn
			// 180° in all, and 5 ends the detour and forgets its side. 10 re-aims the velocity,
			// and 11 turns back 45° and restarts at 1. Negative states mirror this with opposite
			// turns.
			switch (pathfindingState)
			{
				case 5:
				StopPathfinding(true);
				break;
				case 1: case 2: case 3: case 4:
				SetRotation(-45f);
				pathfindingState++;
				break;
				
				case 10:
				RecomputeVelocity();
				pathfindingState++;
				break;
				case 11:
				SetRotation(45f);
				pathfindingState = 1;
				break;
				case -4: case -3: case -2: case -1:
				SetRotation(45f);
				pathfindingState--;
				break;
				case -5:
				StopPathfinding(true);
				break;
				
				case -10:
				RecomputeVelocity();
				pathfindingState--;
				break;
				case -11:
				SetRotation(-45f);
				pathfindingState = -1;
				break;
			}
		}
		
		protected void StopPathfinding(bool pResetLastState)
		{
			// Passing false keeps lastPathfindingState so the next detour reuses the same side.
			this.pathfindingState = 0;
			
			if(pResetLastState) this.lastPathfindingState = 0;
			
			RecomputeVelocity();
		}
		
		protected override void UpdateBehavior()
		{
			// The None and Dead states make no decisions.
			switch (movingState)
			{
				case EMovingState.Attacking:
				AttackingBehaviour();
				break;
				
				case EMovingState.Following:
				FollowingBehaviour();
				break;
				
				case EMovingState.Standing:
				case EMovingState.Walking:
				case EMovingState.Running:
				case EMovingState.Eating:
				NormalBehaviour();
				break;
				
				case EMovingState.None:
				break;
				
				case EMovingState.Dead:
				break;
			}
		}
		
		protected override void ProcessMovingForward()
		{
			// jumping is cleared on every forward step and is set again only when both the
			// HitCollider and HaveSpace checks below pass.
			jumping = false;
			CastHeightRays();
			
			// When IsColliderInFront reports false, the NPC goes idle once frontObjectCounter
			// reaches its maximum. Otherwise it advances a detour or picks a random heading, and
			// in every case it skips the jump check.
			if (!IsColliderInFront()) {
				if (frontObjectCounter >= FRONT_OBJECT_COUNTER_MAX) {
					SetIdle();
				}
				else if (isPathFindingActive) {
					FindOtherWay();
				}
				else {
					SetRandomLookingDirection(false);
				}
				return;
			}
			
			if (HitCollider(0, 0.4f, false) && HaveSpace(1, 0.4f, size.y)) {
				this.jumping = true;
			}
		}
		
		protected override void MakeRandomDecision(bool pForced = false)
		{
			if (dayController.isNight) {
				MakeRandomDecisionAtNight(pForced);
			}
			else {
				MakeRandomDecisionInDay(pForced);
			}
		}
		
		protected virtual void MakeRandomDecisionInDay(bool pForced)
		{
			// A forced call draws from [0, 0.002), so it always acts; an unforced one acts in
			// about 0.2% of calls.
			float randomValue = (!pForced ? UnityEngine.Random.value : UnityEngine.Random.Range(0f, 0.002f));
			switch (movingState)
			{
				case EMovingState.None:
				case EMovingState.Dead:
				break;
				
				case EMovingState.Standing:
				// Below 0.001 both ifs run, giving two random turns before walking.
				if (randomValue < 0.001f) {
					SetRandomLookingDirection(false);
                }
                if (randomValue < 0.002f) {
					SetRandomLookingDirection(false);
					MoveForward(EMovingState.Walking, false);
				}
				break;
				
				case EMovingState.Walking:
				if (randomValue < 0.001f) {
					SetIdle();
				}
				else if (randomValue < 0.002f) {
					SetRandomLookingDirection(false);
				}
				break;
				
				default:
				// Below 0.001 the NPC goes idle and then, through the second if, walks off again.
				if (randomValue < 0.001f) {
					SetRandomLookingDirection(false);
					SetIdle();
				}
				if (randomValue < 0.002f) {
					SetRandomLookingDirection(false);
					MoveForward(EMovingState.Walking, false);
				}
				break;
			}
		}
		
		protected virtual void MakeRandomDecisionAtNight(bool pForced)
		{
			// Forced draws fall in [0, 0.01), so a forced call always acts; unforced ones act in
			// about 1% of calls.
			float randomValue = !pForced ? UnityEngine.Random.value : UnityEngine.Random.Range(0f, 0.01f);
			
			switch (movingState)
			{
				case EMovingState.None:
				case EMovingState.Dead:
				break;
				
				case EMovingState.Standing:
				if (randomValue < 0.005f) {
					SetRandomLookingDirection(false);
					MoveForward(EMovingState.Walking, false);
				}
				else if (randomValue < 0.01f) {
					LookAtPlayer(false);
					MoveForward(EMovingState.Walking, false);
				}
				break;
				
				case EMovingState.Walking:
				// For a walking NPC, a quarter of the acting range stops it, a quarter turns it
				// randomly, and half faces it toward the player.
				if (randomValue < 0.0025f) {
					SetIdle();
				}
				else if (randomValue < 0.005f) {
					SetRandomLookingDirection(false);
				}
				else if (randomValue < 0.01f) {
					LookAtPlayer(false);
				}
				break;
				
				default:
				if (randomValue < 0.005f) {
					SetRandomLookingDirection(false);
					SetIdle();
				}
				if (randomValue < 0.01f) {
					SetRandomLookingDirection(false);
					MoveForward(EMovingState.Walking, false);
				}
				break;
			}
		}
		
		protected Vector3 GetPlayerDirection(bool pNpcFront)
		{
			// The direction runs to the player's feet from either the NPC's position or its front
			// bottom point.
			return this.playerManager.bottomPosition - (!pNpcFront ? this.transform.position : this.frontBottomPosition);
		}
		
		public void LookAtPlayer(bool pReverse = false)
		{
			if (pReverse) {
				Vector3 position = this.playerTransform.position;
				// The player's position mirrored around this NPC, so it looks away from him.
				position.x = 2 * transform.position.x - position.x;
				position.z = 2 * transform.position.z - position.z;
				SetLookingDirection(position);
			} else {
				SetLookingDirection(this.playerTransform.position);
			}
		}
		
		public override void OnDayStart()
		{
			// At daybreak, idle or wandering NPCs turn away from the player. Animation speed is
			// refreshed because animSpeed depends on isDay.
			if (movingState == EMovingState.Standing || movingState == EMovingState.Walking || movingState == EMovingState.Running) {
				LookAtPlayer(true);
			}
			
			this.anim.speed = animSpeed;
		}
		
		public override void OnNightStart()
		{
			this.anim.speed = animSpeed;
			// At nightfall every enemy faces the player and about half of them start walking.
			LookAtPlayer(false);
			if (UnityEngine.Random.value < 0.5f) {
				MoveForward(EMovingState.Walking, false);
			}
		}
		
		public float GetVisibilityDistance(bool pIsDay, int pDayCount)
		{
			// The night bonus cycles through five table entries: day 1 and day 6 use entry 0, and
			// day 7 uses entry 1. pDayCount must be at least 1, since 0 gives index -1. For
			// example, range 10, increase 5 and an entry of 2 give 20.
			return pIsDay ? visibilityRange : visibilityRange + visibilityIncreaseAtNight * CConfigNPC.increaseEnemyVisibilityRangeAtNightPerDay[(pDayCount - 1) % 5];
		}
		
		protected override void ResetAnimations()
		{
			// Clears the four movement and attack triggers so none stays queued.
			this.anim.ResetTrigger(Animations.Idle);
			this.anim.ResetTrigger(Animations.Walk);
			this.anim.ResetTrigger(Animations.Attack);
			this.anim.ResetTrigger(Animations.Run);
		}
	}
}
