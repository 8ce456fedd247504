// Stand-in for UnityEngine's yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the objects a coroutine can yield to wait.</summary>
	public partial class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yield it from another coroutine to wait until it ends.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoot;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone;

		// Current wait (set from the last yielded value).
		internal int mResumeFrame;
		internal float mResumeTime = float.NegativeInfinity;
		internal bool mWaitEndOfFrame;
		internal Coroutine mWaitCoroutine;
		internal AsyncOperation mWaitOperation;
		internal int mLastStepFrame = -1;

		internal Coroutine()
		{
		}
	}

	/// <summary>Suspends a coroutine for the given seconds of scaled game time.</summary>
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float pSeconds)
		{
			mSeconds = pSeconds;
		}
	}

	/// <summary>Resumes a coroutine at the end of the frame (after LateUpdate).</summary>
	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Base of custom waits: the coroutine waits while keepWaiting is true (checked once per frame). Being an
	/// IEnumerator, it is run like a nested coroutine.
	/// </summary>
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	/// <summary>An operation that finishes later; yield it to wait for isDone.</summary>
	public partial class AsyncOperation : YieldInstruction
	{
		private bool mIsDone;

		/// <summary>True once finished.</summary>
		public bool isDone
		{
			get { return mIsDone; }
		}
	}
}
