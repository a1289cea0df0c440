/*
 * Downloads patch resources that ContentManager lists as needed, running at most QUEUE_LIMIT
 * downloads at once from a per-frame Update. Resources are registered with Add and deduplicated by
 * resource key. Go turns each one into a ContentResDownloader in a waiting queue. Update moves
 * finished downloads out, fills the running list from the queue, and reports progress and
 * completion through events. A fully finished run clears every registered resource, so the next
 * run needs fresh calls to Add.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class ContentResDownloadManager : MonoBehaviour {
		private static ContentResDownloadManager m_Instance;

		public static readonly int QUEUE_LIMIT = 30;
		
		/// <summary>
		/// Reuses any instance already in the scene; otherwise it creates one on a new GameObject
		/// that is kept across scene loads.
		/// </summary>
		public static ContentResDownloadManager Instance
		{
			get
			{
				if (null == m_Instance) {
					m_Instance = FindObjectOfType(typeof(ContentResDownloadManager)) as ContentResDownloadManager;
				}
				
				if (null == m_Instance) {
					var gameObject = new GameObject("ContentResDownloadManager");
					m_Instance = gameObject.AddComponent<ContentResDownloadManager>();
					DontDestroyOnLoad(m_Instance);
				}
				
				return m_Instance;
			}
		}

		public delegate void handleComplete(bool hasError);
		public delegate void handleProgress(int loaded, int total);
		
		public event handleComplete notifyComplete;
		public event handleProgress notifyProgress;

		/// <summary>
		/// Go sets this and the end of a run clears it; Update does nothing while it is false.
		/// </summary>
		protected bool m_Running = false;
		/// <summary>
		/// Stays set for the rest of a run once any save or check fails, and is reported once
		/// through notifyComplete.
		/// </summary>
		protected bool m_HasError = false;
		
		/// <summary>
		/// The map and the list hold the same resources. The map guards against duplicates; the
		/// list keeps Add order and gives the progress total.
		/// </summary>
		protected Dictionary<string, PatchInfo.PatchResource> m_PatchResourceMap = new Dictionary<string, PatchInfo.PatchResource>();
		protected List<PatchInfo.PatchResource> m_PatchResourceList = new List<PatchInfo.PatchResource>();
		protected Queue<ContentResDownloader> m_WaitDownloadQueue = new Queue<ContentResDownloader>();
		protected List<ContentResDownloader> m_ExecDownloadList = new List<ContentResDownloader>();
		
		public void Clear()
		{
			m_PatchResourceMap.Clear();
			m_PatchResourceList.Clear();
			
			m_WaitDownloadQueue.Clear();
			m_ExecDownloadList.Clear();
		}
		
		/// <summary>
		/// Skips keys already registered and resources for which ContentManager has no patch entry.
		/// Size and md5 are copied from that entry for the later check of the downloaded bytes.
		/// </summary>
		public void Add(int contentID, int contentType, string resourceName)
		{
			string resourceKey = ContentHelper.GetResourceKey(contentID, contentType, resourceName);
			
			if (m_PatchResourceMap.ContainsKey(resourceKey)) {
				return;
			}
			
			PatchContent.PatchContentResource resource = ContentManager.Instance.GetPatchResource(contentID, contentType, resourceName);
			
			if (resource == null) {
				return;
			}
			
			PatchInfo.PatchResource patchResource = new PatchInfo.PatchResource();
			patchResource.contentID   = contentID;
			patchResource.contentType = contentType;
			patchResource.resourceName = resourceName;
			patchResource.size = resource.size;
			patchResource.md5  = resource.md5;
			
			Add(patchResource);
		}
		
		public void Add(PatchInfo.PatchResource patchResource)
		{
			string resourceKey = ContentHelper.GetResourceKey(patchResource.contentID, patchResource.contentType, patchResource.resourceName);
			
			if (!m_PatchResourceMap.ContainsKey(resourceKey)) {
				m_PatchResourceMap[resourceKey] = patchResource;
				m_PatchResourceList.Add(patchResource);
			}
		}
		
		public bool HasPatchFiles()
		{
			if (m_PatchResourceList.Count > 0) {
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Resources added after Go are not queued until Go is called again. With nothing
		/// registered, the next Update ends the run at once and reports no error.
		/// </summary>
		public void Go()
		{
			m_HasError = false;
			m_Running = true;
			
			foreach (PatchInfo.PatchResource patchResource in m_PatchResourceList) {
				ContentResDownloader ProjLoader = new ContentResDownloader(patchResource);
				m_WaitDownloadQueue.Enqueue(ProjLoader);
			}
			
			NotifyProgress();
		}
		
		public void Update()
		{
			if (!m_Running) {
				return;
			}
			
			bool hasStateChange = false;
			
			// The index only advances when nothing is removed, so the list can shrink in place.
			for (int i=0;i<m_ExecDownloadList.Count;) {
				if (m_ExecDownloadList[i].IsDone()) {
					hasStateChange = true;
					
					// A failed save or check marks the whole run as errored but still counts as
					// finished; only saved resources are dropped from the need-patch set.
					if (m_ExecDownloadList[i].IsFailSave() || m_ExecDownloadList[i].IsFailVerify()) {
						m_HasError = true;
					}
					else {
						ContentManager.Instance.RemoveNeedPatchResource(m_ExecDownloadList[i].GetContentID(), m_ExecDownloadList[i].GetContentType(), m_ExecDownloadList[i].GetResourceName());
					}
					
					m_ExecDownloadList.RemoveAt(i);
				}
				else {
					++i;
				}
			}
			
			if (hasStateChange) {
				NotifyProgress();
			}
			
			while (true) {
				if (m_WaitDownloadQueue.Count == 0) {
					break;
				}
				
				// QUEUE_LIMIT is 30, so with 50 queued the first frame starts 30, and the rest
				// start as running ones finish.
				if (m_ExecDownloadList.Count >= QUEUE_LIMIT) {
					break;
				}
				
				ContentResDownloader loader = m_WaitDownloadQueue.Dequeue();
				
				loader.Go();
				m_ExecDownloadList.Add(loader);
			}
			
			// Clearing and dropping listeners happen before the completion call, so
			// each subscription hears completion at most once.
			if (m_WaitDownloadQueue.Count == 0 && m_ExecDownloadList.Count == 0) {
				Clear();
				m_Running = false;
				NotifyComplete();
			}
		}
		
		protected void NotifyProgress()
		{
			// Example: with 10 registered, 4 waiting and 3 running, this reports 3 complete of 10.
			int inProgressCount = m_WaitDownloadQueue.Count + m_ExecDownloadList.Count;
			int totalCount = m_PatchResourceList.Count;
			int completeCount = totalCount - inProgressCount;
			
			if (notifyProgress != null) {
				notifyProgress(completeCount, totalCount);
			}
		}
		
		/// <summary>
		/// Listeners are dropped before they are called, so one may subscribe again and call Go.
		/// </summary>
		protected void NotifyComplete()
		{
			handleComplete completeHandlers = notifyComplete;
			notifyProgress = null;
			notifyComplete = null;
			if (completeHandlers != null) {
				completeHandlers(m_HasError);
			}
		}
	}
}
