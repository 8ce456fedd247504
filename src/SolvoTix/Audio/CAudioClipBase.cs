using UnityEngine;

namespace SolvoTix.Audio
{
	/// <summary>
	/// Sound asset: the clip with its volume and pitch, registered with a sound manager under its
	/// category and id.
	/// </summary>
	public abstract class CAudioClipBase : ScriptableObject
	{
		[SerializeField, Tooltip("Zvuk")]
		private AudioClip clip;

		[SerializeField, Range(0f, 1f), Tooltip("Hlasitost")]
		private float volume = 1f;

		[SerializeField, Tooltip("Vyska tonu")]
		private float pitch = 1f;

		/// <summary>The sound.</summary>
		public AudioClip Clip
		{
			get { return clip; }
			set { clip = value; }
		}

		/// <summary>Playback volume, 0..1.</summary>
		public float Volume
		{
			get { return volume; }
			set { volume = value; }
		}

		/// <summary>Playback pitch (1 = as recorded).</summary>
		public float Pitch
		{
			get { return pitch; }
			set { pitch = value; }
		}

		/// <summary>
		/// Id of the custom roll-off curve used when this sound plays in 3D.
		/// </summary>
		public int CustomCurveId
		{
			get { return GetCustomCurveId(); }
		}

		/// <summary>
		/// The manager this sound plays through.
		/// </summary>
		protected abstract CSoundManagerBase GetManager();

		/// <summary>
		/// The custom roll-off curve id as a plain int.
		/// </summary>
		protected abstract int GetCustomCurveId();

		/// <summary>
		/// Sound id within the category (the game enum value as int).
		/// </summary>
		public abstract int GetId();

		/// <summary>
		/// Sound category (the game category enum value as int).
		/// </summary>
		public abstract int GetCategory();
	}
}
