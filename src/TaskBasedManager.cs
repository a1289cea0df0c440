/*
 * Runs queued work items a few at a time from a MonoBehaviour's Update. Each Task gets Start once
 * when it leaves the queue, Update every frame while IsDone is false, and End once IsDone turns
 * true, after which it is dropped. ActionTask and SimpleActionTask wrap delegates, and
 * ImageDownloadTask fetches an image with WWW and applies it as a sprite in End.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public abstract class Task
	{
		public abstract void Start();
		public abstract void Update();
		public abstract void End();
		public abstract bool IsDone();
	}
	
	public class ActionTask : Task
	{
		public delegate void ActionDelegate(object parameter);
		public delegate bool DoneDelegate();
		object m_Parameter = null;
		public ActionTask (ActionDelegate onAction, DoneDelegate onDone, object parameter)
		{
			this.OnAction = onAction;
			this.OnDone = onDone;
			this.m_Parameter = parameter;
		}
		public ActionDelegate OnAction;
		public DoneDelegate OnDone;
		public override void Start()
		{
			if( OnAction != null )
			{
				OnAction(m_Parameter);
			}
		}
		public override void Update(){}
		public override void End()
		{
			OnAction = null;
			OnDone = null;
		}
		
		/// <summary>
		/// With no done delegate the task counts as finished, so it ends on the next manager
		/// update.
		/// </summary>
		public override bool IsDone()
		{
			if( OnDone != null )
			{
				return OnDone();
			}
			return true;
		}
	}
	
	public class SimpleActionTask : Task
	{
		private System.Action<object> m_Action;
		private object m_Parameter;
		
		public SimpleActionTask(System.Action<object> action,object parameter)
		{
			m_Action = action;
			m_Parameter = parameter;
		}
		
		public override void Start()
		{
			if(m_Action != null)
			{
				m_Action(m_Parameter);
			}
		}
		public override void Update(){}
		public override void End()
		{
			m_Action = null;
		}
		/// <summary>
		/// Always done, so the task holds a working slot for exactly one frame after Start.
		/// </summary>
		public override bool IsDone()
		{
			return true;
		}
	}
	
	
	
	internal class ImageDownloadTask : Task
	{
	    public ImageDownloadTask(Image image,string url)
		{
			// The weak reference keeps the pending task from holding the Image alive, and End
			// skips the Image once it has been collected.
			m_Image = new System.WeakReference(image);
			m_URL = url;
			
		}
		public override void Start()
		{			
			var path = m_URL;
			if (!String.IsNullOrEmpty(path))
			{
				if(path.IndexOf("jar:") == -1)
					path = "file://" + path;
				www = new WWW(path);
				
			}
			
		}
		public override void Update(){}
		public override void End()
		{
			// The sprite is applied only when the download finished without an error and the Image
			// still exists.
			if(www != null && www.isDone && string.IsNullOrEmpty(www.error) && m_Image != null && m_Image.IsAlive)
			{
				Image iamgeComponent = m_Image.Target as Image;
				if(iamgeComponent != null)
				{
					Texture2D texture = www.texture;
					iamgeComponent.sprite = Sprite.Create(texture,new Rect(0f,0f,texture.width,texture.height),new Vector2(0.5f,0.5f));
				}		
			}		
		}
		
		public override bool IsDone()
		{
			// An empty URL leaves www null, which counts as done.
			return (www == null || (www != null && www.isDone))?true:false;
		}
		
		private WWW www;
		private WeakReference m_Image;
		private string m_URL;
	}
	
	public class TaskBasedManager : MonoBehaviour
	{
		private Queue<Task> m_NewTaskList;
		private List<Task> m_WorkingTaskList;
		private List<Task> m_TaskDoneList;

		/// <summary>
		/// At most three tasks run at once, and Update starts at most one queued task per frame.
		/// </summary>
		protected int m_MaxConcurrentWorkingTasks = 3;
		
		protected void Awake ()
		{
			m_NewTaskList = new Queue<Task>(16);
			m_WorkingTaskList = new List<Task>(8);
			m_TaskDoneList = new List<Task>(4);
		}
		
		public void AddTask(Task task)
		{
			if(task != null)
			{
				m_NewTaskList.Enqueue(task);
			}
		}
		
		protected void Update ()
		{
			m_WorkingTaskList.ForEach(
				(task) =>
				{
					if(task.IsDone())
					{
						task.End();
						// Removal is deferred to m_TaskDoneList so the working list is not changed
						// while ForEach walks it.
						m_TaskDoneList.Add(task);
					}else
					{
						task.Update();
					}
				}
			);
			m_TaskDoneList.ForEach((task) => { m_WorkingTaskList.Remove(task); });
			m_TaskDoneList.Clear();
			
			// This check runs after the cleanup, so a slot freed this frame can be refilled in the
			// same frame.
			if(m_NewTaskList.Count > 0 && m_WorkingTaskList.Count < m_MaxConcurrentWorkingTasks)
			{
				Task task = m_NewTaskList.Dequeue();
				if(task != null)
				{
					task.Start();
					m_WorkingTaskList.Add(task);
				}
			}
		}

		protected void OnDestroy ()
		{
			m_TaskDoneList.Clear();
			m_TaskDoneList = null;
			m_WorkingTaskList.Clear();
			m_WorkingTaskList = null;
		}
	}
}
