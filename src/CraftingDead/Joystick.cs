using UnityEngine;

namespace SolvoTix.Mobile
{
	/// <summary>
	/// On-screen movement stick. While a finger holds it, its value (each axis -1..1) drives the
	/// player through CrossPlatformInputManager. The device (or the host) holds and releases it.
	/// </summary>
	public class Joystick : MonoBehaviour
	{
		private bool holded;

		/// <summary>Current deflection; x = left/right, y = forward/back; length at most 1.</summary>
		public Vector2 value { get; private set; }

		/// <summary>True while a finger holds the stick.</summary>
		public bool IsJoystickHolded()
		{
			return holded;
		}

		/// <summary>A finger holds the stick deflected to pValue (clamped to length 1).</summary>
		public void Hold(Vector2 pValue)
		{
			float length = Mathf.Sqrt(pValue.x * pValue.x + pValue.y * pValue.y);
			value = length > 1f ? new Vector2(pValue.x / length, pValue.y / length) : pValue;
			holded = true;
		}

		/// <summary>The finger leaves the stick; it springs back to the centre.</summary>
		public void Release()
		{
			value = Vector2.zero;
			holded = false;
		}

		private void OnEnable()
		{
			CrossPlatformInputManager.Register(this);
		}

		private void OnDisable()
		{
			Release();
			CrossPlatformInputManager.Unregister(this);
		}
	}
}
