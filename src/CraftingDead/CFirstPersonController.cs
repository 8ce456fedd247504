using SolvoTix.Mobile;
using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Player input each frame: follows the finger (CTouchController), turns the view from its drag
	/// (CMouseLook) and walks the body (CDFpsController on the same object) from the movement
	/// axes. Disabled while movement is paused.
	/// </summary>
	public class CFirstPersonController : MonoBehaviour
	{
		[Tooltip("Rychlost chuze")]
		[SerializeField]
		private float walkSpeed = 4.3f;
		[Tooltip("Rychlost letu")]
		[SerializeField]
		private float flySpeed = 8f;
		[Tooltip("Kamera hrace (jinak Camera.main)")]
		[SerializeField]
		private Transform cameraTransform;

		/// <summary>View rotation and its sensitivity.</summary>
		public CMouseLook m_MouseLook = new CMouseLook();
		/// <summary>State of the building/looking finger, read by CHandPicker.</summary>
		public CTouchController touchController = new CTouchController();

		private CDFpsController body;
		private bool flyMode;

		private CDFpsController fpsController
		{
			get
			{
				if (body == null)
				{
					body = GetComponent<CDFpsController>();
					if (body == null)
					{
						body = gameObject.AddComponent<CDFpsController>();
					}
				}
				return body;
			}
		}

		/// <summary>Fly mode: no gravity, and moving follows the camera up and down.</summary>
		public void TurnFlyMode(bool pFlyMode)
		{
			flyMode = pFlyMode;
			fpsController.SetFlyMode(pFlyMode);
		}

		private void Update()
		{
			if (cameraTransform == null)
			{
				cameraTransform = Camera.main.transform;
			}

			touchController.UpdateTouches();
			if (touchController.isAnyTouch && touchController.hasMoved)
			{
				m_MouseLook.LookRotation(transform, cameraTransform, touchController.deltaPosition);
			}

			float horizontal = CrossPlatformInputManager.GetAxis(CrossPlatformInputManager.C_HORIZONTAL);
			float vertical = CrossPlatformInputManager.GetAxis(CrossPlatformInputManager.C_VERTICAL);
			if (horizontal == 0f && vertical == 0f)
			{
				return;
			}

			Vector3 forward = flyMode ? cameraTransform.forward : transform.forward;
			Vector3 right = flyMode ? cameraTransform.right : transform.right;
			if (!flyMode)
			{
				forward.y = 0f;
				right.y = 0f;
				forward.Normalize();
				right.Normalize();
			}

			Vector3 direction = forward * vertical + right * horizontal;
			if (direction.sqrMagnitude > 1f)
			{
				direction.Normalize();
			}
			fpsController.Move(direction * (flyMode ? flySpeed : walkSpeed) * Time.deltaTime);
		}
	}
}
