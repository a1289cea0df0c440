/*
 * Runs queued tasks one at a time in FIFO order. Each task is started, then updated until it
 * reports done, then ended. The group is done when the queue is empty and no task is running.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class TaskGroup : Task
	{
		private Queue<Task> m_TaskList;
		private Task m_CurrentTask;
		public TaskGroup() : base()
		{
			m_TaskList = new Queue<Task>(8);
		}

		public bool AddTask(Task newTask)
		{
			// Refuses null and any task still waiting in the queue. The task that is currently
			// running is no longer in the queue, so it can be added again.
			if (null != newTask && false == m_TaskList.Contains(newTask))
			{
				m_TaskList.Enqueue(newTask);
				return true;
			}
			return false;
		}

		public override void Start()
		{
			if (m_TaskList.Count > 0)
			{
				m_CurrentTask = m_TaskList.Dequeue();
				m_CurrentTask.Start();
			}
		}

		public override void Update()
		{
			if (null == m_CurrentTask && m_TaskList.Count > 0)
			{
				m_CurrentTask = m_TaskList.Dequeue();
				m_CurrentTask.Start();
			}
			// A finished task is ended here, and the next one is started on the following Update
			// call.
			if (null != m_CurrentTask)
			{
				if (m_CurrentTask.IsDone())
				{
					m_CurrentTask.End();
					m_CurrentTask = null;
				}
				else
				{
					m_CurrentTask.Update();
				}
			}
		}

		public override void End()
		{
			m_TaskList.Clear();
		}

		public override bool IsDone()
		{
			return (0 == m_TaskList.Count && null == m_CurrentTask);
		}
	}
}
