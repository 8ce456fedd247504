// Stands in for the project's sound assets: one clip asset per sound id of the game's sound enums
// and per music track, each with a blank AudioClip named after it.
using System;
using System.Collections.Generic;
using CraftingDead;
using SolvoTix.Audio;
using UnityEngine;
using static Host.CSceneKit;

namespace Host
{
	/// <summary>
	/// Sound clip assets, registered with the sound manager by a CAudioObserver in each scene (as
	/// the scenes hold it), so every PlaySound finds its clip and the stand-in AudioSource logs it.
	/// </summary>
	public static class CSoundAssets
	{
		private static CAudioClipBase[] sClips;
		private static CAudioMusicClipBase[] sMusics;

		/// <summary>
		/// Adds the "AudioObserver" root that registers every sound clip when the scene wakes.
		/// </summary>
		public static void AddObserver()
		{
			GameObject observerObject = Root("AudioObserver");
			var observer = Add<CAudioObserver>(observerObject);
			Set(observer, "clips", Clips);
		}

		/// <summary>All sound clips (others, player, NPC, weapon and ambient sounds).</summary>
		public static CAudioClipBase[] Clips
		{
			get
			{
				if (sClips == null || sClips.Length == 0 || sClips[0] == null)
				{
					var clips = new List<CAudioClipBase>();
					AddClips<COthersSoundClip, EOthersSound>(clips);
					AddClips<CPlayerSoundClip, EPlayerSound>(clips);
					AddClips<CNpcSoundClip, ENpcType>(clips);
					AddClips<CWeaponSoundClip, EWeaponType>(clips);
					AddClips<CAmbientSoundClip, EAmbientSound>(clips);
					sClips = clips.ToArray();
				}
				return sClips;
			}
		}

		/// <summary>One music asset per EMusic track.</summary>
		public static CAudioMusicClipBase[] Musics
		{
			get
			{
				if (sMusics == null || sMusics.Length == 0 || sMusics[0] == null)
				{
					var musics = new List<CAudioMusicClipBase>();
					foreach (EMusic music in Enum.GetValues(typeof(EMusic)))
					{
						var asset = ScriptableObject.CreateInstance<CAudioMusicClip>();
						asset.name = "Music" + music;
						Set(asset, "music", music);
						Set(asset, "clip", Clip("Music" + music));
						musics.Add(asset);
					}
					sMusics = musics.ToArray();
				}
				return sMusics;
			}
		}

		private static void AddClips<TClip, TEnum>(List<CAudioClipBase> pClips) where TClip : CAudioClip where TEnum : struct
		{
			foreach (TEnum id in Enum.GetValues(typeof(TEnum)))
			{
				var asset = ScriptableObject.CreateInstance<TClip>();
				asset.name = typeof(TEnum).Name + "." + id;
				Set(asset, "soundType", id);
				Set(asset, "clip", Clip(asset.name));
				pClips.Add(asset);
			}
		}

		private static AudioClip Clip(string pName)
		{
			var clip = new AudioClip();
			clip.name = pName;
			return clip;
		}
	}
}
