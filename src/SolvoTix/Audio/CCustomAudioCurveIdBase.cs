using UnityEngine;

namespace SolvoTix.Audio
{
	/// <summary>
	/// Template of a 3D roll-off: sits on an object whose AudioSource holds the roll-off settings;
	/// sounds whose clip names this curve id get those settings when they play in 3D.
	/// </summary>
	public abstract class CCustomAudioCurveIdBase : MonoBehaviour
	{
		/// <summary>
		/// Curve id (the game curve enum value as int).
		/// </summary>
		public abstract int GetCurveId();

		/// <summary>
		/// Copies the template AudioSource's roll-off settings to pSource.
		/// </summary>
		public void ApplyTo(AudioSource pSource)
		{
			AudioSource t_Template = GetComponent<AudioSource>();
			if(t_Template == null)
			{
				return;
			}
			pSource.rolloffMode = t_Template.rolloffMode;
			pSource.minDistance = t_Template.minDistance;
			pSource.maxDistance = t_Template.maxDistance;
		}
	}
}
