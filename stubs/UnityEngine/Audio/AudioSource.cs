// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: nothing is heard; play/stop calls are logged.
namespace UnityEngine
{
	/// <summary>
	/// A sound emitter. Settings are stored; Play/Stop/Pause/UnPause log "Audio: play &lt;clip&gt;" etc.
	/// isPlaying is always false (a headless sound ends at once), so callers reuse their sources.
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

		/// <summary>Always false: headless sounds end as soon as they start.</summary>
		public bool isPlaying
		{
			get { return false; }
		}

		private static string ClipName(AudioClip pClip)
		{
			return pClip == null ? "<none>" : pClip.name;
		}

		public void Play()
		{
			Debug.Write("", "Audio: play " + ClipName(clip));
		}

		public void Stop()
		{
			Debug.Write("", "Audio: stop " + ClipName(clip));
		}

		public void Pause()
		{
			Debug.Write("", "Audio: pause " + ClipName(clip));
		}

		public void UnPause()
		{
			Debug.Write("", "Audio: unpause " + ClipName(clip));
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
