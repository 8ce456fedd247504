using System;
using System.Collections;
using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Delayed and repeating calls run as coroutines on a MonoBehaviour. Each Timer returns the
	/// started IEnumerator, so the caller can stop it with StopCoroutine; like any coroutine it also
	/// stops when the behaviour's GameObject is deactivated or destroyed.
	/// </summary>
	public static class CTimerExtensionsForMonoBehaviour
	{
		/// <summary>
		/// Calls pAction once, pDelay seconds from now (at once when pDelay is 0 or less).
		/// </summary>
		/// <param name="pBehaviour">Behaviour that runs the coroutine.</param>
		/// <param name="pAction">Action to call.</param>
		/// <param name="pDelay">Seconds to wait.</param>
		/// <param name="pIgnoreTimeScale">Count unscaled time, so Time.timeScale does not stretch the wait.</param>
		/// <returns>The running coroutine, for StopCoroutine.</returns>
		public static IEnumerator Timer(this MonoBehaviour pBehaviour, Action pAction, float pDelay, bool pIgnoreTimeScale = false)
		{
			IEnumerator t_Routine = OneShot(pAction, pDelay, pIgnoreTimeScale);
			pBehaviour.StartCoroutine(t_Routine);
			return t_Routine;
		}

		/// <summary>
		/// Calls pAction after pFirstDelay seconds and then every pRepeatEvery seconds until the
		/// coroutine is stopped.
		/// </summary>
		/// <param name="pBehaviour">Behaviour that runs the coroutine.</param>
		/// <param name="pAction">Action to call.</param>
		/// <param name="pFirstDelay">Seconds before the first call (0: at once).</param>
		/// <param name="pRepeatEvery">Seconds between calls (0 or less: every frame).</param>
		/// <param name="pIgnoreTimeScale">Count unscaled time, so Time.timeScale does not stretch the waits.</param>
		/// <returns>The running coroutine, for StopCoroutine.</returns>
		public static IEnumerator Timer(this MonoBehaviour pBehaviour, Action pAction, float pFirstDelay, float pRepeatEvery, bool pIgnoreTimeScale = false)
		{
			IEnumerator t_Routine = Repeating(pAction, pFirstDelay, pRepeatEvery, pIgnoreTimeScale);
			pBehaviour.StartCoroutine(t_Routine);
			return t_Routine;
		}

		private static IEnumerator OneShot(Action pAction, float pDelay, bool pIgnoreTimeScale)
		{
			if(pDelay > 0f)
			{
				yield return Wait(pDelay, pIgnoreTimeScale);
			}
			pAction();
		}

		private static IEnumerator Repeating(Action pAction, float pFirstDelay, float pRepeatEvery, bool pIgnoreTimeScale)
		{
			if(pFirstDelay > 0f)
			{
				yield return Wait(pFirstDelay, pIgnoreTimeScale);
			}
			while(true)
			{
				pAction();
				if(pRepeatEvery > 0f)
				{
					yield return Wait(pRepeatEvery, pIgnoreTimeScale);
				}
				else
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Waits pSeconds of scaled game time, or of unscaled time when asked.
		/// </summary>
		private static IEnumerator Wait(float pSeconds, bool pIgnoreTimeScale)
		{
			if(!pIgnoreTimeScale)
			{
				yield return new WaitForSeconds(pSeconds);
				yield break;
			}

			float t_End = Time.unscaledTime + pSeconds;
			while(Time.unscaledTime < t_End)
			{
				yield return null;
			}
		}
	}
}
