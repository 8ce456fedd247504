// Stand-in for UnityEngine.Object: identity, instance ids, Unity's "fake null", Destroy, Instantiate and the Find calls.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object (or one left over from before EngineHost.Reset) compares
	/// equal to null and converts to false, as in Unity.
	/// </summary>
	public partial class Object
	{
		private static int sNextInstanceId;

		/// <summary>Generation counter: EngineHost.Reset bumps it, which kills every object made before.</summary>
		internal static int sEpoch;

		private int mInstanceId;
		private int mEpoch;
		private string mName = "";

		/// <summary>Set once the object has been destroyed.</summary>
		[NonSerialized]
		internal bool mDestroyed;

		/// <summary>Set while a deferred Destroy is pending, so it is queued once.</summary>
		[NonSerialized]
		internal bool mDestroyQueued;

		public Object()
		{
			InitIdentity();
		}

		/// <summary>Gives the object a fresh instance id in the current generation (also used for clones made without a constructor).</summary>
		internal void InitIdentity()
		{
			mInstanceId = Interlocked.Increment(ref sNextInstanceId);
			mEpoch = sEpoch;
			mDestroyed = false;
			mDestroyQueued = false;
		}

		/// <summary>True while the object exists for the engine: not destroyed and made since the last reset.</summary>
		internal bool IsAlive
		{
			get { return !mDestroyed && mEpoch == sEpoch; }
		}

		/// <summary>Engine flags; stored only.</summary>
		public HideFlags hideFlags { get; set; }

		/// <summary>The object's name (for components: the name of their GameObject).</summary>
		public string name
		{
			get { return GetObjectName(); }
			set { SetObjectName(value); }
		}

		internal virtual string GetObjectName()
		{
			return mName;
		}

		internal virtual void SetObjectName(string pName)
		{
			mName = pName ?? "";
		}

		public override int GetHashCode()
		{
			return mInstanceId;
		}

		public override bool Equals(object pOther)
		{
			Object other = pOther as Object;
			if (pOther != null && other == null)
			{
				return false;
			}
			return CompareObjects(this, other);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		private static bool CompareObjects(Object pA, Object pB)
		{
			bool aNull = ReferenceEquals(pA, null);
			bool bNull = ReferenceEquals(pB, null);
			if (aNull && bNull)
			{
				return true;
			}
			if (bNull)
			{
				return !pA.IsAlive;
			}
			if (aNull)
			{
				return !pB.IsAlive;
			}
			return ReferenceEquals(pA, pB);
		}

		public static bool operator ==(Object pA, Object pB)
		{
			return CompareObjects(pA, pB);
		}

		public static bool operator !=(Object pA, Object pB)
		{
			return !CompareObjects(pA, pB);
		}

		/// <summary>True when the reference is set and the object is alive.</summary>
		public static implicit operator bool(Object pExists)
		{
			return !CompareObjects(pExists, null);
		}

		/// <summary>Destroys the object at the end of the current frame (GameObjects with their whole hierarchy).</summary>
		public static void Destroy(Object pObj)
		{
			Destroy(pObj, 0f);
		}

		/// <summary>Destroys the object at the end of the frame in which pDelay seconds of game time have passed.</summary>
		public static void Destroy(Object pObj, float pDelay)
		{
			if (!pObj)
			{
				return;
			}
			EngineHost.QueueDestroy(pObj, pDelay);
		}

		/// <summary>Keeps the object's root GameObject alive across SceneManager.LoadScene.</summary>
		public static void DontDestroyOnLoad(Object pTarget)
		{
			GameObject go = pTarget as GameObject;
			if (go == null && pTarget is Component)
			{
				go = ((Component)pTarget).gameObject;
			}
			if (go == null)
			{
				return;
			}
			go.transform.root.gameObject.mDontDestroyOnLoad = true;
		}

		/// <summary>Deep copy of the object: a GameObject (or a component's GameObject) with its whole hierarchy, or an asset; name + "(Clone)".</summary>
		public static T Instantiate<T>(T pOriginal) where T : Object
		{
			return (T)CCloner.Instantiate(pOriginal, null);
		}

		/// <summary>Deep copy placed under pParent with the original's local pose.</summary>
		public static T Instantiate<T>(T pOriginal, Transform pParent) where T : Object
		{
			return (T)CCloner.Instantiate(pOriginal, pParent);
		}

		/// <summary>First component (or GameObject) of the type on an active scene object, or null.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in EngineHost.FindSceneObjects(typeof(T), false))
			{
				return (T)o;
			}
			return null;
		}

		/// <summary>All components (or GameObjects) of the type on active scene objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in EngineHost.FindSceneObjects(typeof(T), false))
			{
				result.Add((T)o);
			}
			return result.ToArray();
		}
	}

	/// <summary>Engine object flags (stored only).</summary>
	[Flags]
	public enum HideFlags
	{
	}
}
