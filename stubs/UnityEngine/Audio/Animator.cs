// Stand-in for UnityEngine.Animator & co: nothing is drawn; a trigger the controller knows plays its clip on game
// time and fires the clip's animation events (SendMessage to the object's behaviours); every state counts as finished.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// The animation state machine. Nothing is drawn headless: speed (default 1) and triggers are stored, a trigger
	/// that leads to a clip of the controller plays it (consuming the trigger) and fires its events on time, Play
	/// switches the current state, and the current state always reports normalizedTime 1 (finished).
	/// </summary>
	public partial class Animator : Behaviour
	{
		private static readonly List<Animator> sPlaying = new List<Animator>();
		private readonly HashSet<int> mTriggers = new HashSet<int>();
		private int mStateHash;
		private AnimationClip mClip;
		private float mClipTime;

		/// <summary>Playback speed multiplier (the game also scales movement by it).</summary>
		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>Stable hash of a state or parameter name (CRC-32 of its UTF-8 bytes).</summary>
		public static int StringToHash(string pName)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(pName ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
				}
			}
			return (int)(crc ^ 0xFFFFFFFFu);
		}

		/// <summary>
		/// Sets the trigger; one the controller leads to a clip from starts that clip at once, another leads out of a
		/// looping one when its round ends (its exit time) unless it is reset before. A looping state's own trigger
		/// does not restart it.
		/// </summary>
		public void SetTrigger(int pId)
		{
			AnimationClip clip = runtimeAnimatorController == null ? null : runtimeAnimatorController.ClipFor(pId);
			if (clip == null)
			{
				mTriggers.Add(pId);
				return;
			}
			mTriggers.Remove(pId);
			if (clip == mClip && clip.isLooping)
			{
				return;
			}
			mClip = clip;
			mClipTime = 0f;
			if (!sPlaying.Contains(this))
			{
				sPlaying.Add(this);
			}
			EngineHost.FrameUpdated -= Animate;
			EngineHost.FrameUpdated += Animate;
			EngineHost.Resetting -= StopAll;
			EngineHost.Resetting += StopAll;
		}

		/// <summary>
		/// Advances the playing clips by the frame's time (times speed) and sends each event whose time was passed to
		/// the behaviours of the animator's object. A clip ends at its length; an inactive or destroyed animator stops.
		/// </summary>
		private static void Animate(float pDeltaTime)
		{
			foreach (Animator animator in sPlaying.ToArray())
			{
				AnimationClip clip = animator.mClip;
				if (!animator.IsAlive || !animator.enabled || !animator.gameObject.activeInHierarchy || clip == null)
				{
					animator.mClip = null;
					sPlaying.Remove(animator);
					continue;
				}
				float to = animator.mClipTime + pDeltaTime * animator.speed;
				Fire(animator, clip, animator.mClipTime, to);
				animator.mClipTime = to;
				if (to >= clip.length && animator.mClip == clip)
				{
					if (clip.isLooping && clip.length > 0f && animator.mTriggers.Count == 0)
					{
						// A looping state starts over and stays until a trigger leads out of it.
						animator.mClipTime = to - clip.length;
						Fire(animator, clip, 0f, animator.mClipTime);
					}
					else
					{
						// A pending trigger leads out (and is used up).
						animator.mTriggers.Clear();
						animator.mClip = null;
						sPlaying.Remove(animator);
					}
				}
			}
		}

		/// <summary>Sends the events of pClip from pFrom up to pTo (up to its end included once pTo reaches it).</summary>
		private static void Fire(Animator pAnimator, AnimationClip pClip, float pFrom, float pTo)
		{
			foreach (AnimationEvent clipEvent in pClip.events)
			{
				if (clipEvent.time >= pFrom && (clipEvent.time < pTo || (pTo >= pClip.length && clipEvent.time <= pClip.length)) && pAnimator.mClip == pClip)
				{
					foreach (MonoBehaviour behaviour in pAnimator.gameObject.GetComponents<MonoBehaviour>())
					{
						if (behaviour.enabled)
						{
							EngineHost.CallMessage(behaviour, clipEvent.functionName);
						}
					}
				}
			}
		}

		private static void StopAll()
		{
			sPlaying.Clear();
		}

		public void ResetTrigger(int pId)
		{
			mTriggers.Remove(pId);
		}

		/// <summary>Switches the current state (it is finished at once: nothing is animated).</summary>
		public void Play(int pStateNameHash, int pLayer, float pNormalizedTime)
		{
			mStateHash = pStateNameHash;
		}

		/// <summary>The current state: the last one played, always at normalizedTime 1.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int pLayerIndex)
		{
			return new AnimatorStateInfo(mStateHash, 1f);
		}
	}

	/// <summary>Snapshot of an Animator layer's current state.</summary>
	public partial struct AnimatorStateInfo
	{
		private readonly int mHash;
		private readonly float mNormalizedTime;

		internal AnimatorStateInfo(int pHash, float pNormalizedTime)
		{
			mHash = pHash;
			mNormalizedTime = pNormalizedTime;
		}

		public int shortNameHash
		{
			get { return mHash; }
		}

		/// <summary>Progress of the state: 1 and above means finished.</summary>
		public float normalizedTime
		{
			get { return mNormalizedTime; }
		}
	}

	/// <summary>A controller asset an Animator runs: the clip each trigger leads to (set by the host's prefabs).</summary>
	public partial class RuntimeAnimatorController : Object
	{
		private readonly Dictionary<int, AnimationClip> mClips = new Dictionary<int, AnimationClip>();

		/// <summary>The trigger pTrigger leads to a state that plays pClip.</summary>
		public void AddTransition(string pTrigger, AnimationClip pClip)
		{
			mClips[Animator.StringToHash(pTrigger)] = pClip;
		}

		internal AnimationClip ClipFor(int pTrigger)
		{
			AnimationClip clip;
			return mClips.TryGetValue(pTrigger, out clip) ? clip : null;
		}
	}

	/// <summary>An animation clip: its length in seconds and its events.</summary>
	public partial class AnimationClip : Object
	{
		private readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();

		public float length { get; set; }

		/// <summary>Whether the state of this clip plays it over and over (set with the clip by the host).</summary>
		public bool isLooping { get; set; }

		public AnimationEvent[] events
		{
			get { return mEvents.ToArray(); }
		}

		public void AddEvent(AnimationEvent pEvent)
		{
			mEvents.Add(pEvent);
		}
	}

	/// <summary>A call of a method by name at a time of a clip.</summary>
	public partial class AnimationEvent
	{
		public string functionName { get; set; }

		public float time { get; set; }
	}

	/// <summary>A controller that replaces clips of another (asset only headless).</summary>
	public partial class AnimatorOverrideController : RuntimeAnimatorController
	{
	}
}
