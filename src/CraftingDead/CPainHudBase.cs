using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
	/// <summary>
	/// Pain HUD: each hit flashes a red overlay whose strength grows with the damage, and an arrow
	/// on screen points towards the attacker as seen from the camera. Both fade out over fadeTime.
	/// Hits without an attacker (spikes) show only the overlay.
	/// </summary>
	public abstract class CPainHudBase : CMonoBehaviour
	{
		[SerializeField]
		[Tooltip("Povinne. Cerveny prekryv obrazovky")]
		private Image painOverlay;

		[SerializeField]
		[Tooltip("Povinne. Sipka ukazujici smer, odkud prisel utok")]
		private Image directionArrow;

		[SerializeField]
		[Tooltip("Nejvyssi pruhlednost prekryvu")]
		private float maxOverlayAlpha = 0.6f;

		[SerializeField]
		[Tooltip("Damage, ktery zobrazi bolest naplno")]
		private int fullPainDamage = 20;

		[SerializeField]
		[Tooltip("Pocet sekund, za ktery bolest zmizi z plne sily")]
		private float fadeTime = 1.5f;

		/// <summary>
		/// 0 (nothing shown) to 1 (full pain).
		/// </summary>
		private float intensity;

		private Transform attacker;
		private Vector3 attackerPosition;
		private bool hasDirection;

		/// <summary>
		/// Starts hidden. Not virtual: a subclass hides it and calls it through base.Awake().
		/// </summary>
		protected void Awake()
		{
			HudDamageStop();
		}

		/// <summary>
		/// The camera the arrow direction is measured from.
		/// </summary>
		protected abstract Transform GetCameraTransform();

		/// <summary>
		/// Adds pain for one hit: pDamage / fullPainDamage of full strength (at most full). A null
		/// attacker shows no arrow; otherwise the arrow follows the attacker while it lives and then
		/// points at where it was last.
		/// </summary>
		public void HudDamageApply(Transform pAttacker, int pDamage)
		{
			intensity = Mathf.Clamp(intensity + (float)pDamage / fullPainDamage, 0f, 1f);

			attacker = pAttacker;
			hasDirection = pAttacker != null;
			if (hasDirection) attackerPosition = pAttacker.position;

			painOverlay.gameObject.SetActive(intensity > 0f);
			directionArrow.gameObject.SetActive(hasDirection && intensity > 0f);
			Refresh();
		}

		/// <summary>
		/// Clears all pain at once (respawn).
		/// </summary>
		public void HudDamageStop()
		{
			intensity = 0f;
			attacker = null;
			hasDirection = false;
			painOverlay.gameObject.SetActive(false);
			directionArrow.gameObject.SetActive(false);
		}

		protected void Update()
		{
			if (intensity <= 0f) return;

			intensity -= Time.deltaTime / fadeTime;
			if (intensity <= 0f)
			{
				HudDamageStop();
				return;
			}

			Refresh();
		}

		private void Refresh()
		{
			Color overlayColor = painOverlay.color;
			overlayColor.a = intensity * maxOverlayAlpha;
			painOverlay.color = overlayColor;

			if (!hasDirection) return;

			if (attacker != null) attackerPosition = attacker.position;

			// Yaw of the attacker seen from the camera minus the camera's own yaw: 0 is straight
			// ahead, 90 to the right. Screen rotation is counter-clockwise, so the arrow turns by
			// the negative angle (an attacker on the right turns the arrow to point right).
			Transform cameraTransform = GetCameraTransform();
			Vector3 toAttacker = attackerPosition - cameraTransform.position;
			float attackerYaw = Mathf.Atan2(toAttacker.x, toAttacker.z) * Mathf.Rad2Deg;
			float angle = attackerYaw - cameraTransform.eulerAngles.y;
			directionArrow.rectTransform.localEulerAngles = new Vector3(0f, 0f, -angle);

			Color arrowColor = directionArrow.color;
			arrowColor.a = intensity;
			directionArrow.color = arrowColor;
		}
	}
}
