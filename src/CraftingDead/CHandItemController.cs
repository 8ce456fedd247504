using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// The weapon in the player's hand and the flying arrows. Each weapon kind has its own model
	/// controller (which picks the material's model); only the held kind is active and its
	/// animator plays the hand animations. A bow is drawn by StartShoot and released by
	/// CheckBowAnimations after bowDrawTime; the release animation calls back Shoot, which launches
	/// the arrow. Arrows fly with gravity, hurt the first NPC or player they hit (three times on a
	/// head collider) and stick in NPCs and blocks.
	/// </summary>
	public class CHandItemController : CMonoBehaviour
	{
		private const float GRAVITY = 9.81f;

		/// <summary>
		/// Enemies hold no bow item; their arrows hit like those of a stone bow.
		/// </summary>
		private const EBlockType ENEMY_BOW = EBlockType.StoneBow;

		private enum EBowState
		{
			/// <summary>No arrow on the string.</summary>
			Idle,
			/// <summary>StartShoot played: the string is being drawn.</summary>
			Drawn,
			/// <summary>The release animation runs; its event shoots.</summary>
			Released,
		}

		/// <summary>
		/// One arrow object, flying, stuck in a block, or put away for reuse.
		/// </summary>
		private sealed class CArrow
		{
			public Transform transform;
			public MeshFilter meshFilter;
			/// <summary>Atlas offset currently added to the arrow mesh's UVs.</summary>
			public Vector2 offsetUV;
			public Vector3 velocity;
			public bool flying;
			public bool stuckInBlock;
			/// <summary>Seconds until a flying arrow falls out of the game or a stuck one vanishes.</summary>
			public float timeLeft;
			public DamageInfo damageInfo;
			public Transform shooter;
			public int layerMask;
		}

		private static readonly int[] weaponAnimations =
		{
			Animations.Idle, Animations.Run, Animations.Attack, Animations.Swing, Animations.Dig, Animations.StartShoot, Animations.Shoot
		};

		[SerializeField]
		[Tooltip("Povinne. Modely nozu")]
		private CWeaponController knife;

		[SerializeField]
		[Tooltip("Povinne. Modely kopi")]
		private CWeaponController spear;

		[SerializeField]
		[Tooltip("Povinne. Modely lopat")]
		private CWeaponController shovel;

		[SerializeField]
		[Tooltip("Povinne. Modely seker")]
		private CWeaponController axe;

		[SerializeField]
		[Tooltip("Povinne. Modely krumpacu")]
		private CWeaponController pickAxe;

		[SerializeField]
		[Tooltip("Povinne. Modely kladiv")]
		private CWeaponController hammer;

		[SerializeField]
		[Tooltip("Povinne. Modely luku")]
		private CWeaponController bow;

		[SerializeField]
		[Tooltip("Povinne. Prefab sipu (bez collideru)")]
		private GameObject arrowPrefab;

		[SerializeField]
		[Tooltip("Rychlost sipu v jednotkach za sekundu")]
		private float arrowSpeed = 20f;

		[SerializeField]
		[Tooltip("Pocet sekund natahovani luku pred vystrelem")]
		private float bowDrawTime = 0.5f;

		[SerializeField]
		[Tooltip("Pocet sekund letu sipu, nez zmizi")]
		private float arrowFlightTime = 5f;

		[SerializeField]
		[Tooltip("Pocet sekund, po ktere sip zustane zapichnuty v bloku")]
		private float arrowStuckTime = 10f;

		private readonly List<CArrow> arrows = new List<CArrow>();
		private CInGameController inGameController;
		private CWeaponController activeController;
		private EBlockType handedWeapon = EBlockType.None;
		private EWeaponType handedWeaponType = EWeaponType.None;
		private EBowState bowState = EBowState.Idle;
		private float drawStartTime;

		/// <summary>
		/// A weapon model is shown; its animation deals the hits, so the hand picker does not hit
		/// by itself.
		/// </summary>
		public bool IsAnyWeaponInHand => activeController != null;

		public bool IsBowInHand => activeController != null && handedWeaponType == EWeaponType.Bow;

		private void Awake()
		{
			CAssert.AutoCheck(this);
			inGameController = CInGameController.Instance;

			// Nothing is held at the start, so every model is hidden.
			CWeaponController[] controllers = { knife, spear, shovel, axe, pickAxe, hammer, bow };
			for (int i = 0; i < controllers.Length; i++)
			{
				if (controllers[i] != null) controllers[i].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Shows the model of this weapon item (kind and material) and forgets any drawn arrow. An
		/// item whose kind has no model (not a weapon) shows nothing and is handled like the bare
		/// hand.
		/// </summary>
		public void ShowWeapon(EBlockType pWeapon)
		{
			EWeaponType weaponType = CConfigWeapons.GetWeaponInfo(pWeapon).type;
			CWeaponController controller = GetController(weaponType);

			if (activeController != controller)
			{
				if (activeController != null) activeController.gameObject.SetActive(false);
				activeController = controller;
				if (activeController != null) activeController.gameObject.SetActive(true);
			}

			handedWeapon = pWeapon;
			handedWeaponType = weaponType;
			bowState = EBowState.Idle;

			if (activeController != null) activeController.SwitchType(pWeapon);
		}

		public void HideWeapon()
		{
			if (activeController != null) activeController.gameObject.SetActive(false);

			activeController = null;
			handedWeapon = EBlockType.None;
			handedWeaponType = EWeaponType.None;
			bowState = EBowState.Idle;
		}

		/// <summary>
		/// The held weapon item, or None.
		/// </summary>
		public EBlockType GetHandedWeapon()
		{
			return handedWeapon;
		}

		/// <summary>
		/// Clears every pending hand animation trigger, so the next SetAnimation is the only one.
		/// A drawn bow stays drawn.
		/// </summary>
		public void ResetAnimations()
		{
			Animator animator = GetAnimator();
			if (animator == null) return;

			for (int i = 0; i < weaponAnimations.Length; i++)
			{
				animator.ResetTrigger(weaponAnimations[i]);
			}
		}

		/// <summary>
		/// Plays a hand animation (an Animations hash). StartShoot with a bow also puts an arrow on
		/// the string and starts the draw time.
		/// </summary>
		public void SetAnimation(int pAnimation)
		{
			Animator animator = GetAnimator();
			if (animator != null) animator.SetTrigger(pAnimation);

			if (pAnimation == Animations.StartShoot && IsBowInHand)
			{
				bowState = EBowState.Drawn;
				drawStartTime = Time.time;
			}
		}

		/// <summary>
		/// Called every frame the screen is not tapped: once a drawn bow has been drawn for
		/// bowDrawTime it is released (Shoot animation, whose event calls Shoot). A drawn state
		/// left over after the bow was put away is dropped.
		/// </summary>
		public void CheckBowAnimations()
		{
			if (bowState != EBowState.Drawn) return;

			if (!IsBowInHand)
			{
				bowState = EBowState.Idle;
				return;
			}

			if (Time.time - drawStartTime < bowDrawTime) return;

			Animator animator = GetAnimator();
			if (animator != null)
			{
				animator.ResetTrigger(Animations.StartShoot);
				animator.SetTrigger(Animations.Shoot);
			}

			bowState = EBowState.Released;
		}

		/// <summary>
		/// Ends a shot or cancels a draw: no arrow on the string and no pending bow animation.
		/// </summary>
		public void ResetBowWeapon()
		{
			bowState = EBowState.Idle;

			Animator animator = GetAnimator();
			if (animator == null) return;

			animator.ResetTrigger(Animations.StartShoot);
			animator.ResetTrigger(Animations.Shoot);
		}

		/// <summary>
		/// Shoots the player's arrow along the aim ray of the last touch, with the held bow's
		/// damage. pOffsetUV is the atlas offset of the arrow texture for the bow's material.
		/// Returns false when no arrow could leave (no bow in hand, no camera or no arrow prefab),
		/// so the caller gives the arrow back.
		/// </summary>
		public bool Shoot(Vector2 pOffsetUV)
		{
			if (!IsBowInHand) return false;

			Camera camera = Camera.main;
			if (camera == null) return false;

			Ray ray = camera.ScreenPointToRay(inGameController.firstPersonController.touchController.lastTouchPosition);
			Vector3 direction = ray.direction;

			// The arrow leaves from the camera, so its first step hits what stands right in front of it.
			bool shot = LaunchArrow(inGameController.playerTransform, inGameController.playerManager, CConfigWeapons.GetWeaponInfo(handedWeapon),
				ray.origin, Quaternion.LookRotation(direction), pOffsetUV, LayerMasks.NotPlayer);

			bowState = EBowState.Idle;
			return shot;
		}

		/// <summary>
		/// Shoots an enemy's arrow from pPosition in the direction of pRotation. It hits like a
		/// stone bow and can hit the player; pOffsetUV default keeps the arrow's own texture.
		/// </summary>
		public void ShootArrow(Transform pShooter, Vector3 pPosition, Quaternion pRotation, Vector2 pOffsetUV)
		{
			IDamageable shooter = pShooter.GetComponent<CNpcBase>();
			LaunchArrow(pShooter, shooter, CConfigWeapons.GetWeaponInfo(ENEMY_BOW), pPosition, pRotation, pOffsetUV, LayerMasks.Collidable);
		}

		private void Update()
		{
			if (inGameController.paused) return;

			float deltaTime = Time.deltaTime;
			for (int i = arrows.Count - 1; i >= 0; i--)
			{
				CArrow arrow = arrows[i];

				if (arrow.flying)
				{
					Fly(arrow, deltaTime);
				}
				else if (arrow.stuckInBlock)
				{
					arrow.timeLeft -= deltaTime;
					if (arrow.timeLeft <= 0f) PutAway(arrow);
				}
			}
		}

		private CWeaponController GetController(EWeaponType pWeaponType)
		{
			switch (pWeaponType)
			{
				case EWeaponType.Knife: return knife;
				case EWeaponType.Spear: return spear;
				case EWeaponType.Shovel: return shovel;
				case EWeaponType.Axe: return axe;
				case EWeaponType.PickAxe: return pickAxe;
				case EWeaponType.Hammer: return hammer;
				case EWeaponType.Bow: return bow;
				default: return null;
			}
		}

		private Animator GetAnimator()
		{
			return activeController != null ? activeController.GetAnimator() : null;
		}

		private bool LaunchArrow(Transform pShooter, IDamageable pShooterDamageable, WeaponInfo pBowInfo, Vector3 pPosition, Quaternion pRotation, Vector2 pOffsetUV, int pLayerMask)
		{
			if (arrowPrefab == null) return false;

			CArrow arrow = TakeArrow();
			Transform arrowTransform = arrow.transform;
			arrowTransform.SetParent(null);
			arrowTransform.position = pPosition;
			arrowTransform.rotation = pRotation;
			SetArrowOffset(arrow, pOffsetUV);

			arrow.velocity = pRotation * CVector3.forward * arrowSpeed;
			arrow.flying = true;
			arrow.stuckInBlock = false;
			arrow.timeLeft = arrowFlightTime;
			arrow.damageInfo = pBowInfo.CreateDamageInfo(pShooter, arrowTransform, pShooterDamageable);
			arrow.shooter = pShooter;
			arrow.layerMask = pLayerMask;

			arrowTransform.gameObject.SetActive(true);
			return true;
		}

		/// <summary>
		/// An arrow that is put away is reused; otherwise a new one is made from the prefab.
		/// </summary>
		private CArrow TakeArrow()
		{
			for (int i = 0; i < arrows.Count; i++)
			{
				CArrow arrow = arrows[i];
				if (!arrow.flying && !arrow.stuckInBlock) return arrow;
			}

			GameObject arrowObject = Instantiate(arrowPrefab);
			CArrow newArrow = new CArrow
			{
				transform = arrowObject.transform,
				meshFilter = arrowObject.GetComponent<MeshFilter>(),
			};
			arrows.Add(newArrow);
			return newArrow;
		}

		/// <summary>
		/// Shifts the arrow mesh's UVs by the difference from its current offset, so a reused arrow
		/// ends up exactly at the new atlas cell.
		/// </summary>
		private static void SetArrowOffset(CArrow pArrow, Vector2 pOffsetUV)
		{
			if (pArrow.meshFilter == null) return;

			Vector2 difference = pOffsetUV - pArrow.offsetUV;
			Vector2[] meshUV = pArrow.meshFilter.mesh.uv;
			for (int i = 0, length = meshUV.Length; i < length; i++)
			{
				meshUV[i] += difference;
			}
			pArrow.meshFilter.mesh.uv = meshUV;
			pArrow.offsetUV = pOffsetUV;
		}

		/// <summary>
		/// Moves a flying arrow one frame along its path, stopping at the first thing the path
		/// crosses (its shooter excepted); gravity bends the path and the arrow turns with it.
		/// </summary>
		private void Fly(CArrow pArrow, float pDeltaTime)
		{
			pArrow.timeLeft -= pDeltaTime;
			if (pArrow.timeLeft <= 0f)
			{
				PutAway(pArrow);
				return;
			}

			Transform arrowTransform = pArrow.transform;
			Vector3 position = arrowTransform.position;
			Vector3 step = pArrow.velocity * pDeltaTime;
			float distance = step.magnitude;

			if (distance > 0f && Physics.Raycast(position, step.normalized, out RaycastHit hit, distance, pArrow.layerMask, QueryTriggerInteraction.Ignore)
			    && hit.transform != pArrow.shooter)
			{
				arrowTransform.position = hit.point;
				OnArrowHit(pArrow, hit);
				return;
			}

			arrowTransform.position = position + step;
			pArrow.velocity.y -= GRAVITY * pDeltaTime;
			arrowTransform.rotation = Quaternion.LookRotation(pArrow.velocity);
		}

		/// <summary>
		/// A living NPC takes the arrow's damage (tripled on a head collider) and keeps the arrow
		/// stuck in it until it dies; the NPC then owns the arrow, so it is not reused. A player
		/// takes the damage and the arrow is put away. Anything else (a block) holds the arrow for
		/// arrowStuckTime.
		/// </summary>
		private void OnArrowHit(CArrow pArrow, RaycastHit pHit)
		{
			pArrow.flying = false;

			CNpcBase npc = pHit.transform.GetComponent<CNpcBase>();
			if (npc != null)
			{
				if (npc.alive)
				{
					DamageInfo damageInfo = pArrow.damageInfo;
					CNpcCollider part = pHit.collider.GetComponent<CNpcCollider>();
					if (part != null && part.IsHead)
						damageInfo.damage = Mathf.RoundToInt(damageInfo.damage * CConfigNPC.C_NPC_HEADSHOT_MULTIPLIER);

					npc.GetDamage(damageInfo);
				}

				if (npc.alive)
				{
					pArrow.transform.SetParent(npc.transform, true);
					npc.AddArrow(pArrow.transform);
					arrows.Remove(pArrow);
				}
				else
				{
					PutAway(pArrow);
				}
				return;
			}

			CPlayerManager player = pHit.transform.GetComponent<CPlayerManager>();
			if (player != null)
			{
				if (player.alive) player.GetDamage(pArrow.damageInfo);
				PutAway(pArrow);
				return;
			}

			pArrow.stuckInBlock = true;
			pArrow.timeLeft = arrowStuckTime;
		}

		private static void PutAway(CArrow pArrow)
		{
			pArrow.flying = false;
			pArrow.stuckInBlock = false;
			pArrow.transform.gameObject.SetActive(false);
		}
	}
}
