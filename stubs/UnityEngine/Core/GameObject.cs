// Stand-in for UnityEngine.GameObject: components, activation (OnEnable/OnDisable on the subtree), tags, layers and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A scene (or prefab) object holding a Transform and other components.</summary>
	public sealed partial class GameObject : Object
	{
		[NonSerialized]
		internal readonly List<Component> mComponents = new List<Component>();
		[NonSerialized]
		internal Transform mTransform;
		[NonSerialized]
		internal bool mActiveSelf = true;
		/// <summary>True for prefab/asset objects: never in the scene, their components get no messages.</summary>
		[NonSerialized]
		internal bool mIsAsset;
		/// <summary>True while registered as a live scene object.</summary>
		[NonSerialized]
		internal bool mInScene;
		[NonSerialized]
		internal bool mDontDestroyOnLoad;
		private string mTag = "Untagged";

		/// <summary>Creates an active scene object named "New Game Object".</summary>
		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>Creates an active scene object.</summary>
		public GameObject(string pName) : this(pName, false, true, typeof(Transform))
		{
		}

		/// <summary>Creates an active scene object and adds the given components (a RectTransform replaces the Transform).</summary>
		public GameObject(string pName, params Type[] pComponents) : this(pName, false, true, FindTransformType(pComponents))
		{
			if (pComponents == null)
			{
				return;
			}
			foreach (Type t in pComponents)
			{
				if (t != null && !typeof(Transform).IsAssignableFrom(t))
				{
					AddComponent(t);
				}
			}
		}

		/// <summary>Engine-side constructor: an asset (prefab) or a scene object, registered with the host or not (clones register later).</summary>
		internal GameObject(string pName, bool pAsset, bool pRegister, Type pTransformType)
		{
			SetObjectName(pName);
			mIsAsset = pAsset;
			Transform t = (Transform)Activator.CreateInstance(pTransformType ?? typeof(Transform), true);
			t.mGameObject = this;
			mTransform = t;
			mComponents.Add(t);
			if (pRegister && !pAsset)
			{
				EngineHost.RegisterSceneObject(this);
			}
		}

		private static Type FindTransformType(Type[] pComponents)
		{
			if (pComponents != null)
			{
				foreach (Type t in pComponents)
				{
					if (t != null && typeof(Transform).IsAssignableFrom(t))
					{
						return t;
					}
				}
			}
			return typeof(Transform);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>The object's own active flag.</summary>
		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		/// <summary>True when this object and all its parents are active.</summary>
		public bool activeInHierarchy
		{
			get
			{
				Transform t = mTransform;
				while (t != null)
				{
					if (!t.mGameObject.mActiveSelf)
					{
						return false;
					}
					t = t.mParent;
				}
				return true;
			}
		}

		public int layer { get; set; }

		public string tag
		{
			get { return mTag; }
			set { mTag = value ?? "Untagged"; }
		}

		public bool CompareTag(string pTag)
		{
			return mTag == pTag;
		}

		/// <summary>Activates or deactivates the object; OnEnable/OnDisable run on the affected subtree, coroutines stop on deactivation.</summary>
		public void SetActive(bool pValue)
		{
			if (mActiveSelf == pValue)
			{
				return;
			}
			mActiveSelf = pValue;
			if (mInScene)
			{
				EngineHost.RefreshSubtree(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds a component (and those its [RequireComponent] asks for). On an active scene object Awake and
		/// OnEnable run at once; Start runs before the next Update.
		/// </summary>
		public Component AddComponent(Type pType)
		{
			if (pType == null || !typeof(Component).IsAssignableFrom(pType) || pType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + pType);
				return null;
			}
			if (!IsAlive)
			{
				Debug.LogError("AddComponent on a destroyed GameObject " + name);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(pType))
			{
				if (pType.IsInstanceOfType(mTransform))
				{
					return mTransform;
				}
				return ReplaceTransform(pType);
			}
			if (pType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(pType) != null)
			{
				Debug.LogError("Can't add component '" + pType.Name + "' to " + name + " because such a component is already added to the game object!");
				return null;
			}
			foreach (RequireComponent req in pType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(pType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (mInScene)
			{
				EngineHost.RegisterComponent(c);
				c.EngineRefresh();
			}
			return c;
		}

		/// <summary>Swaps the plain Transform for a RectTransform (or other Transform type), keeping pose, parent and children.</summary>
		private Transform ReplaceTransform(Type pType)
		{
			Transform old = mTransform;
			Transform t = (Transform)Activator.CreateInstance(pType, true);
			t.mGameObject = this;
			t.mLocalPosition = old.mLocalPosition;
			t.mLocalRotation = old.mLocalRotation;
			t.mLocalScale = old.mLocalScale;
			t.mParent = old.mParent;
			if (old.mParent != null)
			{
				int index = old.mParent.mChildren.IndexOf(old);
				old.mParent.mChildren[index] = t;
			}
			foreach (Transform child in old.mChildren)
			{
				child.mParent = t;
				t.mChildren.Add(child);
			}
			old.mChildren.Clear();
			old.mParent = null;
			mComponents[0] = t;
			mTransform = t;
			return t;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type pType)
		{
			foreach (Component c in mComponents)
			{
				if (pType.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in mComponents)
			{
				if (c is T)
				{
					result.Add((T)(object)c);
				}
			}
			return result.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool pIncludeInactive)
		{
			List<T> result = new List<T>();
			CollectComponentsInChildren(pIncludeInactive, result);
			return result.ToArray();
		}

		private void CollectComponentsInChildren<T>(bool pIncludeInactive, List<T> pResults)
		{
			pResults.Clear();
			if (!pIncludeInactive && !activeInHierarchy)
			{
				return;
			}
			CollectInChildren(this, pIncludeInactive, pResults);
		}

		private static void CollectInChildren<T>(GameObject pGo, bool pIncludeInactive, List<T> pResults)
		{
			foreach (Component c in pGo.mComponents)
			{
				if (c is T)
				{
					pResults.Add((T)(object)c);
				}
			}
			foreach (Transform child in pGo.mTransform.mChildren)
			{
				if (pIncludeInactive || child.mGameObject.mActiveSelf)
				{
					CollectInChildren(child.mGameObject, pIncludeInactive, pResults);
				}
			}
		}

		public T GetComponentInParent<T>(bool pIncludeInactive)
		{
			Component c = GetComponentInParent(typeof(T), pIncludeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponentInParent(Type pType, bool pIncludeInactive)
		{
			Transform t = mTransform;
			while (t != null)
			{
				if (pIncludeInactive || t.mGameObject.activeInHierarchy)
				{
					Component c = t.mGameObject.GetComponent(pType);
					if (c != null)
					{
						return c;
					}
				}
				t = t.mParent;
			}
			return null;
		}

		/// <summary>The object and all its descendants, parents before children.</summary>
		internal static List<GameObject> SubtreeOf(GameObject pRoot)
		{
			List<GameObject> result = new List<GameObject>();
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(pRoot.mTransform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				result.Add(t.mGameObject);
				for (int i = t.mChildren.Count - 1; i >= 0; i--)
				{
					stack.Push(t.mChildren[i]);
				}
			}
			return result;
		}

		/// <summary>Active scene object by name, or by path "a/b/c" from a root.</summary>
		public static GameObject Find(string pName)
		{
			if (string.IsNullOrEmpty(pName))
			{
				return null;
			}
			if (pName.Contains("/"))
			{
				bool rooted = pName.StartsWith("/");
				string[] parts = pName.Trim('/').Split('/');
				foreach (GameObject go in EngineHost.SceneObjects)
				{
					if (go.mTransform.mParent != null || go.name != parts[0])
					{
						continue;
					}
					Transform t = parts.Length == 1 ? go.mTransform : go.mTransform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy)
					{
						return t.gameObject;
					}
				}
				if (rooted)
				{
					return null;
				}
				foreach (GameObject go in EngineHost.SceneObjects)
				{
					if (go.name != parts[0] || !go.activeInHierarchy)
					{
						continue;
					}
					Transform t = parts.Length == 1 ? go.mTransform : go.mTransform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy)
					{
						return t.gameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				if (go.name == pName && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
