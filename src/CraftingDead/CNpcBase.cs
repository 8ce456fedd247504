/*
 * Shared NPC machinery: Spawn creates the damage handler and first state, then Update runs
 * UpdateBehavior every aiUpdateTimer seconds and ProcessMovingForward every frame while moving.
 * FixedUpdate moves the rigidbody by velocity scaled by the animator speed, adds pending jumps and
 * decays pushes from outside. All state changes pass through SetMovingState, whose
 * ReloadAnimations sets the animation trigger and the velocity together. CastHeightRays fills the
 * raycastHits grid that HaveSpace, HitCollider and FindRaycastHit read. Death goes OnNpcDied, then
 * DeathAnimation's fade, then Remove, and OnEnable restores what death changed.
 */
using System;
using CraftingDead.NPC;
using UnityEngine;
using System.Collections.Generic;
using SolvoTix;
using Random = UnityEngine.Random;

namespace CraftingDead
{
	public abstract class CNpcBase : CMonoBehaviour, IDamageable
	{
		/// <summary>
		/// Default seconds between behaviour ticks; aiUpdateTimer starts from it and may be changed
		/// per instance.
		/// </summary>
		protected const float AI_UPDATE_TIMER = 0.25f;
		private const float RAY_LENGTH = 1f;
		/// <summary>
		/// Fade length in seconds; Remove follows a third of it after the fade ends.
		/// </summary>
		private const float DEATH_FADE_TIME = 3f;
		/// <summary>
		/// Consecutive frames without ground ahead before a friendly NPC stops.
		/// </summary>
		protected const int FRONT_OBJECT_COUNTER_MAX = 10;

		[SerializeField]
		[Tooltip("Maximalny zivot")]
		protected short maxHealth;

		[SerializeField]
		[Tooltip("Brnenie")]
		protected short armor;

		[SerializeField]
		[Tooltip("O kolik se NPC pohne ve svete pri chuzi")]
		protected float walkMovement;

		[SerializeField]
		[Tooltip("O kolik se NPC pohne ve svete pri behani")]
		protected float runMovement;

		[SerializeField]
		[Tooltip("Zakladna rychlost vsech animaci krome behu")]
		protected float baseSpeedAnim;

		[SerializeField]
		[Tooltip("Rychlost animace behu")]
		protected float runningSpeedAnim;

		[SerializeField]
		[Tooltip("Rychlost skoku")]
		protected float jumpSpeed;

		[SerializeField]
		[Tooltip("Typ npc")]
		protected ENpcType npcType;

		[SerializeField]
		[Tooltip("Typ pohybu")]
		protected EMovingType movingType;

		[MinMaxRange(0, 120f)]
		[SerializeField]
		private RangedFloat soundTimer;

		[SerializeField]
		protected SReward[] rewards;

		/// <summary>
		/// z is the horizontal distance of the ray origin ahead of the pivot, y its height above
		/// it.
		/// </summary>
		[SerializeField]
		[Tooltip("Pivot raycastov")]
		public Vector3 raycastPivot;

		/// <summary>
		/// x selects the ray spread (1 to 3 gives size.x+1 rays per row) and y the top ray row;
		/// raycastHits is sized from it once in Awake.
		/// </summary>
		[SerializeField]
		public CPosition3 size;

		[SerializeField]
		[Tooltip("Povinne. Reference na mesh renderer NPC")]
		protected Renderer meshRenderer;

		[SerializeField]
		[Tooltip("Povinne. Reference na collider NPC, ktery koliduje se vsim")]
		public BoxCollider mainCollider;

		protected Rigidbody body;
		protected Animator anim;
		protected CInGameController gameController;
		protected bool jumping;
		protected bool externalForce;
		protected int frontObjectCounter;
		protected Vector3 jumpVec;
		protected Vector3 halfHeightVec;
		/// <summary>
		/// Indexed [column, row]; column 0 is the rightmost ray and row h sits h units above the
		/// pivot height.
		/// </summary>
		protected RaycastHit[,] raycastHits;

