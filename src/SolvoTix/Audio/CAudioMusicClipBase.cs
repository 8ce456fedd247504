using UnityEngine;

namespace SolvoTix.Audio
{
	/// <summary>
	/// Music asset: a looping track with its volume, found by its music id (no category).
	/// </summary>
	public abstract class CAudioMusicClipBase : ScriptableObject
	{
		[SerializeField, Tooltip("Hudba")]
		private AudioClip clip;

		[SerializeField, Range(0f, 1f), Tooltip("Hlasitost")]
		private float volume = 1f;

		/// <summary>The track.</summary>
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

		/// <summary>
		/// Music id (the game music enum value as int).
		/// </summary>
		public abstract int GetMusicId();
	}
}
