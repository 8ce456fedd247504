using System;
using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Base of a MonoBehaviour of which one instance lives at a time.
	/// The instance is kept in a static field: once it exists, <see cref="Instance"/> only reads that
	/// field, so it is safe from worker threads. When none is cached, the getter looks for one in the
	/// scene and, if the type carries <see cref="CSingletonAttribute"/>, creates it.
	/// </summary>
	/// <typeparam name="T">The derived type itself.</typeparam>
	public abstract class CSingleton<T> : MonoBehaviour
		where T : CSingleton<T>
	{
		#region Variables

		/// <summary>
		/// The registered instance; written on the main thread only.
		/// </summary>
		private static volatile T instance;

		/// <summary>
		/// Cached creation settings of T (null when T has no attribute).
		/// </summary>
		private static CSingletonAttribute settings;
		private static bool settingsRead;

		/// <summary>
		/// True from registration until OnDestroy; plain field, so readable from any thread.
		/// </summary>
		private bool alive;

		/// <summary>
		/// Init runs once per instance, whether registration comes from Awake or from the getter.
		/// </summary>
		private bool initialized;

		#endregion

		#region Static access

		/// <summary>
		/// The live instance. Found in the scene or created (when [CSingleton] asks) if none is
		/// registered yet; null with an error logged when there is none and it may not be created.
		/// </summary>
		public static T Instance
		{
			get
			{
				T t_Instance = instance;
				if(IsLive(t_Instance))
				{
					return t_Instance;
				}

				t_Instance = FindObjectOfType<T>();
				if(t_Instance != null)
				{
					Register(t_Instance);
					return t_Instance;
				}

				t_Instance = Create();
				if(t_Instance == null)
				{
					Debug.LogError("Singleton " + typeof(T).Name + " does not exist and is not marked to be created");
					return null;
				}

				// Awake normally registers it; an inactive prefab copy has not run Awake yet.
				if(!ReferenceEquals(instance, t_Instance))
				{
					Register(t_Instance);
				}
				return t_Instance;
			}
		}

		/// <summary>
		/// True when no live instance is registered. Never finds or creates one.
		/// </summary>
		public static bool IsNull
		{
			get
			{
				return !IsLive(instance);
			}
		}

		private static bool IsLive(T pInstance)
		{
			// The plain reference and flag are checked first, so a cached instance is returned
			// without touching the engine; the engine check catches objects destroyed without
			// OnDestroy having run.
			return !ReferenceEquals(pInstance, null) && pInstance.alive && pInstance != null;
		}

		private static CSingletonAttribute GetSettings()
		{
			if(!settingsRead)
			{
				object[] t_Attributes = typeof(T).GetCustomAttributes(typeof(CSingletonAttribute), true);
				settings = t_Attributes.Length > 0 ? (CSingletonAttribute)t_Attributes[0] : null;
				settingsRead = true;
			}
			return settings;
		}

		/// <summary>
		/// Creates the instance as [CSingleton] describes, or returns null when T has no attribute.
		/// </summary>
		private static T Create()
		{
			CSingletonAttribute t_Settings = GetSettings();
			if(t_Settings == null)
			{
				return null;
			}

			GameObject t_Object = null;
			if(!string.IsNullOrEmpty(t_Settings.Path))
			{
				GameObject t_Prefab = Resources.Load<GameObject>(t_Settings.Path);
				if(t_Prefab != null)
				{
					t_Object = Instantiate(t_Prefab);
				}
				else
				{
					Debug.LogError("Singleton prefab '" + t_Settings.Path + "' not found, creating an empty " + typeof(T).Name);
				}
			}

			if(t_Object == null)
			{
				t_Object = new GameObject();
			}
			t_Object.name = typeof(T).Name;

			T t_Instance = t_Object.GetComponent<T>();
			if(t_Instance == null)
			{
				// Awake of the new component registers it.
				t_Instance = t_Object.AddComponent<T>();
			}
			return t_Instance;
		}

		/// <summary>
		/// Makes pInstance the instance, keeps it across scenes when asked, and runs its Init once.
		/// </summary>
		private static void Register(T pInstance)
		{
			// Marked live before it is published, so a worker thread never sees it half registered.
			pInstance.alive = true;
			instance = pInstance;

			CSingletonAttribute t_Settings = GetSettings();
			if(t_Settings != null && t_Settings.Persistent)
			{
				DontDestroyOnLoad(pInstance.gameObject);
			}

			if(!pInstance.initialized)
			{
				pInstance.initialized = true;
				pInstance.Init();
			}
		}

		#endregion

		#region MonoBehaviour methods

		/// <summary>
		/// Registers this as the instance; a second instance destroys itself (its whole GameObject
		/// for persistent singletons, which own theirs, otherwise only this component).
		/// </summary>
		protected virtual void Awake()
		{
			T t_Existing = instance;
			if(IsLive(t_Existing) && !ReferenceEquals(t_Existing, this))
			{
				CSingletonAttribute t_Settings = GetSettings();
				if(t_Settings != null && t_Settings.Persistent)
				{
					Destroy(gameObject);
				}
				else
				{
					Destroy(this);
				}
				return;
			}

			Register((T)this);
		}

		/// <summary>
		/// One-time set-up, run right after the instance is registered.
		/// </summary>
		protected virtual void Init()
		{
		}

		/// <summary>
		/// Drops the registration, so IsNull becomes true and a later Instance finds or creates anew.
		/// </summary>
		protected virtual void OnDestroy()
		{
			alive = false;
			if(ReferenceEquals(instance, this))
			{
				instance = null;
			}
		}

		#endregion
	}
}
