// Stand-in for UnityEngine.Animator & co: no animation runs; speed and triggers are kept, every state counts as finished.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// The animation state machine. Nothing is animated headless: speed (default 1) and triggers are stored,
	/// Play switches the current state, and the current state always reports normalizedTime 1 (finished).
	/// </summary>
	public partial class Animator : Behaviour
	{
		private readonly HashSet<int> mTriggers = new HashSet<int>();
		private int mStateHash;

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

		/// <summary>Sets the trigger (it stays set until reset; no state machine consumes it).</summary>
		public void SetTrigger(int pId)
		{
			mTriggers.Add(pId);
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

	/// <summary>A controller asset an Animator runs.</summary>
	public partial class RuntimeAnimatorController : Object
	{
	}

	/// <summary>A controller that replaces clips of another (asset only headless).</summary>
	public partial class AnimatorOverrideController : RuntimeAnimatorController
	{
	}
}
