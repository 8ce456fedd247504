using System;
using UnityEngine;

namespace SolvoTix.Mobile
{
	/// <summary>
	/// Turns the body left and right and tilts the camera up and down from a drag on the screen.
	/// </summary>
	[Serializable]
	public class CMouseLook
	{
		/// <summary>Degrees per pixel at sensitivity 1.</summary>
		private const float C_DEGREES_PER_PIXEL = 0.01f;

		[Tooltip("Citlivost otaceni do stran")]
		public float XSensitivity = 15f;
		[Tooltip("Citlivost otaceni nahoru a dolu")]
		public float YSensitivity = 15f;
		[Tooltip("Nejmensi naklon kamery (dolu)")]
		public float MinimumX = -90f;
		[Tooltip("Nejvetsi naklon kamery (nahoru)")]
		public float MaximumX = 90f;
		[Tooltip("Zamknout kurzor behem hry")]
		public bool lockCursor = true;

		/// <summary>
		/// Applies a drag of pDelta pixels: x turns pCharacter around the vertical axis, y tilts
		/// pCamera (clamped). The tilt is read back from the camera each time, so a loaded camera
		/// rotation is kept.
		/// </summary>
		public void LookRotation(Transform pCharacter, Transform pCamera, Vector2 pDelta)
		{
			float yaw = pDelta.x * XSensitivity * C_DEGREES_PER_PIXEL;
			pCharacter.rotation = pCharacter.rotation * Quaternion.Euler(0f, yaw, 0f);

			float pitch = pCamera.localEulerAngles.x;
			if (pitch > 180f)
			{
				pitch -= 360f;
			}
			// Euler x is positive downwards, while the clamp limits are "up" positive.
			float up = Mathf.Clamp(-pitch + pDelta.y * YSensitivity * C_DEGREES_PER_PIXEL, MinimumX, MaximumX);
			pCamera.rotation = pCharacter.rotation * Quaternion.Euler(-up, 0f, 0f);
		}

		/// <summary>Locks and hides the cursor, or frees it.</summary>
		public void SetCursorLock(bool pValue)
		{
			lockCursor = pValue;
			Cursor.lockState = pValue ? CursorLockMode.Locked : CursorLockMode.None;
			Cursor.visible = !pValue;
		}
	}
}
