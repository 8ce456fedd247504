using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix.Mobile
{
	/// <summary>
	/// Movement axes for the first-person controller. The on-screen joysticks always feed them; on a
	/// hardware platform (not mobile) the W, A, S, D keys feed them too.
	/// </summary>
	public static class CrossPlatformInputManager
	{
		/// <summary>Left/right axis name.</summary>
		public const string C_HORIZONTAL = "Horizontal";
		/// <summary>Forward/back axis name.</summary>
		public const string C_VERTICAL = "Vertical";

		private static readonly List<Joystick> joysticks = new List<Joystick>();

		/// <summary>True while mobile controls are used (set by SetPlatform).</summary>
		public static bool isMobile { get; private set; }

		/// <summary>
		/// Chooses mobile controls (joystick and touches only) or hardware controls (keys as well).
		/// </summary>
		public static void SetPlatform(bool pMobile)
		{
			isMobile = pMobile;
		}

		/// <summary>Value of an axis in -1..1.</summary>
		public static float GetAxis(string pName)
		{
			float value = 0f;
			for (int i = 0; i < joysticks.Count; i++)
			{
				value += pName == C_HORIZONTAL ? joysticks[i].value.x : joysticks[i].value.y;
			}

			if (!isMobile)
			{
				if (pName == C_HORIZONTAL)
				{
					value += (Input.GetKey(KeyCode.D) ? 1f : 0f) - (Input.GetKey(KeyCode.A) ? 1f : 0f);
				}
				else
				{
					value += (Input.GetKey(KeyCode.W) ? 1f : 0f) - (Input.GetKey(KeyCode.S) ? 1f : 0f);
				}
			}

			return Mathf.Clamp(value, -1f, 1f);
		}

		/// <summary>A joystick feeds the axes while it is enabled.</summary>
		internal static void Register(Joystick pJoystick)
		{
			if (!joysticks.Contains(pJoystick))
			{
				joysticks.Add(pJoystick);
			}
		}

		internal static void Unregister(Joystick pJoystick)
		{
			joysticks.Remove(pJoystick);
		}
	}
}
