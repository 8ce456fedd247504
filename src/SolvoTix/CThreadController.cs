using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Thread pro provadení úloh na druhém jádře. Úlohy jsou zařazované do fronty, takže se vykonávají postupně podle příchodu.
	/// </summary>
	public class CThreadController : MonoBehaviour
	{
		private readonly Queue<Action> mainThreadQueue = new Queue<Action>();
		private CAsyncThread asyncThread;

		private int mainThreadId;

		/// <summary>
		/// Pokud je volající vlákno main thread tak vrací true.
		/// </summary>
		public bool inMainThread
		{
			get
			{
				// Compares with the id captured in Awake; before Awake every thread counts as
				// non-main.
				return Thread.CurrentThread.ManagedThreadId == mainThreadId;
			}
		}

		private void Awake()
		{
			// Awake runs on the Unity main thread, so this id identifies it.
			mainThreadId = Thread.CurrentThread.ManagedThreadId;
			asyncThread = new CAsyncThread();
		}

		/// <summary>
		/// Spustí async thread.
		/// </summary>
		public CThreadController StartAsyncThread()
		{
			asyncThread.StartAsyncThread();
			return this;
		}

		/// <summary>
		/// Zastavuje vlákno.
		/// </summary>
		public CThreadController StopAsyncThread()
		{
			asyncThread.StopAsyncThread();
			return this;
		}

		/// <summary>
		/// Drains the queue fully each frame, including tasks added by tasks run this frame.
		/// </summary>
		private void Update()
		{
			// We run all queued callbacks we got from other threads.
			// Those tasks can for example call Unity UI API, or whatever
			// we need in the main thread only.
			while(true)
			{
				Action task;
				lock(mainThreadQueue)
				{
					if(mainThreadQueue.Count <= 0)
					{
						// No remaining tasks in the queue, continue the update.
						return;
					}

					task = mainThreadQueue.Dequeue();
				}

				// Run outside the lock so a task can enqueue further main-thread work; an
				// exception stops the rest of this frame's drain.
				task();
			}
		}

		/// <summary>
		/// Zařadí akci k provedení v main threadu. V main threadu spouští ihned.
		/// </summary>
		public void InvokeMain(Action pAction)
		{
			if(inMainThread)
			{
				pAction();
			}
			else
			{
				AddToMainThread(pAction);
			}
		}

		/// <summary>
		/// Zařadí akci k provedení v async threadu. Mimo main thread spouští ihned.
		/// </summary>
		public void InvokeAsync(Action pAction)
		{
			// Off the main thread the action runs inline on the calling thread, not necessarily on
			// the worker.
			if(inMainThread)
			{
				asyncThread.Enqueue(pAction);
			}
			else
			{
				pAction();
			}
		}

		/// <summary>
		/// Zařadí akci k provedení v async threadu. Mimo main thread spouští ihned.
		/// </summary>
		public void InvokeAsync(WaitCallback pTask, object pArgs = null)
		{
			if(inMainThread)
			{
				asyncThread.Enqueue(pTask, pArgs);
			}
			else
			{
				pTask(pArgs);
			}
		}

		/// <summary>
		/// Zařadí akci k provedení v main threadu.
		/// </summary>
		public void AddToMainThread(Action pAction)
		{
			// Locked because worker threads add while Update dequeues.
			lock(mainThreadQueue)
			{
				mainThreadQueue.Enqueue(pAction);
			}
		}

		/// <summary>
		/// Zařadí akci k provedení v async threadu.
		/// </summary>
		public void AddToAsyncThread(Action pAction)
		{
			asyncThread.Enqueue(pAction);
		}

		/// <summary>
		/// Zařadí akci k provedení v async threadu.
		/// </summary>
		public void AddToAsyncThread(WaitCallback pTask, object pArgs = null)
		{
			asyncThread.Enqueue(pTask, pArgs);
		}
	}
}
