// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: nothing is heard; play/stop calls are logged.
// A sound counts as playing for one second of game time (looped: until stopped), so pausing finds it.
namespace UnityEngine
{
	/// <summary>
	/// A sound emitter. Settings are stored; Play/Stop/Pause/UnPause log "Audio: play &lt;clip&gt;" etc.
	/// isPlaying is true for C_CLIP_SECONDS of game time after Play (looped: until Stop); Pause keeps
	/// the time left for UnPause.
	/// </summary>
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; } = true;
		/// <summary>0 = 2D, 1 = fully 3D.</summary>
		public float spatialBlend { get; set; }
		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		/// <summary>Game seconds a headless clip lasts (the blank clips have no length).</summary>
		public const float C_CLIP_SECONDS = 1f;

		private float mEndTime = float.NegativeInfinity;
		private float mPausedLeft = -1f;

		/// <summary>A clip was played and has not ended, been stopped or paused.</summary>
		public bool isPlaying
		{
			get { return clip != null && Time.time < mEndTime; }
		}

		private static string ClipName(AudioClip pClip)
		{
			return pClip == null ? "<none>" : pClip.name;
		}

		public void Play()
		{
			Debug.Write("", "Audio: play " + ClipName(clip));
			mEndTime = loop ? float.PositiveInfinity : Time.time + C_CLIP_SECONDS;
			mPausedLeft = -1f;
		}

		public void Stop()
		{
			Debug.Write("", "Audio: stop " + ClipName(clip));
			mEndTime = float.NegativeInfinity;
			mPausedLeft = -1f;
		}

		public void Pause()
		{
			Debug.Write("", "Audio: pause " + ClipName(clip));
			if (isPlaying)
			{
				mPausedLeft = mEndTime - Time.time;
				mEndTime = float.NegativeInfinity;
			}
		}

		public void UnPause()
		{
			Debug.Write("", "Audio: unpause " + ClipName(clip));
			if (mPausedLeft >= 0f)
			{
				mEndTime = Time.time + mPausedLeft;
				mPausedLeft = -1f;
			}
		}

		/// <summary>Plays the clip when the source becomes live with playOnAwake set, as Unity does.</summary>
		internal override void OnEngineEnable()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}
	}

	/// <summary>How a 3D sound fades with distance (stored only).</summary>
	public enum AudioRolloffMode
	{
		Logarithmic = 0
	}

	/// <summary>A sound asset; only its name matters headless.</summary>
	public partial class AudioClip : Object
	{
	}

	/// <summary>The ear of the scene (a camera carries it); nothing to hear headless.</summary>
	public partial class AudioListener : Behaviour
	{
	}
}
