using System;
using UnityEngine;

namespace SolvoTix.Mobile
{
	/// <summary>
	/// Follows the finger that builds, attacks and looks around: when it went down, how long it has
	/// been held, whether it moved, and whether it ended as a tap. Updated once a frame from
	/// Input.touches by CFirstPersonController.
	/// </summary>
	[Serializable]
	public class CTouchController
	{
		[Tooltip("Od kolika sekund je dotek drzeni")]
		public float holdTime = 0.7f;
		[Tooltip("Od kolika pixelu se dotek povazuje za posunuty")]
		public float moveThreshold = 10f;

		private int fingerId = -1;
		private Vector2 startPosition;
		private bool hasLastTouchPosition;
		private Vector3 lastTouchPositionValue;

		/// <summary>A finger is down.</summary>
		public bool isAnyTouch { get; private set; }
		/// <summary>True in the frame an unmoved touch ends.</summary>
		public bool isTap { get; private set; }
		/// <summary>An unmoved touch has been held for holdTime or longer.</summary>
		public bool isHold { get; private set; }
		/// <summary>The current (or just ended) touch became a hold at some point.</summary>
		public bool wasHold { get; private set; }
		/// <summary>The current (or just ended) touch moved farther than moveThreshold.</summary>
		public bool hasMoved { get; private set; }
		/// <summary>Set by the hand when it used the single early tap of this touch; cleared on each new touch.</summary>
		public bool firstTap { get; set; }
		/// <summary>Seconds since the touch began (in the frame it ends: its whole length).</summary>
		public float timeFromStart { get; private set; }
		/// <summary>Movement of the finger in this frame, in pixels (drives the view).</summary>
		public Vector2 deltaPosition { get; private set; }

		/// <summary>Screen point of the finger, kept after it lifts; the screen centre before any touch.</summary>
		public Vector3 lastTouchPosition
		{
			get
			{
				return hasLastTouchPosition ? lastTouchPositionValue : new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
			}
		}

		/// <summary>Reads this frame's touches.</summary>
		public void UpdateTouches()
		{
			isTap = false;
			deltaPosition = Vector2.zero;

			if (fingerId >= 0)
			{
				Touch touch;
				if (!FindTouch(fingerId, out touch))
				{
					// The finger vanished without an end phase: drop it, no tap.
					EndTouch(false);
					return;
				}

				timeFromStart += Time.deltaTime;
				Follow(touch);
				return;
			}

			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase != TouchPhase.Began)
				{
					continue;
				}

				fingerId = touch.fingerId;
				startPosition = touch.position;
				timeFromStart = 0f;
				hasMoved = false;
				wasHold = false;
				isHold = false;
				firstTap = false;
				isAnyTouch = true;
				Follow(touch);
				return;
			}
		}

		/// <summary>Forgets the current touch, e.g. when movement is switched off.</summary>
		public void Reset()
		{
			fingerId = -1;
			isAnyTouch = false;
			isTap = false;
			isHold = false;
			wasHold = false;
			hasMoved = false;
			firstTap = false;
			timeFromStart = 0f;
			deltaPosition = Vector2.zero;
		}

		private void Follow(Touch pTouch)
		{
			hasLastTouchPosition = true;
			lastTouchPositionValue = new Vector3(pTouch.position.x, pTouch.position.y, 0f);
			if (pTouch.phase != TouchPhase.Began)
			{
				deltaPosition = pTouch.deltaPosition;
			}

			if ((pTouch.position - startPosition).magnitude > moveThreshold)
			{
				hasMoved = true;
			}

			isHold = !hasMoved && timeFromStart >= holdTime;
			if (isHold)
			{
				wasHold = true;
			}

			if (pTouch.phase == TouchPhase.Ended || pTouch.phase == TouchPhase.Canceled)
			{
				EndTouch(pTouch.phase == TouchPhase.Ended && !hasMoved);
			}
		}

		private void EndTouch(bool pTap)
		{
			fingerId = -1;
			isAnyTouch = false;
			isHold = false;
			isTap = pTap;
		}

		private static bool FindTouch(int pFingerId, out Touch pTouch)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				pTouch = Input.GetTouch(i);
				if (pTouch.fingerId == pFingerId)
				{
					return true;
				}
			}

			pTouch = default(Touch);
			return false;
		}
	}
}
