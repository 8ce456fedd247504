using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Pulses the object's scale while enabled (a hint on a button or arrow). Disabling freezes the
	/// pulse where it is; <see cref="StopPulse"/> puts the original scale back.
	/// </summary>
	public class CScaleAnimationComponent : MonoBehaviour
	{
		[SerializeField, Tooltip("O kolik se meritko zvetsi v nejvetsim bode pulsu (0.1 = o 10 %)")]
		private float pulseAmount = 0.1f;

		[SerializeField, Tooltip("Delka jednoho pulsu v sekundach")]
		private float pulsePeriod = 1f;

		private Vector3 originalScale;
		private bool originalScaleKnown;
		private float pulseTime;

		private void OnEnable()
		{
			if(!originalScaleKnown)
			{
				originalScale = transform.localScale;
				originalScaleKnown = true;
			}
		}

		private void Update()
		{
			if(pulsePeriod <= 0f)
			{
				return;
			}
			pulseTime += Time.deltaTime;
			// 0 at the start of a pulse, 1 at its middle, back to 0 at its end.
			float t_Phase = 0.5f - 0.5f * Mathf.Cos(pulseTime / pulsePeriod * 2f * Mathf.PI);
			transform.localScale = originalScale * (1f + pulseAmount * t_Phase);
		}

		/// <summary>
		/// Ends the pulse: the original scale is restored and the next pulse starts from it.
		/// </summary>
		public void StopPulse()
		{
			if(originalScaleKnown)
			{
				transform.localScale = originalScale;
			}
			pulseTime = 0f;
		}
	}
}
