// Stand-in for UnityEngine.MonoBehaviour: script messages found by reflection, and coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of the game's scripts. The engine calls Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
	/// OnDisable and OnDestroy by name (any access level, base classes included), as Unity does.
	/// </summary>
	public partial class MonoBehaviour : Behaviour
	{
		/// <summary>Start has been delivered.</summary>
		[NonSerialized]
		internal bool mStarted;
		/// <summary>Registered in the host's behaviour list.</summary>
		[NonSerialized]
		internal bool mRegistered;
		/// <summary>FixedUpdate, Update and LateUpdate of this type (null when absent), looked up once.</summary>
		[NonSerialized]
		internal MethodInfo[] mLoopMethods;

		/// <summary>Awake, then OnApplicationPause(false), which Unity sends every behaviour just after Awake.</summary>
		internal override void EngineAwake()
		{
			EngineHost.CallMessage(this, "Awake");
			EngineHost.CallMessage(this, "OnApplicationPause", false);
		}

		internal override void EngineBecameLive()
		{
			EngineHost.CallMessage(this, "OnEnable");
			if (!mStarted)
			{
				EngineHost.QueueStart(this);
			}
			OnEngineEnable();
		}

		internal override void EngineStoppedLive()
		{
			EngineHost.CallMessage(this, "OnDisable");
			OnEngineDisable();
		}

		internal override void EngineDeactivated()
		{
			EngineHost.StopCoroutinesOf(this, null);
		}

		/// <summary>Starts a coroutine: it runs at once up to its first yield, then resumes each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator pRoutine)
		{
			if (pRoutine == null)
			{
				Debug.LogError("Coroutine routine is null");
				return null;
			}
			if (!IsAlive || mGameObject == null || !mGameObject.mInScene || !mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartRoutine(this, pRoutine, null);
		}

		/// <summary>Stops the coroutine started from this very IEnumerator.</summary>
		public void StopCoroutine(IEnumerator pRoutine)
		{
			if (pRoutine != null)
			{
				EngineHost.StopCoroutinesOf(this, c => ReferenceEquals(c.mRoot, pRoutine));
			}
		}

		public void StopCoroutine(Coroutine pRoutine)
		{
			if (pRoutine != null)
			{
				pRoutine.mDone = true;
			}
		}
	}

	/// <summary>Base of ScriptableObject assets (made by CreateInstance or loaded by Resources.Load).</summary>
	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>Creates the asset and calls its Awake and OnEnable, as Unity does.</summary>
		public static ScriptableObject CreateInstance(Type pType)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(pType, true);
			so.SendLoadMessages();
			return so;
		}

		/// <summary>Awake then OnEnable, as Unity sends them to a new or loaded asset (after its fields are set).</summary>
		internal void SendLoadMessages()
		{
			EngineHost.CallMessage(this, "Awake");
			EngineHost.CallMessage(this, "OnEnable");
		}
	}
}