		private List<Transform> arrows;

		private CSerializedNPC serializedNpc;
		private float finalWalkSpeed;
		private float finalRunSpeed;
		private float aiTimer;

		protected CAudioHandle audioHandle;

		private DamageInfo spikesDamageInfo = new DamageInfo(1, EWeaponType.None, 0);
		private bool canGetDamage = true;

		protected float aiUpdateTimer = AI_UPDATE_TIMER;

		public Vector3 velocity { get; protected set; }

		/// <summary>
		/// Only the horizontal part of forward is scaled by raycastPivot.z, and y is replaced, not
		/// added: facing +z with pivot (0, 0.5, 0.6) gives position + (0, 0.5, 0.6).
		/// </summary>
		protected Vector3 frontRayPosition
		{
			get
			{
				Vector3 forward = transform.forward;
				forward.x *= raycastPivot.z;
				forward.y = raycastPivot.y;
				forward.z *= raycastPivot.z;
				return transform.position + forward;
			}
		}

		protected Vector3 frontBottomPosition
		{
			get
			{
				Vector3 forward = transform.forward;
				forward.x *= raycastPivot.z;
				forward.y = 0;
				forward.z *= raycastPivot.z;
				return transform.position + forward;
			}
		}

		protected Vector3 frontMidPosition
		{
			get
			{
				Vector3 forward = transform.forward;
				forward.x *= raycastPivot.z;
				forward.y = mainCollider.size.y / 2f;
				forward.z *= raycastPivot.z;
				return transform.position + forward;
			}
		}

		public Vector3 centerPosition => transform.position + halfHeightVec;

		public EMovingState movingState { get; protected set; }
		public EMovingType typeOfMove => movingType;
		public ENpcType typeOfNpc => npcType;
		/// <summary>
		/// Remove sets the None state, so a removed NPC is inactive even while its object stays
		/// enabled.
		/// </summary>
		public bool isActive => gameObject.activeSelf && movingState != EMovingState.None;

		protected bool isInMove
		{
			get
			{
				switch (movingState)
				{
					case EMovingState.Walking:
					case EMovingState.Running:
					case EMovingState.Following:
						return true;
				}
				return false;
			}
		}

