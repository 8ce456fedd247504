// Stand-in for UnityEngine.Component and Behaviour: the link to the GameObject, component lookups and the enable/disable lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of everything attached to a GameObject.</summary>
	public partial class Component : Object
	{
		[NonSerialized]
		internal GameObject mGameObject;
		/// <summary>Awake has been delivered (the object was active in the scene once).</summary>
		[NonSerialized]
		internal bool mAwoken;
		/// <summary>OnEnable (and OnEngineEnable) has been delivered and OnDisable not yet.</summary>
		[NonSerialized]
		internal bool mLive;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject == null ? null : mGameObject.mTransform; }
		}

		internal override string GetObjectName()
		{
			return mGameObject == null ? base.GetObjectName() : mGameObject.name;
		}

		internal override void SetObjectName(string pName)
		{
			if (mGameObject == null)
			{
				base.SetObjectName(pName);
			}
			else
			{
				mGameObject.name = pName;
			}
		}

		public bool CompareTag(string pTag)
		{
			return mGameObject.CompareTag(pTag);
		}

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(false); }

		/// <summary>Whether the component itself is switched on (Behaviour.enabled; engine components with their own flag override this).</summary>
		internal virtual bool EngineEnabledSelf
		{
			get { return true; }
		}

		/// <summary>Called by the engine when the component becomes live (object active in the scene, component enabled). Never for prefabs.</summary>
		internal virtual void OnEngineEnable()
		{
		}

		/// <summary>Called by the engine when the component stops being live (deactivated, disabled or destroyed).</summary>
		internal virtual void OnEngineDisable()
		{
		}

		/// <summary>Delivers Awake (MonoBehaviour) once the object is active in the scene.</summary>
		internal virtual void EngineAwake()
		{
		}

		/// <summary>Delivers OnEnable (MonoBehaviour) and then OnEngineEnable.</summary>
		internal virtual void EngineBecameLive()
		{
			OnEngineEnable();
		}

		/// <summary>Delivers OnDisable (MonoBehaviour) and then OnEngineDisable.</summary>
		internal virtual void EngineStoppedLive()
		{
			OnEngineDisable();
		}

		/// <summary>Called when the object goes inactive (MonoBehaviour stops its coroutines).</summary>
		internal virtual void EngineDeactivated()
		{
		}

		/// <summary>
		/// Brings the component's lifecycle in line with its state: Awake on first activation, then OnEnable or
		/// OnDisable when its live state changed. Engine parts call it after changing their own enabled flag.
		/// </summary>
		internal void EngineRefresh()
		{
			if (mGameObject == null || !mGameObject.mInScene || !IsAlive)
			{
				return;
			}
			bool active = mGameObject.activeInHierarchy;
			if (active && !mAwoken)
			{
				mAwoken = true;
				EngineAwake();
				if (!IsAlive || !mGameObject.mInScene)
				{
					return;
				}
				active = mGameObject.activeInHierarchy;
			}
			bool shouldBeLive = active && EngineEnabledSelf;
			if (shouldBeLive && !mLive)
			{
				mLive = true;
				EngineBecameLive();
			}
			else if (!shouldBeLive && mLive)
			{
				mLive = false;
				EngineStoppedLive();
			}
			if (!active)
			{
				EngineDeactivated();
			}
		}
	}

	/// <summary>A component that can be switched on and off; disabled behaviours get no Update.</summary>
	public partial class Behaviour : Component
	{
		[NonSerialized]
		internal bool mEnabled = true;

		/// <summary>Switching it fires OnEnable/OnDisable (when the object is active).</summary>
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
				{
					return;
				}
				mEnabled = value;
				EngineRefresh();
			}
		}

		internal override bool EngineEnabledSelf
		{
			get { return mEnabled; }
		}
	}
}
