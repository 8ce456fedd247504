using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Moves the player's body through the world: gravity, standing on blocks, walls and one-block
	/// steps, all found with physics raycasts. The transform is the body centre (as CPlayerManager
	/// assumes); the body's own Rigidbody is kinematic.
	/// </summary>
	public class CDFpsController : MonoBehaviour
	{
		[Tooltip("Gravitacni zrychleni")]
		[SerializeField]
		private float gravity = 20f;
		[Tooltip("Nejvetsi rychlost padu")]
		[SerializeField]
		private float maxFallSpeed = 40f;
		[Tooltip("Polovina vysky tela")]
		[SerializeField]
		private float halfHeight = 0.9384155f;
		[Tooltip("Polomer tela")]
		[SerializeField]
		private float radius = 0.3f;
		[Tooltip("Vyska schodu, na ktery hrac sam vystoupi")]
		[SerializeField]
		private float stepHeight = 1.05f;

		private const float C_SKIN = 0.02f;

		private CPlayerManager playerManager;
		private bool gravityActive;
		private bool flyMode;
		private float verticalSpeed;

		/// <summary>The body stands on something.</summary>
		public bool isGrounded { get; private set; }

		private void Awake()
		{
			playerManager = GetComponent<CPlayerManager>();
			// The motor alone moves the body: the engine neither pulls nor pushes it (it still meets
			// triggers and other bodies).
			Rigidbody body = GetComponent<Rigidbody>();
			if (body != null)
			{
				body.useGravity = false;
				body.isKinematic = true;
			}
		}

		/// <summary>The body starts falling (the world around it exists).</summary>
		public void ActivateGravity()
		{
			gravityActive = true;
			verticalSpeed = 0f;
		}

		/// <summary>The body hangs where it is (e.g. while the world is generated).</summary>
		public void DeactivateGravity()
		{
			gravityActive = false;
			verticalSpeed = 0f;
		}

		/// <summary>In fly mode there is no gravity and Move goes up and down as well.</summary>
		public void SetFlyMode(bool pFlyMode)
		{
			flyMode = pFlyMode;
			verticalSpeed = 0f;
		}

		/// <summary>Moves the body by pDisplacement, stopping at walls and stepping up low steps.</summary>
		public void Move(Vector3 pDisplacement)
		{
			MoveHorizontal(new Vector3(pDisplacement.x, 0f, 0f));
			MoveHorizontal(new Vector3(0f, 0f, pDisplacement.z));
			if (flyMode && pDisplacement.y != 0f)
			{
				MoveVertical(pDisplacement.y);
			}
		}

		private void Update()
		{
			if (!gravityActive || flyMode)
			{
				return;
			}

			// A block built in the body's cell: the body is pushed up out of it, on top.
			RaycastHit hit;
			if (Physics.Raycast(transform.position + Vector3.up * (halfHeight - 0.1f), Vector3.down, out hit, 2f * halfHeight - 0.1f - C_SKIN, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore))
			{
				transform.position = new Vector3(transform.position.x, hit.point.y + halfHeight, transform.position.z);
			}

			verticalSpeed = Mathf.Max(verticalSpeed - gravity * Time.deltaTime, -maxFallSpeed);
			MoveVertical(verticalSpeed * Time.deltaTime);
		}

		private void MoveVertical(float pDistance)
		{
			Vector3 position = transform.position;
			Vector3 direction = pDistance < 0f ? Vector3.down : Vector3.up;
			float distance = Mathf.Abs(pDistance);
			float hitDistance;

			// Five rays (centre and four corners) so the body does not slip into a one-block gap.
			if (CastBody(position, direction, halfHeight + distance, out hitDistance))
			{
				position.y += direction.y * (hitDistance - halfHeight);
				verticalSpeed = 0f;
				isGrounded = pDistance < 0f;
			}
			else
			{
				position.y += pDistance;
				isGrounded = false;
			}

			transform.position = position;
		}

		private void MoveHorizontal(Vector3 pDisplacement)
		{
			float distance = pDisplacement.magnitude;
			if (distance <= 0f)
			{
				return;
			}

			Vector3 direction = pDisplacement / distance;
			Vector3 position = transform.position;
			float free = FreeDistance(position, direction, distance);
			if (free < distance && (isGrounded || flyMode))
			{
				// Blocked: a low step is climbed when the body fits on top of it.
				Vector3 raised = position + Vector3.up * stepHeight;
				float hitDistance;
				if (!CastBody(position, Vector3.up, halfHeight + stepHeight, out hitDistance)
					&& FreeDistance(raised, direction, distance) >= distance)
				{
					transform.position = raised + direction * distance;
					return;
				}
			}

			transform.position = position + direction * free;
		}

		/// <summary>How far the body can go along pDirection (up to pDistance) before touching something.</summary>
		private float FreeDistance(Vector3 pPosition, Vector3 pDirection, float pDistance)
		{
			float free = pDistance;
			// Feet, middle and head.
			float[] heights = { -halfHeight + 0.1f, 0f, halfHeight - 0.1f };
			for (int i = 0; i < heights.Length; i++)
			{
				RaycastHit hit;
				Vector3 origin = pPosition + Vector3.up * heights[i];
				if (Physics.Raycast(origin, pDirection, out hit, radius + pDistance, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore))
				{
					free = Mathf.Min(free, Mathf.Max(0f, hit.distance - radius - C_SKIN));
					OnBodyHit(hit);
				}
			}
			return free;
		}

		/// <summary>Nearest hit of the five vertical rays of the body, if any.</summary>
		private bool CastBody(Vector3 pPosition, Vector3 pDirection, float pLength, out float pHitDistance)
		{
			float offset = radius * 0.9f;
			Vector3[] offsets = { Vector3.zero, new Vector3(offset, 0f, offset), new Vector3(-offset, 0f, offset), new Vector3(offset, 0f, -offset), new Vector3(-offset, 0f, -offset) };
			bool found = false;
			pHitDistance = pLength;
			for (int i = 0; i < offsets.Length; i++)
			{
				RaycastHit hit;
				if (Physics.Raycast(pPosition + offsets[i], pDirection, out hit, pLength, LayerMasks.NotPlayer, QueryTriggerInteraction.Ignore)
					&& hit.distance < pHitDistance)
				{
					pHitDistance = hit.distance;
					found = true;
					OnBodyHit(hit);
				}
			}
			return found;
		}

		/// <summary>
		/// What the body touches: the block it hit (spikes hurt, see CPlayerManager.TryToGetDamage),
		/// at most once a second.
		/// </summary>
		private void OnBodyHit(RaycastHit pHit)
		{
			if (playerManager != null && playerManager.canGetDamage && playerManager.alive)
			{
				playerManager.TryToGetDamage(CInGameController.Instance.world.GetBlock(pHit.point - pHit.normal * 0.05f));
			}
		}
	}
}
