// Stand-in for UnityEngine.Animator & co: no animation runs; speed and parameters are kept, every state counts as finished.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// The animation state machine. Nothing is animated headless: speed (default 1) and parameters are stored,
	/// Play switches the current state, and the current state always reports normalizedTime 1 (finished).
	/// </summary>
	public partial class Animator : Behaviour
	{
		private readonly Dictionary<int, float> mFloats = new Dictionary<int, float>();
		private readonly Dictionary<int, bool> mBools = new Dictionary<int, bool>();
		private readonly Dictionary<int, int> mInts = new Dictionary<int, int>();
		private readonly HashSet<int> mTriggers = new HashSet<int>();
		private int mStateHash;

		/// <summary>Playback speed multiplier (the game also scales movement by it).</summary>
		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public bool applyRootMotion { get; set; }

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

		public void SetTrigger(int pId) { mTriggers.Add(pId); }
		public void SetTrigger(string pName) { SetTrigger(StringToHash(pName)); }
		public void ResetTrigger(int pId) { mTriggers.Remove(pId); }
		public void ResetTrigger(string pName) { ResetTrigger(StringToHash(pName)); }
		public void SetBool(int pId, bool pValue) { mBools[pId] = pValue; }
		public void SetBool(string pName, bool pValue) { SetBool(StringToHash(pName), pValue); }
		public bool GetBool(int pId) { bool v; return mBools.TryGetValue(pId, out v) && v; }
		public bool GetBool(string pName) { return GetBool(StringToHash(pName)); }
		public void SetFloat(int pId, float pValue) { mFloats[pId] = pValue; }
		public void SetFloat(string pName, float pValue) { SetFloat(StringToHash(pName), pValue); }
		public float GetFloat(int pId) { float v; return mFloats.TryGetValue(pId, out v) ? v : 0f; }
		public float GetFloat(string pName) { return GetFloat(StringToHash(pName)); }
		public void SetInteger(int pId, int pValue) { mInts[pId] = pValue; }
		public void SetInteger(string pName, int pValue) { SetInteger(StringToHash(pName), pValue); }
		public int GetInteger(int pId) { int v; return mInts.TryGetValue(pId, out v) ? v : 0; }
		public int GetInteger(string pName) { return GetInteger(StringToHash(pName)); }

		/// <summary>Switches the current state (it is finished at once: nothing is animated).</summary>
		public void Play(int pStateNameHash, int pLayer, float pNormalizedTime)
		{
			mStateHash = pStateNameHash;
		}

		public void Play(int pStateNameHash)
		{
			Play(pStateNameHash, -1, 0f);
		}

		public void Play(int pStateNameHash, int pLayer)
		{
			Play(pStateNameHash, pLayer, 0f);
		}

		public void Play(string pStateName)
		{
			Play(StringToHash(pStateName), -1, 0f);
		}

		public void Play(string pStateName, int pLayer)
		{
			Play(StringToHash(pStateName), pLayer, 0f);
		}

		public void Play(string pStateName, int pLayer, float pNormalizedTime)
		{
			Play(StringToHash(pStateName), pLayer, pNormalizedTime);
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

		public int fullPathHash
		{
			get { return mHash; }
		}

		/// <summary>Progress of the state: 1 and above means finished.</summary>
		public float normalizedTime
		{
			get { return mNormalizedTime; }
		}

		public float length
		{
			get { return 0f; }
		}

		public bool IsName(string pName)
		{
			return Animator.StringToHash(pName) == mHash;
		}
	}

	/// <summary>A controller asset an Animator runs.</summary>
	public partial class RuntimeAnimatorController : Object
	{
	}

	/// <summary>A controller that replaces clips of another (asset only headless).</summary>
	public partial class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}

	/// <summary>An animation asset.</summary>
	public partial class AnimationClip : Object
	{
		public float length { get; set; }
	}
}
