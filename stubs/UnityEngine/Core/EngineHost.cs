// Stand-in for the Unity player loop: the frame loop, object registries, destruction, script messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Drives the engine headless. One RunFrame = Start for new behaviours, FixedUpdate (+FixedStepped), Update,
	/// coroutines, FrameUpdated, LateUpdate, end-of-frame waits, the destroy queue, then input is
	/// cleared and Time advances by FrameTime.
	/// </summary>
	public static partial class EngineHost
	{
		private static float sFrameTime = 0.05f;

		private static readonly List<GameObject> sSceneObjects = new List<GameObject>();
		private static int sDeadSceneObjects;
		private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		private static int sDeadBehaviours;
		private static readonly List<MonoBehaviour> sPendingStart = new List<MonoBehaviour>();
		private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		private static readonly List<CDestroyRequest> sDestroyQueue = new List<CDestroyRequest>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> sMethodCache = new Dictionary<(Type, string, int), MethodInfo>();
		private static bool sInFrame;

		/// <summary>Game time of one frame (default 0.05 s = 20 frames per second).</summary>
		public static float FrameTime
		{
			get { return sFrameTime; }
		}

		/// <summary>Set by the platform's exitGame call.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>When true, exceptions thrown by script messages and coroutines propagate instead of being logged (for tests).</summary>
		public static bool RethrowExceptions { get; set; }

		/// <summary>True while RunFrame is running.</summary>
		internal static bool InFrame
		{
			get { return sInFrame; }
		}

		/// <summary>Raised once per frame after FixedUpdate, with the step's game time (physics subscribes).</summary>
		public static event Action<float> FixedStepped;

		/// <summary>Raised once per frame after coroutines, with Time.deltaTime (tweens subscribe).</summary>
		public static event Action<float> FrameUpdated;

		/// <summary>Raised by Reset after every object is gone, so other static state can clear.</summary>
		public static event Action Resetting;

		/// <summary>All live scene objects, inactive ones included (never prefabs).</summary>
		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				GameObject[] snapshot = sSceneObjects.ToArray();
				foreach (GameObject go in snapshot)
				{
					if (go.mInScene && go.IsAlive)
					{
						yield return go;
					}
				}
			}
		}

		/// <summary>Creates a prefab (asset) GameObject: never in the scene, its components get no messages; Instantiate copies it into the scene.</summary>
		public static GameObject NewPrefab(string pName)
		{
			return new GameObject(pName, true, false, typeof(Transform));
		}

		/// <summary>Runs one frame.</summary>
		public static void RunFrame()
		{
			if (sInFrame)
			{
				throw new InvalidOperationException("RunFrame called from inside a frame");
			}
			sInFrame = true;
			try
			{
				// 1. Start for behaviours that became live since the last frame.
				RunPendingStarts();

				// 2. FixedUpdate, then physics.
				CallOnLive(0);
				Action<float> fixedStepped = FixedStepped;
				if (fixedStepped != null)
				{
					Guard(() => fixedStepped(Time.deltaTime));
				}
				RunPendingStarts();

				// 3. Update.
				CallOnLive(1);

				// 4. Coroutines.
				RunCoroutines(false);

				// 5. Per-frame subscribers (tweens).
				Action<float> frameUpdated = FrameUpdated;
				if (frameUpdated != null)
				{
					Guard(() => frameUpdated(Time.deltaTime));
				}

				// 6. LateUpdate, then end-of-frame waits.
				CallOnLive(2);
				RunCoroutines(true);

				// 7. Destroy queue and a pending scene load.
				RunDestroyQueue();
				SceneManager.RunPendingLoad();
			}
			finally
			{
				sInFrame = false;
				// 8. One-frame input and time.
				Input.EndFrame();
				Time.Advance(sFrameTime);
				CompactLists();
			}
		}

		/// <summary>Runs frames until pSeconds of (unscaled) game time have passed.</summary>
		public static void RunFor(float pSeconds)
		{
			int frames = (int)Math.Ceiling(pSeconds / sFrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				RunFrame();
			}
		}

		/// <summary>
		/// Destroys every object (scene objects with OnDisable/OnDestroy; DontDestroyOnLoad, prefabs and assets too),
		/// clears registries, Time, Input, PlayerPrefs cache, Resources and pending coroutines, restarts Random from a
		/// fixed seed, then raises Resetting.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in sSceneObjects.ToArray())
			{
				if (go.mInScene && go.IsAlive && go.mTransform.mParent == null)
				{
					try
					{
						DestroyNow(go);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			Object.sEpoch++;
			sSceneObjects.Clear();
			sDeadSceneObjects = 0;
			sBehaviours.Clear();
			sDeadBehaviours = 0;
			sPendingStart.Clear();
			sCoroutines.Clear();
			sDestroyQueue.Clear();
			sInFrame = false;
			QuitRequested = false;
			Time.ResetClock();
			Input.ResetState();
			PlayerPrefs.Invalidate();
			Resources.ResetRegistry();
			SceneManager.ResetState();
			Random.Restart();
			Action resetting = Resetting;
			if (resetting != null)
			{
				resetting();
			}
		}

		/// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
		public static void SendApplicationQuit()
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (mb.mRegistered && mb.mLive && mb.IsAlive)
				{
					CallMessage(mb, "OnApplicationQuit");
				}
			}
		}

		// ----- registries -----

		internal static void RegisterSceneObject(GameObject pGo)
		{
			if (pGo.mInScene)
			{
				return;
			}
			pGo.mInScene = true;
			pGo.mIsAsset = false;
			sSceneObjects.Add(pGo);
			foreach (Component c in pGo.mComponents)
			{
				RegisterComponent(c);
			}
		}

		internal static void RegisterComponent(Component pComponent)
		{
			MonoBehaviour mb = pComponent as MonoBehaviour;
			if (mb != null && !mb.mRegistered)
			{
				mb.mRegistered = true;
				sBehaviours.Add(mb);
			}
		}

		private static void UnregisterSceneObject(GameObject pGo)
		{
			if (!pGo.mInScene)
			{
				return;
			}
			pGo.mInScene = false;
			sDeadSceneObjects++;
			foreach (Component c in pGo.mComponents)
			{
				UnregisterComponent(c);
			}
		}

		private static void UnregisterComponent(Component pComponent)
		{
			MonoBehaviour mb = pComponent as MonoBehaviour;
			if (mb != null && mb.mRegistered)
			{
				mb.mRegistered = false;
				sDeadBehaviours++;
			}
		}

		/// <summary>Turns a scene subtree into prefab content (it was parented under a prefab): live components are disabled first.</summary>
		internal static void MakeAsset(GameObject pRoot)
		{
			foreach (GameObject go in GameObject.SubtreeOf(pRoot))
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c.mLive)
					{
						c.mLive = false;
						c.EngineStoppedLive();
					}
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						StopCoroutinesOf(mb, null);
					}
				}
				UnregisterSceneObject(go);
				go.mIsAsset = true;
			}
		}

		private static void CompactLists()
		{
			if (sDeadSceneObjects > 64 && sDeadSceneObjects * 2 > sSceneObjects.Count)
			{
				sSceneObjects.RemoveAll(go => !go.mInScene);
				sDeadSceneObjects = 0;
			}
			if (sDeadBehaviours > 64 && sDeadBehaviours * 2 > sBehaviours.Count)
			{
				sBehaviours.RemoveAll(mb => !mb.mRegistered);
				sDeadBehaviours = 0;
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}

		/// <summary>Re-evaluates Awake/OnEnable/OnDisable for every component of the subtree, parents first.</summary>
		internal static void RefreshSubtree(GameObject pRoot)
		{
			RefreshRecursive(pRoot);
		}

		private static void RefreshRecursive(GameObject pGo)
		{
			if (!pGo.IsAlive || !pGo.mInScene)
			{
				return;
			}
			foreach (Component c in pGo.mComponents.ToArray())
			{
				c.EngineRefresh();
			}
			foreach (Transform child in pGo.mTransform.mChildren.ToArray())
			{
				if (child.mParent == pGo.mTransform)
				{
					RefreshRecursive(child.mGameObject);
				}
			}
		}

		/// <summary>Components (or GameObjects) of the type on scene objects, active ones only unless pIncludeInactive.</summary>
		internal static IEnumerable<Object> FindSceneObjects(Type pType, bool pIncludeInactive)
		{
			bool wantGameObject = pType == typeof(GameObject) || pType == typeof(Object);
			foreach (GameObject go in SceneObjects)
			{
				if (!pIncludeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				if (wantGameObject)
				{
					yield return go;
					if (pType == typeof(GameObject))
					{
						continue;
					}
				}
				foreach (Component c in go.mComponents.ToArray())
				{
					if (pType.IsInstanceOfType(c) && c.IsAlive)
					{
						yield return c;
					}
				}
			}
		}

		// ----- destruction -----

		private sealed class CDestroyRequest
		{
			public Object target;
			public float time;
		}

		internal static void QueueDestroy(Object pObj, float pDelay)
		{
			if (pDelay <= 0f && pObj.mDestroyQueued)
			{
				return;
			}
			if (pDelay <= 0f)
			{
				pObj.mDestroyQueued = true;
			}
			sDestroyQueue.Add(new CDestroyRequest { target = pObj, time = Time.time + Math.Max(0f, pDelay) });
		}

		private static void RunDestroyQueue()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<CDestroyRequest> due = sDestroyQueue.FindAll(r => r.time <= Time.time + 1e-6f);
				if (due.Count == 0)
				{
					return;
				}
				sDestroyQueue.RemoveAll(r => r.time <= Time.time + 1e-6f);
				foreach (CDestroyRequest r in due)
				{
					if (r.target.IsAlive)
					{
						Guard(() => DestroyNow(r.target));
					}
				}
			}
		}

		/// <summary>Destroys an object at once: OnDisable and OnDestroy on the whole subtree, then it is gone (== null).</summary>
		internal static void DestroyNow(Object pObj)
		{
			if (!pObj.IsAlive)
			{
				return;
			}
			GameObject go = pObj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = pObj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				DestroyComponent(c);
				if (c.mGameObject != null)
				{
					c.mGameObject.mComponents.Remove(c);
				}
				return;
			}
			if (pObj is ScriptableObject)
			{
				CallMessage(pObj, "OnDisable");
				CallMessage(pObj, "OnDestroy");
			}
			pObj.mDestroyed = true;
		}

		private static void DestroyGameObject(GameObject pGo)
		{
			List<GameObject> subtree = GameObject.SubtreeOf(pGo);
			foreach (GameObject g in subtree)
			{
				foreach (Component c in g.mComponents.ToArray())
				{
					if (c.mLive)
					{
						c.mLive = false;
						c.EngineStoppedLive();
					}
				}
			}
			foreach (GameObject g in subtree)
			{
				foreach (Component c in g.mComponents.ToArray())
				{
					DestroyComponent(c);
				}
			}
			Transform parent = pGo.mTransform.mParent;
			if (parent != null)
			{
				parent.mChildren.Remove(pGo.mTransform);
				pGo.mTransform.mParent = null;
			}
			foreach (GameObject g in subtree)
			{
				UnregisterSceneObject(g);
				g.mDestroyed = true;
			}
		}

		private static void DestroyComponent(Component pComponent)
		{
			if (pComponent.mDestroyed)
			{
				return;
			}
			if (pComponent.mLive)
			{
				pComponent.mLive = false;
				pComponent.EngineStoppedLive();
			}
			MonoBehaviour mb = pComponent as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutinesOf(mb, null);
				if (mb.mAwoken && mb.mGameObject != null && mb.mGameObject.mInScene)
				{
					CallMessage(mb, "OnDestroy");
				}
			}
			UnregisterComponent(pComponent);
			pComponent.mDestroyed = true;
		}

		// ----- messages -----

		/// <summary>Finds an instance method by name with the given parameter count on the type or its bases (any access level).</summary>
		internal static MethodInfo FindMethod(Type pType, string pName, int pParameterCount)
		{
			(Type, string, int) key = (pType, pName, pParameterCount);
			lock (sMethodCache)
			{
				MethodInfo cached;
				if (sMethodCache.TryGetValue(key, out cached))
				{
					return cached;
				}
				MethodInfo found = null;
				for (Type t = pType; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == pName && m.GetParameters().Length == pParameterCount && !m.IsGenericMethodDefinition)
						{
							found = m;
							break;
						}
					}
					if (found != null)
					{
						break;
					}
				}
				sMethodCache[key] = found;
				return found;
			}
		}

		/// <summary>Calls a message method if the object's type has it; a Start that returns IEnumerator becomes a coroutine.</summary>
		internal static bool CallMessage(Object pTarget, string pName, params object[] pArgs)
		{
			int count = pArgs == null ? 0 : pArgs.Length;
			MethodInfo m = FindMethod(pTarget.GetType(), pName, count);
			if (m == null)
			{
				return false;
			}
			object result = Invoke(m, pTarget, count == 0 ? null : pArgs);
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = pTarget as MonoBehaviour;
			if (routine != null && mb != null && mb.IsAlive && mb.gameObject.activeInHierarchy)
			{
				StartRoutine(mb, routine, pName);
			}
			return true;
		}

		private static object Invoke(MethodInfo pMethod, object pTarget, object[] pArgs)
		{
			try
			{
				return pMethod.Invoke(pTarget, BindingFlags.DoNotWrapExceptions, null, pArgs, null);
			}
			catch (Exception e)
			{
				HandleException(e);
				return null;
			}
		}

		private static void Guard(Action pAction)
		{
			try
			{
				pAction();
			}
			catch (Exception e)
			{
				HandleException(e);
			}
		}

		private static void HandleException(Exception pException)
		{
			if (RethrowExceptions)
			{
				ExceptionDispatchInfo.Capture(pException).Throw();
			}
			Debug.LogException(pException);
		}

		private static readonly string[] sLoopNames = { "FixedUpdate", "Update", "LateUpdate" };

		/// <summary>Calls FixedUpdate (0), Update (1) or LateUpdate (2) on every started, live behaviour that has it.</summary>
		private static void CallOnLive(int pLoop)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (!mb.mRegistered || !mb.mLive || !mb.mStarted || !mb.IsAlive)
				{
					continue;
				}
				MethodInfo[] loop = mb.mLoopMethods;
				if (loop == null)
				{
					Type t = mb.GetType();
					loop = new MethodInfo[sLoopNames.Length];
					for (int i = 0; i < loop.Length; i++)
					{
						loop[i] = FindMethod(t, sLoopNames[i], 0);
					}
					mb.mLoopMethods = loop;
				}
				if (loop[pLoop] != null)
				{
					Invoke(loop[pLoop], mb, null);
				}
			}
		}

		internal static void QueueStart(MonoBehaviour pBehaviour)
		{
			sPendingStart.Add(pBehaviour);
		}

		private static void RunPendingStarts()
		{
			for (int guard = 0; guard < 1000 && sPendingStart.Count > 0; guard++)
			{
				MonoBehaviour[] batch = sPendingStart.ToArray();
				sPendingStart.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (!mb.mStarted && mb.mLive && mb.mRegistered && mb.IsAlive)
					{
						mb.mStarted = true;
						CallMessage(mb, "Start");
					}
				}
			}
		}

		// ----- coroutines -----

		internal static Coroutine StartRoutine(MonoBehaviour pOwner, IEnumerator pRoutine, string pMethodName)
		{
			Coroutine co = new Coroutine();
			co.mOwner = pOwner;
			co.mRoot = pRoutine;
			co.mStack.Push(pRoutine);
			sCoroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutinesOf(MonoBehaviour pOwner, Predicate<Coroutine> pMatch)
		{
			foreach (Coroutine co in sCoroutines)
			{
				if (co.mOwner == (object)pOwner && !co.mDone && (pMatch == null || pMatch(co)))
				{
					co.mDone = true;
				}
			}
		}

		/// <summary>Runs the coroutine until its next wait (or its end).</summary>
		private static void Step(Coroutine pCo)
		{
			// Between frames (host input, tests) counts as the end of the previous frame.
			int frame = sInFrame ? Time.frameCount : Time.frameCount - 1;
			pCo.mLastStepFrame = frame;
			pCo.mWaitCoroutine = null;
			pCo.mWaitOperation = null;
			pCo.mWaitEndOfFrame = false;
			pCo.mResumeTime = float.NegativeInfinity;
			pCo.mResumeFrame = 0;
			while (!pCo.mDone)
			{
				MonoBehaviour owner = pCo.mOwner;
				if (!owner.IsAlive || !owner.mGameObject.mInScene || !owner.mGameObject.activeInHierarchy)
				{
					pCo.mDone = true;
					return;
				}
				IEnumerator top = pCo.mStack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					pCo.mDone = true;
					HandleException(e);
					return;
				}
				if (pCo.mDone)
				{
					return;
				}
				if (!more)
				{
					pCo.mStack.Pop();
					if (pCo.mStack.Count == 0)
					{
						pCo.mDone = true;
						ResumeWaiters(pCo);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					pCo.mStack.Push((IEnumerator)yielded);
					continue;
				}
				if (yielded is WaitForSeconds)
				{
					pCo.mResumeTime = Time.time + ((WaitForSeconds)yielded).mSeconds;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					pCo.mWaitEndOfFrame = true;
				}
				else if (yielded is Coroutine)
				{
					pCo.mWaitCoroutine = (Coroutine)yielded;
				}
				else if (yielded is AsyncOperation)
				{
					pCo.mWaitOperation = (AsyncOperation)yielded;
				}
				else
				{
					pCo.mResumeFrame = frame + 1;
				}
				return;
			}
		}

		/// <summary>Coroutines that yielded the finished one continue at once, as in Unity.</summary>
		private static void ResumeWaiters(Coroutine pFinished)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (!co.mDone && co.mWaitCoroutine == pFinished)
				{
					Step(co);
				}
			}
		}

		private static bool IsReady(Coroutine pCo)
		{
			if (pCo.mWaitCoroutine != null)
			{
				return pCo.mWaitCoroutine.mDone;
			}
			if (pCo.mWaitOperation != null)
			{
				return pCo.mWaitOperation.isDone;
			}
			if (pCo.mWaitEndOfFrame)
			{
				return false;
			}
			return Time.frameCount >= pCo.mResumeFrame && Time.time >= pCo.mResumeTime - 1e-5f;
		}

		private static void RunCoroutines(bool pEndOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone)
				{
					continue;
				}
				if (pEndOfFrame)
				{
					if (co.mWaitEndOfFrame)
					{
						Step(co);
					}
				}
				else if (co.mLastStepFrame != Time.frameCount && IsReady(co))
				{
					Step(co);
				}
			}
		}
	}
}