		protected bool isFollowingOrAttacking
		{
			get
			{
				switch (movingState)
				{
					case EMovingState.Following:
					case EMovingState.Attacking:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Running and Following share the run speed; every other state, including Standing,
		/// reports walk speed.
		/// </summary>
		public virtual float speed => movingState == EMovingState.Running || movingState == EMovingState.Following ? finalRunSpeed : finalWalkSpeed;

		public virtual float animSpeed => movingState == EMovingState.Running || movingState == EMovingState.Following ? runningSpeedAnim : baseSpeedAnim;

		public CDamageEnemyHandler damageHandler { get; private set; }
		/// <summary>
		/// Before Spawn there is no handler, so the NPC counts as dead and not alive.
		/// </summary>
		public bool dead => damageHandler == null || damageHandler.dead;
		public bool alive => damageHandler != null && damageHandler.alive;

		protected bool lastDamageWasFromPlayer => damageHandler != null && damageHandler.lastDamageSource && damageHandler.lastDamageSource.damageable is CPlayerManager;

		protected void Awake()
		{
			CAssert.AutoCheck<CNpcBase>(this, EObjectsToCheck.All, EPublicFieldsSettings.All);

			gameController = CInGameController.Instance;
			// Added once as a position offset in FixedUpdate, so jumpSpeed is a per-jump
			// displacement rather than a speed.
			jumpVec = CVector3.up * jumpSpeed;
			halfHeightVec = new Vector3(0, mainCollider.size.y / 2f, 0);
			spikesDamageInfo.source = new DamageSource(transform, this);

			raycastHits = new RaycastHit[size.x + 1, size.y + 1];

			serializedNpc = default(CSerializedNPC);

			body = GetComponent<Rigidbody>();
			anim = GetComponent<Animator>();
			jumping = false;
			externalForce = false;
			frontObjectCounter = 0;
			// Premultiplied by the animation speed; FixedUpdate multiplies by anim.speed again, so
			// walkMovement 0.02 with baseSpeedAnim 2 gives 0.04 here and moves 0.08 per physics
			// step.
			finalWalkSpeed = walkMovement * baseSpeedAnim;
			finalRunSpeed = runMovement * runningSpeedAnim;

			audioHandle = new CAudioHandle(gameObject);
		}

		protected void OnEnable()
		{
			// DeathAnimation fades alpha to 0 and OnNpcDied disables the animator, unfreezes
			// rotation and changes the layer; these lines restore each of those.
			var meshColor = meshRenderer.material.color;

			meshColor.a = 1;
			meshRenderer.material.color = meshColor;

			// Spike damage is enabled only in survival and creative modes.
			canGetDamage = gameController.gameMode == CCraftingDead.EGameMode.SurvivalMode || gameController.gameMode == CCraftingDead.EGameMode.CreativeMode;


			transform.rotation = Quaternion.identity;
			anim.enabled = true;
			body.useGravity = true;
			body.freezeRotation = true;
			gameObject.layer = Layer.NPC;

			ReloadAnimations();
			// A forced roll from Standing always picks an action, so a freshly enabled NPC does
			// not stand still.
			if (movingState == EMovingState.Standing) MakeRandomDecision(true);

			if (soundTimer.maxValue > 0)
			{
				// One random delay from the range is used for both the first sound and the repeat
				// interval.
				var timerValue = UnityEngine.Random.Range(soundTimer.minValue, soundTimer.maxValue);
				this.Timer(PlayIdleSound, timerValue, timerValue, true);
			}
		}

		public void Spawn(EMovingState pMovingState, Vector3 pVelocity, short pHealth = 0, short pArmor = 0, bool pClimbing = false)
		{
			// Health and armor both 0 mean a fresh NPC at full values; anything else, such as
			// saved values, is used as given.
			damageHandler = pHealth == 0 && pArmor == 0
				? new CDamageEnemyHandler(maxHealth, maxHealth, armor)
				: new CDamageEnemyHandler(pHealth, maxHealth, pArmor);

			jumping = false;
			// SetMovingState sets a velocity for the state, so the given velocity is assigned
			// afterwards to override it.
			SetMovingState(pMovingState);
			velocity = pVelocity;
			SetData(pClimbing);
		}

		public virtual void OnDayStart()
		{
		}

		public virtual void OnNightStart()
		{
		}

		protected virtual void SetData(bool pClimbing)
		{
		}

		protected virtual void UpdateBehavior()
		{
		}

		public void PlayIdleSound()
		{
			audioHandle.PlaySound(npcType);
		}

		protected void Update()
		{
			// damageHandler must exist, so Spawn has to run before the first Update.
			if (gameController.paused || externalForce || damageHandler.dead)
			{
				return;
			}

			if (aiTimer < aiUpdateTimer)
			{
				aiTimer += Time.deltaTime;
			}
			else
			{
				// Reset to 0, not reduced by the interval, so leftover time is dropped and ticks
				// come slightly less often than aiUpdateTimer.
				aiTimer = 0;

				UpdateBehavior();

				// The two zero-direction sweeps only lead to a warning log; movement is not
				// changed.
				if (body.SweepTest(CVector3.zero, 0.1f, QueryTriggerInteraction.Ignore) ||
				    body.SweepTest(CVector3.zero, -0.1f, QueryTriggerInteraction.Ignore))
					LogWarning($"{name} is probably stuck in collider");
			}

			if (isInMove)
			{
				ProcessMovingForward();
			}
		}

		private void FixedUpdate()
		{
			if (gameController.paused) return;

			// Velocity is a displacement per physics step, scaled by animator speed, so Pause's
			// zero anim speed also stops motion.
			body.position += velocity * anim.speed;

			if (jumping)
			{
				body.position += jumpVec;
				jumping = false;
			}

			// A push decays by body.drag each step until its magnitude drops to 0.01 or below:
			// with drag 0.9 a velocity of 1 takes about 44 steps. A drag of 1 or more never
			// decays.
			if (externalForce)
			{
				if (velocity.magnitude > 0.01f)
				{
					velocity *= body.drag;
				}
				else
				{
					velocity = CVector3.zero;
					externalForce = false;
					if (alive) SetMovingState(EMovingState.Standing);
				}
			}
		}

		protected void OnCollisionEnter(Collision collision)
		{
			// An idle or wandering NPC that bumps another NPC re-rolls its action and skips the
			// spike check; a following or attacking one instead makes a friendly NPC it hit
			// re-roll.
			if (collision.transform.CompareTag("NPC"))
			{
				if (!isFollowingOrAttacking)
				{
					MakeRandomDecision(true);
					return;
				}
				else
				{
					var friendlyNpc = collision.gameObject.GetComponent<CFriendlyNpc>();
					if (friendlyNpc) friendlyNpc.MakeRandomDecision(true);
				}
			}

			if (canGetDamage)
			{
				var col = collision.collider as BoxCollider;
				// The block looked up is the cell at the hit box collider's centre offset by its
				// transform position; only box colliders are checked.
				if (col)
					TryToGetDamage(gameController.world.GetBlock((CPosition3)(col.center + collision.transform.position), true));
			}
		}

		protected virtual void ResetAnimations()
		{
		}

		protected virtual void ProcessMovingForward()
		{
		}

		protected void CastHeightRays()
		{
			Vector3 forward = transform.forward;
			Vector3 right = transform.right;
			Vector3 frontPosition = frontRayPosition;

			// Each row casts size.x+1 parallel rays of RAY_LENGTH across the body width, offsets
			// ±0.25 for width 1, 0 and ±0.8 for 2, ±0.45 and ±1.35 for 3, then raises the origin
			// one unit.
			for (int h = 0; h <= size.y; h++)
			{
				switch (size.x)
				{
					case 1:
						Physics.Raycast(frontPosition + right * 0.25f, forward, out raycastHits[0, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						Physics.Raycast(frontPosition - right * 0.25f, forward, out raycastHits[1, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						break;
					case 2:
						Physics.Raycast(frontPosition + right * 0.8f, forward, out raycastHits[0, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						Physics.Raycast(frontPosition, forward, out raycastHits[1, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						Physics.Raycast(frontPosition - right * 0.8f, forward, out raycastHits[2, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						break;
					case 3:
						Physics.Raycast(frontPosition + right * 1.35f, forward, out raycastHits[0, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						Physics.Raycast(frontPosition + right * 0.45f, forward, out raycastHits[1, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						Physics.Raycast(frontPosition - right * 0.45f, forward, out raycastHits[2, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						Physics.Raycast(frontPosition - right * 1.35f, forward, out raycastHits[3, h], RAY_LENGTH, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore);
						break;
				}
				
				for (int i = 0; i <= size.x; i++)
				{
					// Hits on the NPC's own rigidbody are cleared so it never blocks itself.
					if (raycastHits[i, h].rigidbody == body) raycastHits[i, h] = CUtility.emptyHit;
				}

				frontPosition.y++;
			}
		}

		protected bool IsColliderInFront()
		{
			// Flying NPCs always count as having ground ahead and never change frontObjectCounter.
			if (movingType == EMovingType.Flying)
				return true;

			// The downward ray reaches size.y·3 units and sees only chunk geometry, so other NPCs
			// or items do not count as ground.
			bool hit = Physics.Raycast(frontRayPosition, CVector3.down, size.y * 3, LayerMasks.Chunk, QueryTriggerInteraction.Ignore);
			if (hit)
			{
				frontObjectCounter = 0;
			}
			else
			{
				frontObjectCounter++;
			}

			return hit;
		}

		protected bool CanGoForward(float pAngle, float pDistance)
		{
			Vector3 direction = pAngle != 0 ? CUtility.RotateVector(transform.forward, new Vector3(0, pAngle, 0)) : transform.forward;
			// A hit on the player still counts as passable.
			return !body.SweepTest(direction, out RaycastHit hitInfo, pDistance, QueryTriggerInteraction.Ignore) ||
			       hitInfo.transform.gameObject.layer == Layer.Player;
		}

		protected bool HaveSpace(int minHeight, int maxHeight)
		{
			return HaveSpace(minHeight, float.PositiveInfinity, maxHeight);
		}

		protected bool HaveSpace(int minHeight, float maxDistance, int maxHeight)
		{
			// Both bounds are inclusive: HaveSpace(1, 2) checks rows 1 and 2.
			for (int h = minHeight; h <= maxHeight; h++)
			{
				if (HitCollider(h, maxDistance)) return false;
			}

			return true;
		}

		protected bool SomethingInFront(int minHeight, int maxHeight)
		{
			for (int h = minHeight; h <= maxHeight; h++)
			{
				if (HitCollider(h)) return true;
			}

			return false;
		}

		protected RaycastHit FindRaycastHit(int minHeight, int maxHeight, bool pReversed)
		{
			if (pReversed)
			{
				// Reversed scans from the top row down and returns the first row with any hit.
				for (int h = maxHeight; h >= minHeight; h--)
				{
					var hit = FindRaycastHit(h);
					if (hit.collider.IsNotNull()) return hit;
				}
			}
			else
			{
				for (int h = minHeight; h <= maxHeight; h++)
				{
					var hit = FindRaycastHit(h);
					if (hit.collider.IsNotNull()) return hit;
				}
			}

			return CUtility.emptyHit;
		}

		protected RaycastHit FindRaycastHit(int pHeight)
		{
			// Rows above the grid give an empty hit rather than an index error.
			if (pHeight > size.y)  return CUtility.emptyHit;

			for (int w = 0; w < raycastHits.GetLength(0); w++)
			{
				var hit = raycastHits[w, pHeight];
				if (hit.collider.IsNotNull()) return hit;
			}

			return CUtility.emptyHit;
		}

		protected bool HitCollider(int pHeight, float pMaxDistance = float.PositiveInfinity, bool pCanBeNpc = true)
		{
			if (pHeight > size.y)
				return false;
			
			var width = raycastHits.GetLength(0);
			for (int w = 0; w < width; w++)
			{
				var hit = raycastHits[w, pHeight];
				bool isHit = hit.collider.IsNotNull() && !hit.collider.isTrigger && hit.distance <= pMaxDistance;
				// With pCanBeNpc false, hits on the NPC layer are ignored, so other NPCs never
				// trigger a jump.
				if (isHit && !pCanBeNpc) isHit &= hit.transform.gameObject.layer != Layer.NPC;
				if (isHit) return true;
			}

			return false;
		}

		protected void Animate(int pAnimation, float pAnimSpeed = 1f)
		{
			if (anim == null) return;

			ResetAnimations();
			anim.SetTrigger(pAnimation);
			anim.speed = pAnimSpeed;
		}

		public virtual bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
		{
			// An already-dead NPC takes no more damage and reports dead.
			if (damageHandler.dead)
				return true;

			damageHandler.Damage(pDamageInfo);
			// The kill sound plays only on the hit that crosses into death.
			if (damageHandler.dead)
				audioHandle.PlaySound(EPlayerSound.NpcKilled);
			return damageHandler.dead;
		}

		public void Remove()
		{
			movingState = EMovingState.None;

			RemoveArrows();
			gameController.npcManager.OnNpcDied(this);
		}

		public void AddArrow(Transform arrow)
		{
			if (arrows == null)
				arrows = new List<Transform>();
			arrows.Add(arrow);
		}

		public void RemoveArrows()
		{
			if (arrows != null)
			{
				for (int h = 0; h < arrows.Count; h++)
				{
					arrows[h].gameObject.SetActive(false);
				}
				arrows.Clear();
			}
		}

		protected virtual void OnNpcDied(DamageInfo pDamageInfo)
		{
			SetMovingState(EMovingState.Dead);

			body.freezeRotation = false;
			gameObject.layer = Layer.NPCDead;

			RemoveArrows();
			DeathAnimation();

			// Rewards go to the player only when the attacker is tagged Player; each reward rolls
			// independently in GetRewards.
			if (pDamageInfo.source && pDamageInfo.source.attacker.CompareTag("Player"))
			{
				List<SReward> rewards = GetRewards();
				for (int i = 0; i < rewards.Count; i++)
				{
					SReward reward = rewards[i];
					gameController.playerManager.AddItem(reward.type, reward.amount, true);
				}
			}
		}

		protected virtual void DeathAnimation()
		{
			switch (movingType)
			{
				case EMovingType.TwoLegs:
					// Two-legged NPCs tip 90° backwards, four-legged ones 90° to a random side;
					// flying ones just fall.
					LeanTween.rotateLocal(gameObject, transform.localRotation.eulerAngles + 90 * CVector3.left, 1f);
					break;
				case EMovingType.FourLegs:
					var rotE = UnityEngine.Random.value < 0.5f ? CVector3.back : CVector3.forward;
					LeanTween.rotateLocal(gameObject, transform.localRotation.eulerAngles + 90 * rotE, 1f);
					break;
				case EMovingType.Flying:
					body.useGravity = true;
					break;
			}

			var tween = LeanTween.alpha(meshRenderer.gameObject, 0, DEATH_FADE_TIME);
			tween.setOnComplete(() =>
			{
				// The check skips scheduling Remove for an NPC disabled during the fade.
				if (gameObject.activeSelf) 
					this.Timer(Remove, DEATH_FADE_TIME / 3, true);
			});
		}

		public void SetMovingState(EMovingState pState)
		{
			// Setting the current state again does nothing, so the animation is not retriggered
			// and the velocity is not recomputed.
			if (movingState == pState) return; 
			
			movingState = pState;
			ReloadAnimations();
		}

		private void ReloadAnimations()
		{
			switch (movingState)
			{
				case EMovingState.Standing:
					Animate(Animations.Idle, animSpeed);
					velocity = CVector3.zero;
					break;
				case EMovingState.Walking:
					Animate(Animations.Walk, animSpeed);
					RecomputeVelocity();
					break;
				case EMovingState.Attacking:
					Animate(Animations.Attack, animSpeed);
					velocity = CVector3.zero;
					break;
				case EMovingState.Running:
				case EMovingState.Following:
					Animate(Animations.Run, animSpeed);
					RecomputeVelocity();
					break;
				case EMovingState.Eating:
					Animate(Animations.Eat, animSpeed);
					velocity = CVector3.zero;
					break;
				case EMovingState.Dead:
					// The animator is disabled instead of triggered; OnEnable turns it back on.
					anim.enabled = false;
					velocity = CVector3.zero;
					break;
			}
		}

		protected void SetIdle()
		{
			SetMovingState(EMovingState.Standing);
		}

		protected void SetRandomLookingDirection(bool p3D = false)
		{
			if (p3D) transform.Rotate(CVector3.right, UnityEngine.Random.Range(-45f, 45f));

			// Rotate -45 or 45
			SetRotation(UnityEngine.Random.value < 0.5f ? -45f : 45f);
		}

		public virtual void SetLookingDirection(Vector3 pLookAtVec)
		{
			// The target is flattened to the NPC's height so only yaw changes.
			pLookAtVec.y = transform.position.y;
			transform.LookAt(pLookAtVec);

			// A moving NPC's velocity follows the new facing right away; a standing one keeps zero
			// velocity.
			if (isInMove)
				RecomputeVelocity();
		}

		public void SetRotation(float pAngle)
		{
			transform.Rotate(CVector3.up, pAngle);

			if (isInMove)
				RecomputeVelocity();
		}

		public void Pause(bool pValue)
		{
			if (anim != null)
				anim.speed = !pValue ? animSpeed : 0f;
		}

		protected virtual void RecomputeVelocity()
		{
			Vector3 forward = transform.forward;
			// Only x and z of forward are scaled and y is dropped, so velocity stays horizontal
			// and jumps come only from jumpVec.
			forward.x *= speed;
			forward.y = 0;
			forward.z *= speed;
			velocity = forward;
		}

		protected bool TryToGetDamage(CBlock pBlock)
		{
			if (pBlock != null && pBlock.isSpikes)
			{
				audioHandle.PlaySound(EOthersSound.Spikes);

				// The spike block hurts the NPC and takes spikesDamageInfo back, then spike
				// contact is off for one second.
				GetDamage(pBlock.weaponInfo.CreateDamageInfo());
				pBlock.GetDamage(spikesDamageInfo);
				canGetDamage = false;
				this.Timer(() => canGetDamage = true, 1f, true);
				return true;
			}

			return false;
		}

		protected virtual void MakeRandomDecision(bool pForced = false)
		{
		}

		public List<SReward> GetRewards()
		{
			List<SReward> dropped = new List<SReward>();
			foreach (SReward reward in rewards)
			{
				// Each entry is rolled on its own, so any subset of rewards, including none, can
				// drop.
				if (UnityEngine.Random.value < reward.probability)
				{
					dropped.Add(reward);
				}
			}

			return dropped;
		}

		public virtual CSerializedNPC Save()
		{
			// Fills the struct created in Awake on every save.
			serializedNpc.velocity = velocity;
			serializedNpc.state = movingState;
			serializedNpc.health = damageHandler.health;
			serializedNpc.armor = damageHandler.armor;
			serializedNpc.rotation = transform.rotation;
			serializedNpc.position = transform.position;
			serializedNpc.type = typeOfNpc;

			return serializedNpc;
		}

		protected bool CastRays(Vector3 pPosition, Vector3 pDirection)
		{
			var rightVec = transform.right;
			switch (size.x)
			{
				case 1:
					// True only when every ray misses collidable layers; a size.x outside 1 to 3
					// reports blocked.
					return !Physics.Raycast(pPosition + rightVec * 0.25f, pDirection, RAY_LENGTH,
						       LayerMasks.Collidable, QueryTriggerInteraction.Ignore) 
					       && !Physics.Raycast(pPosition - rightVec * 0.25f, pDirection, RAY_LENGTH,
						       LayerMasks.Collidable, QueryTriggerInteraction.Ignore);
				case 2:
					return !Physics.Raycast(pPosition + rightVec * 0.8f, pDirection, RAY_LENGTH, LayerMasks.Collidable,
						       QueryTriggerInteraction.Ignore) 
					       && !Physics.Raycast(pPosition, pDirection, RAY_LENGTH, LayerMasks.Collidable, QueryTriggerInteraction.Ignore)
					       && !Physics.Raycast(pPosition - rightVec * 0.8f, pDirection, RAY_LENGTH, LayerMasks.Collidable,
						       QueryTriggerInteraction.Ignore);
				case 3:
					return !Physics.Raycast(pPosition + rightVec * 1.35f, pDirection, RAY_LENGTH, LayerMasks.Collidable,
						       QueryTriggerInteraction.Ignore) 
					       && !Physics.Raycast(pPosition + rightVec * 0.45f, pDirection, RAY_LENGTH, LayerMasks.Collidable,
						       QueryTriggerInteraction.Ignore) 
					       && !Physics.Raycast(pPosition - rightVec * 0.45f, pDirection, RAY_LENGTH, LayerMasks.Collidable,
						       QueryTriggerInteraction.Ignore) 
					       && !Physics.Raycast(pPosition - rightVec * 1.35f, pDirection, RAY_LENGTH, LayerMasks.Collidable,
						       QueryTriggerInteraction.Ignore);
			}

			return false;
		}

		public override string ToString()
		{
			return $"{npcType} {new CPosition3(transform.position, true)}";
		}
	}
}
