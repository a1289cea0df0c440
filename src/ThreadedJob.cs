using System.Threading;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Runs ThreadFunction on a background thread. IsDone turns true when the function returns, and
	/// it may be set to tell a looping function to stop; the main thread polls it. Abort asks the
	/// thread to stop and wakes it if it is waiting.
	/// </summary>
	public abstract class ThreadedJob
	{
		private bool m_IsDone = false;
		private object m_Handle = new object();
		private Thread m_Thread = null;

		public bool IsDone
		{
			get
			{
				lock (m_Handle)
				{
					return m_IsDone;
				}
			}
			set
			{
				lock (m_Handle)
				{
					m_IsDone = value;
				}
			}
		}

		public virtual void Start()
		{
			IsDone = false;

			m_Thread = new Thread(Run);
			// A job left running never keeps the process alive.
			m_Thread.IsBackground = true;
			m_Thread.Start();
		}

		public virtual void Abort()
		{
			IsDone = true;

			if (m_Thread != null)
			{
				m_Thread.Interrupt();
				m_Thread = null;
			}
		}

		protected abstract void ThreadFunction();

		private void Run()
		{
			try
			{
				ThreadFunction();
			}
			catch (ThreadInterruptedException)
			{
			}
			finally
			{
				IsDone = true;
			}
		}
	}
}
