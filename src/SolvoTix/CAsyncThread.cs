using System;
using System.Collections.Generic;
using System.Threading;

namespace SolvoTix
{
	/// <summary>
	/// Vlákno pro výpočty a operace, které nemají vliv na debrij.
	/// </summary>
	public class CAsyncThread
	{
		/// <summary>
		/// Pairs a callback with its argument so both can sit in one queue entry.
		/// </summary>
		private struct TaskInfo
		{
			private readonly WaitCallback callback;

			private readonly object args;

			public TaskInfo(WaitCallback pTask, object pArgs = null)
			{
				callback = pTask;
				args = pArgs;
			}

			public void Invoke()
			{
				callback(args);
			}
		}

		/// <summary>
		/// Written by the caller thread and read by the worker inside the queue lock.
		/// </summary>
		private bool asyncThreadRunning;

		// Private methods used by the async and main threads to invoke actions
		private WaitCallback ActionInvoker = (action) => (action as Action)();

		private readonly Queue<TaskInfo> asyncThreadQueue = new Queue<TaskInfo>();

		public CAsyncThread()
		{

		}

		/// <summary>
		/// Intenciálizuje a spouští vlákno
		/// </summary>
		/// <returns>Vrací vytvořené vlákno</returns>
		public Thread StartAsyncThread()
		{
			// The thread is not marked background, so it keeps running until StopAsyncThread.
			var t_AsyncThread = new Thread(ThreadUpdate) { Name = "AsyncWorker" };
			// Set before Start so the worker does not see false and exit at once.
			asyncThreadRunning = true;

			t_AsyncThread.Start();
			return t_AsyncThread;
		}

		/// <summary>
		/// Zastavuje vlákno
		/// </summary>
		public void StopAsyncThread()
		{
			// Tasks already queued still run; the worker exits only once the queue is empty.
			asyncThreadRunning = false;

			// To wake up the async thread if it's waiting for another task.
			// Otherwise it will hang forever waiting for the monitor which never comes.
			lock (asyncThreadQueue)
			{
				Monitor.PulseAll(asyncThreadQueue);
			}
		}

		/// <summary>
		/// Zařadí akci k provedení ve vlákně.
		/// </summary>
		/// <param name="pAction">Akce, která se má provést.</param>
		public void Enqueue(Action pAction)
		{
			Enqueue(ActionInvoker, pAction);
		}

		/// <summary>
		/// Zařadí akci k provedení ve vlákně s parametry.
		/// </summary>
		public void Enqueue(WaitCallback pTask, object pArgs = null)
		{
			lock (asyncThreadQueue)
			{
				asyncThreadQueue.Enqueue(new TaskInfo(pTask, pArgs));
				// Signal queue populated.
				Monitor.PulseAll(asyncThreadQueue);
			}
		}

		private void ThreadUpdate()
		{
			while(true)
			{
				TaskInfo t_CurrentTask;
				lock(asyncThreadQueue)
				{
					// Wait for next task to arrive
					// to avoid polling for new tasks.
					while(asyncThreadQueue.Count <= 0)
					{
						// Checked only when the queue is empty, so stopping drains pending work
						// first.
						if(!asyncThreadRunning)
						{
							// abort infinite loop
							return;
						}
						Monitor.Wait(asyncThreadQueue);
					}

					// Dequeue inside the lock, run outside it, so Enqueue is not blocked by a
					// running task.
					t_CurrentTask = asyncThreadQueue.Dequeue();
				}

				try
				{
					t_CurrentTask.Invoke();
				}
				catch(Exception t_Exception)

				{
					// Only the message is logged and the loop continues, so one failing task does
					// not end the thread.
					CDebug.LogError(t_Exception.Message);
				}
			}
		}
	}
}
