/*
 * Runs pop-up pages one at a time from a static queue ordered by priority. AddTask inserts a task
 * and re-sorts the queue, and each UpdateTasks call starts the head task and drops it once done.
 * Each task waits until the Cover and MessageBox page systems are empty before invoking its
 * callback, and it can clear the whole queue when it completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GalriVo.Inverse
{
	public class UIPopUpPageTask : UIPageTask
	{
		private Action<UIPageTask> m_StartUpCallback;

		private UIPageSystem m_Cover;

		private UIPageSystem m_MessageBox;

		private bool m_ResetTasks;

		private static List<UIPopUpPageTask> m_PopUpPageTasks;

		public int Priority
		{
			get;
			private set;
		}

		private static List<UIPopUpPageTask> PopUpPageTasks
		{
			get
			{
				if (m_PopUpPageTasks == null)
				{
					m_PopUpPageTasks = new List<UIPopUpPageTask>();
				}
				return m_PopUpPageTasks;
			}
		}

		public static bool IsContainingTasks => PopUpPageTasks.Count != 0;

		public UIPopUpPageTask(string pageName, string pageID, UIPageSystem targetSystem, int priority, bool reset, Action<UIPageTask> callback)
			: base(pageName, pageID, targetSystem)
		{
			Priority = priority;
			m_StartUpCallback = callback;
			m_ResetTasks = reset;
		}

		public static void UpdateTasks()
		{
			if (PopUpPageTasks.Count > 0)
			{
				// Only the head runs, and later tasks wait even while the head is waiting for
				// other pop-ups to close.
				UIPopUpPageTask uIPopUpPageTask = PopUpPageTasks[0];
				if (!uIPopUpPageTask.IsProcessing)
				{
					uIPopUpPageTask.Start();
				}
				if (uIPopUpPageTask.IsDone)
				{
					PopUpPageTasks.RemoveAt(0);
				}
			}
		}

		public static void AddTask(UIPopUpPageTask task)
		{
			if (task != null)
			{
				PopUpPageTasks.Add(task);
				PopUpPageTasks.Sort(SortByPriority);
			}
		}

		public static void ResetTasks()
		{
			PopUpPageTasks.Clear();
		}

		/// <summary>
		/// A processing task sorts first, then lower Priority values come before higher ones. Equal
		/// priorities can swap places because List.Sort is not stable.
		/// </summary>
		private static int SortByPriority(UIPopUpPageTask lhs, UIPopUpPageTask rhs)
		{
			if (lhs.IsProcessing)
			{
				return -1;
			}
			if (rhs.IsProcessing)
			{
				return 1;
			}
			if (lhs.Priority > rhs.Priority)
			{
				return 1;
			}
			if (lhs.Priority < rhs.Priority)
			{
				return -1;
			}
			return 0;
		}

		public override void Start()
		{
			m_Cover = UIPageManager.Instance.GetPageSystem("Cover");
			m_MessageBox = UIPageManager.Instance.GetPageSystem("MessageBox");
			base.Start();
		}

		public override IEnumerator Update()
		{
			yield return new WaitForEndOfFrame();
			if (null != m_Cover && null != m_MessageBox)
			{
				while (true)
				{
					// Polls at each frame end until neither system has child pages, so the
					// callback runs only when no cover or message box is shown.
					if (m_Cover.transform.childCount == 0 && m_MessageBox.transform.childCount == 0)
					{
						break;
					}
					yield return new WaitForEndOfFrame();
				}
			}
			if (m_StartUpCallback != null)
			{
				m_StartUpCallback(this);
			}
			base.IsDone = true;
			// Clearing empties the whole queue, pending tasks included.
			if (m_ResetTasks)
			{
				ResetTasks();
			}
		}
	}
}
