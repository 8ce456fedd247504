using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix.Audio
{
	/// <summary>
	/// Plays registered sounds on given AudioSources and music on its own source.
	/// Sounds are registered by (category, id); music assets and roll-off templates are assigned in
	/// the inspector. Pausing pauses every sound it started that is playing; music keeps playing.
	/// </summary>
	public abstract class CSoundManagerBase : MonoBehaviour
	{
		#region Variables

		/// <summary>
		/// Quietest level in decibels; linear 0 maps to it.
		/// </summary>
		public const float MIN_DECIBELS = -80f;

		[SerializeField, Tooltip("Hudebni stopy")]
		private CAudioMusicClipBase[] musics;

		[SerializeField, Tooltip("Vzory 3D utlumu podle id krivky")]
		private CCustomAudioCurveIdBase[] customCurves;

		private readonly Dictionary<int, Dictionary<int, CAudioClipBase>> clips = new Dictionary<int, Dictionary<int, CAudioClipBase>>(new IntDictionaryComparer());

		/// <summary>
		/// Every source a sound was played on (for pausing).
		/// </summary>
		private readonly List<AudioSource> usedSources = new List<AudioSource>();

		/// <summary>
		/// Sources paused by PauseAllSounds.
		/// </summary>
		private readonly List<AudioSource> pausedSources = new List<AudioSource>();

		private AudioSource musicSource;
		private int currentMusicId;
		private bool musicPlaying;

		#endregion

		#region Sounds

		/// <summary>
		/// Registers a sound under its category and id; a later sound with the same key replaces it.
		/// </summary>
		public void RegisterClip(CAudioClipBase pClip)
		{
			if(pClip == null)
			{
				Debug.LogWarning("CSoundManager: clip to register is not assigned", this);
				return;
			}
			Dictionary<int, CAudioClipBase> t_Category;
			if(!clips.TryGetValue(pClip.GetCategory(), out t_Category))
			{
				t_Category = new Dictionary<int, CAudioClipBase>(new IntDictionaryComparer());
				clips.Add(pClip.GetCategory(), t_Category);
			}
			t_Category[pClip.GetId()] = pClip;
		}

		/// <summary>
		/// Sets pSource up for the sound registered under (pCategoryId, pId) and plays it.
		/// A sound that is not registered is logged and not played.
		/// </summary>
		/// <param name="pSource">Source to play on.</param>
		/// <param name="pCategoryId">Sound category.</param>
		/// <param name="pId">Sound id within the category.</param>
		/// <param name="pIs2D">Play without position (true) or in 3D with the sound's roll-off.</param>
		/// <param name="pLoop">Loop the sound.</param>
		public void PlaySound(AudioSource pSource, int pCategoryId, int pId, bool pIs2D, bool pLoop)
		{
			CAudioClipBase t_Clip = GetClip(pCategoryId, pId);
			if(t_Clip == null)
			{
				Debug.LogWarning("CSoundManager: no sound registered for category " + pCategoryId + ", id " + pId, this);
				return;
			}

			pSource.clip = t_Clip.Clip;
			pSource.volume = t_Clip.Volume;
			pSource.pitch = t_Clip.Pitch;
			pSource.loop = pLoop;
			pSource.spatialBlend = pIs2D ? 0f : 1f;
			if(!pIs2D)
			{
				CCustomAudioCurveIdBase t_Curve = GetCurve(t_Clip.CustomCurveId);
				if(t_Curve != null)
				{
					t_Curve.ApplyTo(pSource);
				}
			}

			// A source taken over while paused is playing again, so it is no longer held paused.
			pausedSources.Remove(pSource);
			if(!usedSources.Contains(pSource))
			{
				usedSources.Add(pSource);
			}
			pSource.Play();
		}

		/// <summary>
		/// Pauses every sound this manager started that is playing.
		/// </summary>
		public void PauseAllSounds()
		{
			for(int i = usedSources.Count - 1; i >= 0; i--)
			{
				AudioSource t_Source = usedSources[i];
				if(t_Source == null)
				{
					usedSources.RemoveAt(i);
					continue;
				}
				if(t_Source.isPlaying)
				{
					t_Source.Pause();
					if(!pausedSources.Contains(t_Source))
					{
						pausedSources.Add(t_Source);
					}
				}
			}
		}

		/// <summary>
		/// Resumes the sounds paused by <see cref="PauseAllSounds"/>.
		/// </summary>
		public void ResumeAllSounds()
		{
			for(int i = 0; i < pausedSources.Count; i++)
			{
				if(pausedSources[i] != null)
				{
					pausedSources[i].UnPause();
				}
			}
			pausedSources.Clear();
		}

		#endregion

		#region Music

		/// <summary>
		/// Plays the music asset with that id, looping; the track already playing is left running.
		/// An unknown id is logged and the current music kept.
		/// </summary>
		public void PlayMusic(int pMusicId)
		{
			// The music source loops and only StopMusic stops it, so the same track is left running.
			if(musicPlaying && currentMusicId == pMusicId && musicSource != null)
			{
				return;
			}

			CAudioMusicClipBase t_Music = GetMusic(pMusicId);
			if(t_Music == null)
			{
				Debug.LogWarning("CSoundManager: no music with id " + pMusicId, this);
				return;
			}

			if(musicSource == null)
			{
				musicSource = gameObject.AddComponent<AudioSource>();
			}
			musicSource.Stop();
			musicSource.clip = t_Music.Clip;
			musicSource.volume = t_Music.Volume;
			musicSource.pitch = 1f;
			musicSource.loop = true;
			musicSource.spatialBlend = 0f;
			musicSource.Play();

			currentMusicId = pMusicId;
			musicPlaying = true;
		}

		/// <summary>
		/// Stops the music.
		/// </summary>
		public void StopMusic()
		{
			if(musicSource != null)
			{
				musicSource.Stop();
			}
			musicPlaying = false;
		}

		#endregion

		#region Volume conversion

		/// <summary>
		/// Decibels to a linear level: 10^(dB/20); MIN_DECIBELS or less gives 0.
		/// </summary>
		public static float DecibelsToLinear(float pDecibels)
		{
			if(pDecibels <= MIN_DECIBELS)
			{
				return 0f;
			}
			return (float)System.Math.Pow(10.0, pDecibels / 20.0);
		}

		/// <summary>
		/// A linear level to decibels: 20·log10(level), at least MIN_DECIBELS (level 0 gives it).
		/// </summary>
		public static float LinearToDecibels(float pLinear)
		{
			if(pLinear <= 0f)
			{
				return MIN_DECIBELS;
			}
			float t_Decibels = (float)(20.0 * System.Math.Log10(pLinear));
			return t_Decibels < MIN_DECIBELS ? MIN_DECIBELS : t_Decibels;
		}

		#endregion

		#region Private

		private CAudioClipBase GetClip(int pCategoryId, int pId)
		{
			Dictionary<int, CAudioClipBase> t_Category;
			CAudioClipBase t_Clip;
			if(clips.TryGetValue(pCategoryId, out t_Category) && t_Category.TryGetValue(pId, out t_Clip))
			{
				return t_Clip;
			}
			return null;
		}

		private CAudioMusicClipBase GetMusic(int pMusicId)
		{
			if(musics == null)
			{
				return null;
			}
			for(int i = 0; i < musics.Length; i++)
			{
				if(musics[i] != null && musics[i].GetMusicId() == pMusicId)
				{
					return musics[i];
				}
			}
			return null;
		}

		private CCustomAudioCurveIdBase GetCurve(int pCurveId)
		{
			if(customCurves == null)
			{
				return null;
			}
			for(int i = 0; i < customCurves.Length; i++)
			{
				if(customCurves[i] != null && customCurves[i].GetCurveId() == pCurveId)
				{
					return customCurves[i];
				}
			}
			return null;
		}

		#endregion
	}
}
