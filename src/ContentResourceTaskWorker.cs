/*
 * Runs content decoding on background threads. Callers wrap a loader and its raw data in a
 * ContentProtobufLoaderTask and queue it with AddTask on the singleton pool. AddTask enqueues the
 * task under a lock and signals a shared AutoResetEvent. Each worker thread pops and runs up to 30
 * tasks, then checks again whether it has been stopped, and blocks on the event whenever the queue
 * is empty. Because Execute stores the decoded data before calling MarkIsDone, the loader reports
 * done only once its resource holds the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System;

namespace GalriVo.Inverse
{
	public class ContentProtobufLoaderTask
	{		
		private ContentResLoader m_Loader = null;
		private System.Object m_Data = null;
		
		public ContentProtobufLoaderTask(ContentResLoader loader, System.Object data)
		{			
			m_Loader = loader;
			m_Data = data;
		}
		
		public void Execute()
		{
			if (m_Loader != null)
			{		
				m_Loader.GetResource().Create(m_Data);			
				m_Loader.MarkIsDone();
			}
		}		
	}
	
	public class ContentResourceTaskWorker : ThreadedJob
	{
		private ContentResourceTaskWorkerPool m_Owner = null;
		
		public ContentResourceTaskWorker(ContentResourceTaskWorkerPool owner)
		{
			m_Owner = owner;
		}
		
		protected override void ThreadFunction ()
		{
			while (IsDone == false)
			{
				// Takes at most 30 tasks before looking at IsDone again, so a stop request waits
				// for the current batch to finish.
				for (int i = 0; i < 30; ++i)
				{
					ContentProtobufLoaderTask task = m_Owner.Pop;
					if (task != null)
					{
						task.Execute();
					}
					else
					{
						// Blocks until AddTask or SetPoolSize sets the event; an AutoResetEvent
						// wakes one waiting thread per Set.
						m_Owner.WaitOne();
						break;
					}
				}
			}
		}
	}
	
	public class ContentResourceTaskWorkerPool : MonoBehaviour
	{		
		private static ContentResourceTaskWorkerPool m_Instance = null;
		
		private System.Object m_Handler = new System.Object();
		private Queue<ContentProtobufLoaderTask> m_TaskQueue = new Queue<ContentProtobufLoaderTask>(8);
		private List<ThreadedJob> m_JobPool = new List<ThreadedJob>(8);
		
		private System.Threading.AutoResetEvent[] WaitHandleEvent = new System.Threading.AutoResetEvent[1]{ new System.Threading.AutoResetEvent(false) };		
		
		public ContentResourceTaskWorkerPool()
		{
		}	
		
		/// <summary>
		/// Looks for an existing pool in the scene, or creates one that survives scene loads, then
		/// starts one worker through Initialize(1).
		/// </summary>
		public static ContentResourceTaskWorkerPool Instance
		{
			get
			{	
				if (null == m_Instance)
				{
					m_Instance = FindObjectOfType(typeof(ContentResourceTaskWorkerPool)) as ContentResourceTaskWorkerPool;
					if (m_Instance == null)
					{
						GameObject go = new GameObject("ContentResourceTaskWorkerPool");
						m_Instance = go.AddComponent<ContentResourceTaskWorkerPool>();
						DontDestroyOnLoad(m_Instance);
					}
					
					if (null != m_Instance)
					{
						m_Instance.Initialize(1);
					}
				}
				
				return m_Instance;
			}
		}
		
		public void Initialize(int numPools = 1)
		{
			SetPoolSize(numPools);
		}
		
		/// <summary>
		/// Sets the size of the pool.
		/// </summary>
		/// <param name="poolSize">Pool size.</param>
		public void SetPoolSize(int poolSize)
		{			
			// create now
			if (poolSize != m_JobPool.Count)
			{
				if (poolSize > m_JobPool.Count)
				{
					int numPoolsToCreate = poolSize - m_JobPool.Count;
					for (int i = 0; i < numPoolsToCreate; ++i)
					{
						ThreadedJob worker = new ContentResourceTaskWorker(this);
						worker.Start();
						m_JobPool.Add(worker);
					}
				}
				else
				{
					// Flags the first workers as done, sets the event once to wake a waiting
					// thread, and drops them from the list.
					int numPoolsToRemove = m_JobPool.Count-poolSize;
					for (int i = 0; i < numPoolsToRemove; ++i)
					{
						m_JobPool[i].IsDone = true;
					}
					WaitHandleEvent[0].Set();
					
					m_JobPool.RemoveRange(0, numPoolsToRemove);
				}
			}
		}
		
		public void WaitOne()
		{
			System.Threading.WaitHandle.WaitAny(WaitHandleEvent);
		}
		
		public void OnDestroy()
		{
			for (int i = 0; i < m_JobPool.Count; ++i)
			{
				m_JobPool[i].Abort();
			}			
			m_JobPool.Clear();
		}
		
		public ContentProtobufLoaderTask Pop
		{
			get 
			{
				lock (m_Handler)
				{
					if (m_TaskQueue.Count > 0)
					{
						return m_TaskQueue.Dequeue();
					}
				}
				
				return null;
			}
		}
		
		public bool AddTask(ContentProtobufLoaderTask newTask)
		{
			lock (m_Handler)
			{
				// Contains compares references, so the same task instance is refused while it is
				// still queued and the method then returns false.
				if (!m_TaskQueue.Contains(newTask))
				{
					m_TaskQueue.Enqueue(newTask);
					this.WaitHandleEvent[0].Set();
					return true;
				}
			}
			return false;
		}

		public bool ContainTasks
		{
			get
			{
				lock (m_Handler)
				{
					return m_TaskQueue.Count > 0;
				}
			}
		}

		public bool JobsDone
		{
			get
			{
				// Returns true when every worker is flagged done, including when the pool is
				// empty.
				for (int i = 0; i < m_JobPool.Count; ++i)
				{
					if (m_JobPool[i].IsDone == false)
					{
						return false;
					}
				}
				
				return true;
			}
		}
	}
}
