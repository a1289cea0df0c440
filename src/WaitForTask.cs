/*
 * Finishes when every task it waits for reports done, then runs the stored action with its
 * parameter in End.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class WaitForTask : Task
	{
		private List<Task> m_WaitForList;
		private Action<object> m_Action;
		private object m_Parameter;
		public WaitForTask(Action<object> action, object parameter) : base() 
		{
			m_WaitForList = new List<Task>(4);
			m_Action = action;
			m_Parameter = parameter;
		}

		public void WaitFor(Task task)
		{
			m_WaitForList.Add(task);
		}

		public override void Start() { }
		public override void Update() { }
		public override void End()
		{
			if (null != m_Action)
				m_Action(m_Parameter);
		}

        /// <summary>
        /// An empty list counts as done. The waited tasks are not started or updated here, so
        /// something else must drive them.
        /// </summary>
        public override	bool IsDone()
        {
			bool is_done = true;
			m_WaitForList.ForEach(task => { is_done &= task.IsDone(); });
            return is_done;
        }
    }
}
