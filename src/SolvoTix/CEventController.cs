using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Persistent countdown to an event: the moment the event is due is kept in PlayerPrefs under
	/// <see cref="eventTimeKey"/>, so it survives restarts. The countdown can be paused; while
	/// paused the remaining time stays as it was.
	/// </summary>
	public class CEventController : MonoBehaviour
	{
		#region Variables

		/// <summary>
		/// Seconds from a reset to the event.
		/// </summary>
		[SerializeField, Tooltip("Pocet sekund mezi udalostmi")]
		protected long timeBetweenEvent;

		/// <summary>
		/// PlayerPrefs key of the moment the event is due (Unix seconds, UTC).
		/// </summary>
		protected string eventTimeKey = "CEventControllerEventTime";

		private bool paused;

		/// <summary>
		/// Seconds left when the countdown was paused (-1: nothing was running).
		/// </summary>
		private long pausedRemaining = -1;

		/// <summary>
		/// The running wait for the event (null: none).
		/// </summary>
		private Coroutine waiting;

		#endregion

		#region Public methods

		/// <summary>
		/// Pauses (true) or resumes (false) the countdown at once. Resuming moves the due moment by
		/// the time spent paused.
		/// </summary>
		public void ChangeState(bool pPaused)
		{
			if(paused == pPaused)
			{
				return;
			}

			if(pPaused)
			{
				pausedRemaining = RemainingSeconds;
				paused = true;
			}
			else
			{
				paused = false;
				if(pausedRemaining >= 0)
				{
					SetEventTime(Now + pausedRemaining);
				}
				pausedRemaining = -1;
			}
		}

		/// <summary>
		/// Restarts the countdown from now (timeBetweenEvent seconds) when none is stored yet, or in
		/// any case with pResetAnyway.
		/// </summary>
		public void ResetEventTime(bool pResetAnyway)
		{
			if(!pResetAnyway && HasEventTime)
			{
				return;
			}

			if(paused)
			{
				pausedRemaining = timeBetweenEvent;
			}
			else
			{
				SetEventTime(Now + timeBetweenEvent);
			}
		}

		#endregion

		#region Protected

		/// <summary>
		/// Starts the countdown (held while pPaused) from the stored due moment, or from now when
		/// none is stored; when it is due and not paused, pOnEvent runs once in a frame. A wait
		/// started earlier is replaced.
		/// </summary>
		protected void StartEventTimer(bool pPaused, Action pOnEvent)
		{
			ChangeState(pPaused);
			ResetEventTime(false);
			if(waiting != null)
			{
				StopCoroutine(waiting);
			}
			waiting = StartCoroutine(WaitForEvent(pOnEvent));
		}

		private IEnumerator WaitForEvent(Action pOnEvent)
		{
			while(paused || RemainingSeconds != 0)
			{
				yield return null;
			}
			waiting = null;
			pOnEvent();
		}

		/// <summary>
		/// Seconds left until the event (0 when due; -1 when no countdown is stored).
		/// </summary>
		protected long RemainingSeconds
		{
			get
			{
				if(paused)
				{
					return pausedRemaining;
				}
				long t_EventTime;
				if(!TryGetEventTime(out t_EventTime))
				{
					return -1;
				}
				return Math.Max(0, t_EventTime - Now);
			}
		}

		#endregion

		#region Private

		private static long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
		}

		private bool HasEventTime
		{
			get
			{
				long t_EventTime;
				return (paused && pausedRemaining >= 0) || TryGetEventTime(out t_EventTime);
			}
		}

		private bool TryGetEventTime(out long pEventTime)
		{
			string t_Stored = PlayerPrefs.GetString(eventTimeKey, string.Empty);
			return long.TryParse(t_Stored, NumberStyles.Integer, CultureInfo.InvariantCulture, out pEventTime);
		}

		private void SetEventTime(long pEventTime)
		{
			PlayerPrefs.SetString(eventTimeKey, pEventTime.ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
		}

		#endregion
	}
}
