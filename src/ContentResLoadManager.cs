/*
 * Loads content resources by id, type and name, or by a key of the form id##type##name, and keeps
 * each loaded ContentResource in a cache until it is released. Requests become ContentResLoader
 * objects in a waiting list whose front runs first, so newer and repeated requests jump ahead.
 * Update runs up to QUEUE_LIMIT of them at once, caches their results, registers byte data with
 * ContentManager, calls their handlers and fires progress and completion events once nothing is
 * left. Repeat requests for a resource share one loader, and a newer image request for the same
 * Image overrides older ones.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Names one resource by its full key, for the multi-resource Load overloads.
	/// </summary>
	public class ResourceDef
	{
		public string ResourceKey;
		public ResourceDef(string resourceKey)
		{
			ResourceKey = resourceKey;
		}
		public ResourceDef(int contentID, int contentType, string resourceName)
		{
			ResourceKey = ContentHelper.GetResourceKey(contentID, contentType, resourceName);
		}
	}

	/// <summary>
	/// Passed as the callback source for image loads. Load finds earlier requests for the same
	/// Image through it and clears their image, so those requests skip setting the sprite.
	/// </summary>
	public class ImageHandler{
		public UnityEngine.UI.Image image = null;
		public Action<UnityEngine.UI.Image> handler = null;
	}

	public class ContentResLoadManager : MonoBehaviour {
		private static ContentResLoadManager m_Instance;
	
		public delegate void handleComplete(bool hasError);
		public delegate void handleProgress(int loaded, int total);

		/// <summary>
		/// At most five loaders run at once.
		/// </summary>
		public static readonly int QUEUE_LIMIT = 5;
	
		public event handleComplete notifyComplete;
		public event handleProgress notifyProgress;

		protected bool m_HasError = false;
	
		/// <summary>
		/// The largest waiting-list size seen since the manager was last idle. It serves as the
		/// total in progress reports and is reset to 0 when idle.
		/// </summary>
		protected int m_TotalProgressCount = 0;
	
		/// <summary>
		/// Loaders are taken from the front. New and re-requested loaders are put at the front, so
		/// the most recent request starts first.
		/// </summary>
		protected LinkedList<ContentResLoader> m_WaitLoadList = new LinkedList<ContentResLoader>();
		protected List<ContentResLoader> m_ExecLoadList = new List<ContentResLoader>();
	
		/// <summary>
		/// Keyed by resource key; the first resource stored for a key stays until Release removes
		/// it.
		/// </summary>
		protected Dictionary<string, ContentResource> m_ContentResourceMap = new Dictionary<string, ContentResource>();
	
		public static ContentResLoadManager Instance
		{
			get
			{
				if (null == m_Instance) {
					m_Instance = FindObjectOfType(typeof(ContentResLoadManager)) as ContentResLoadManager;
				}
			
				if (null == m_Instance) {
					var gameObject = new GameObject("ContentResLoadManager");
					m_Instance = gameObject.AddComponent<ContentResLoadManager>();
					DontDestroyOnLoad(m_Instance);
				}
			
				return m_Instance;
			}
		}
		
		/// <summary>
		/// Splits on "##" and needs at least three parts, with integer first and second parts;
		/// otherwise it returns without touching the image. Example: "12##3##icon.png" loads id 12,
		/// type 3, name icon.png; parts after the third are ignored.
		/// </summary>
		public void LoadImage(string resourceKey, UnityEngine.UI.Image image, Action<UnityEngine.UI.Image> handler = null)
		{
			if (string.IsNullOrEmpty(resourceKey)) {
				return;
			}
			
			string[] tokens = Regex.Split(resourceKey, "##");
			
			if (tokens.Length < 3) {
				return;
			}
			
			int contentID = 0;
			
			if (!int.TryParse(tokens[0], out contentID)) {
				return;
			}
			
			int contentType = 0;
			
			if (!int.TryParse(tokens[1], out contentType)) {
				return;
			}
			
			string resourceName = tokens[2];
			
			LoadImage(contentID, contentType, resourceName, image, handler);
		}
		
		/// <summary>
		/// The image stays hidden until its sprite is set. If the resource is not found, or a newer
		/// request for the same image cleared this one, the image stays hidden and handler is not
		/// called. With a null image the resource is only loaded into the cache.
		/// </summary>
		public void LoadImage(int contentID, int contentType, string resourceName, UnityEngine.UI.Image image, Action<UnityEngine.UI.Image> handler = null)
		{
			ImageHandler param = null;
			
			if (image != null) {
				image.enabled = false;
				
				param = new ImageHandler();
				param.image = image;
				param.handler = handler;
			}
			
			if (param != null) {
				Load(contentID, contentType, resourceName, (ContentResource resource, object source)=>
				     {
					ImageHandler handler1 = source as ImageHandler;
					
					if (handler1 != null && resource != null && handler1.image != null) {
						handler1.image.enabled = true;
						handler1.image.sprite = resource.CreateSprite();
						
						if (handler1.handler != null) {
							handler1.handler(handler1.image);
						}
					}
					
				}, param);
			}
			else {
				Load(contentID, contentType, resourceName);
			}
		}
		
		protected void LoadImageComplete(ContentResource resource, object source)
		{
		}
		
		/// <summary>
		/// A null action loads the resource without any callback.
		/// </summary>
		public void Load(string resourceKey, Action<ContentResource, object> handleLoadComplete, object source)
		{
			MessageHandler<ContentResource> handler = null;
			
			if (handleLoadComplete != null) {
				handler = new MessageHandler<ContentResource>(handleLoadComplete, source);
			}
			
			Load(resourceKey, handler);
		}
	
		public void Load(string resourceKey, Action<ContentResource> handleLoadComplete = null) 
		{
			MessageHandler<ContentResource> handler = null;
		
			if (handleLoadComplete != null) {
				handler = new MessageHandler<ContentResource>(handleLoadComplete);
			}
		
			Load(resourceKey, handler);
		}
		
		/// <summary>
		/// Parses the key the same way as the string LoadImage overload; a rejected key returns
		/// without calling handler.
		/// </summary>
		public void Load(string resourceKey, MessageHandler<ContentResource> handler)
		{
			if (string.IsNullOrEmpty(resourceKey)) {
				return;
			}
			
			string[] tokens = Regex.Split(resourceKey, "##");
			
			if (tokens.Length < 3) {
				return;
			}
			
			int contentID = 0;
			
			if (!int.TryParse(tokens[0], out contentID)) {
				return;
			}
			
			int contentType = 0;
			
			if (!int.TryParse(tokens[1], out contentType)) {
				return;
			}
			
			string resourceName = tokens[2];
			
			Load(contentID, contentType, resourceName, handler);
		}
	
		public void Load(int contentID, int contentType, string resourceName, Action<ContentResource, object> handleLoadComplete, object source)
		{
			MessageHandler<ContentResource> handler = null;
			
			if (handleLoadComplete != null) {
				handler = new MessageHandler<ContentResource>(handleLoadComplete, source);
			}
			
			Load(contentID, contentType, resourceName, handler);
		}
	
		public void Load(int contentID, int contentType, string resourceName, Action<ContentResource> handleLoadComplete = null)
		{
			MessageHandler<ContentResource> handler = null;
			
			if (handleLoadComplete != null) {
				handler = new MessageHandler<ContentResource>(handleLoadComplete);
			}
			
			Load(contentID, contentType, resourceName, handler);
		}
	
		public void Load(int contentID, int contentType, string resourceName, MessageHandler<ContentResource> handler)
		{
			// The converted name is used for the patch lookup, the cache key and loader matching
			// below.
			resourceName = ContentHelper.ConvertPlatformResourceName(resourceName);
			
			if (handler != null)
			{
				ImageHandler param1 = null;
				
				if (handler.getParam() != null && handler.getParam() is ImageHandler){
					param1 = (ImageHandler)handler.getParam();
				}
				
				// Detaches every waiting or running request that targets the same Image, so only
				// the latest request sets its sprite. The detached callbacks still run but skip
				// the sprite.
				if (param1 != null) {
					List<ContentResLoader> oldResLoaders = new List<ContentResLoader>();
					
					foreach (ContentResLoader loader1 in m_WaitLoadList){
						oldResLoaders.Add(loader1);
					}
					
					foreach (ContentResLoader loader2 in m_ExecLoadList) {
						oldResLoaders.Add(loader2);
					}
					
					foreach (ContentResLoader loader3 in oldResLoaders) {
						List<MessageHandler<ContentResource>> handleLoadComplete = loader3.GethandleLoadCompleteList();
						
						for (int i = 0; i < handleLoadComplete.Count; i++){
							ImageHandler param2 = handleLoadComplete[i].getParam() as ImageHandler;
							
							if (param2 != null && param2.image == param1.image){
								param2.image = null;
							}
						}
					}
				}
			}
			
			// Both this check and the cache check notify before returning, so the handler can run
			// before Load returns. With no handler, neither check returns and the request is
			// queued; the loader then finds any cached resource in TryGo and finishes at once.
			if (ContentManager.Instance.GetPatchResource(contentID, contentType, resourceName) == null && handler != null) {
				handler.Notify(null);
				return;
			}
			
			string resourceKey = ContentHelper.GetResourceKey(contentID, contentType, resourceName);
			
			if (m_ContentResourceMap.ContainsKey(resourceKey) && handler != null) {
				handler.Notify(m_ContentResourceMap[resourceKey]);
				return;
			}
			
			// If a loader is already waiting, the handler joins it and the loader moves to the
			// front, so it starts next.
			foreach (ContentResLoader asyncLoader in m_WaitLoadList) {
				if (asyncLoader.GetContentID() == contentID && asyncLoader.GetContentType() == contentType && asyncLoader.GetResourceName() == resourceName) {
					asyncLoader.AddHandleLoadComplete(handler);
					
					m_WaitLoadList.Remove(asyncLoader);
					m_WaitLoadList.AddFirst(asyncLoader);
					
					return;
				}
			}
			
			// If a loader is already running, the handler joins it and is called when that loader
			// finishes.
			foreach (ContentResLoader asyncLoader in m_ExecLoadList) {
				if (asyncLoader.GetContentID() == contentID && asyncLoader.GetContentType() == contentType && asyncLoader.GetResourceName() == resourceName) {
					asyncLoader.AddHandleLoadComplete(handler);
					
					return;
				}
			}
			
			// The loader does not start here; Update starts it on a later frame.
			ContentResLoader loader = new ContentResLoader(contentID, contentType, resourceName, handler);
			
			m_WaitLoadList.AddFirst(loader);
		}
	
		public void Load(ResourceDef[] resources, Action<List<ContentResource>> handleLoadComplete)
		{
			ContentMultiResLoader multiResLoader = new ContentMultiResLoader();
		
			foreach (ResourceDef resource in resources) {
				multiResLoader.Add(resource.ResourceKey);
			}
		
			multiResLoader.Go(handleLoadComplete);
		}
		
		public void Load(ResourceDef[] resources, Action<List<ContentResource>,object> handleLoadComplete, object source = null)
		{
			ContentMultiResLoader multiResLoader = new ContentMultiResLoader();
			
			foreach (ResourceDef resource in resources) {
				multiResLoader.Add(resource.ResourceKey);
			}
			
			multiResLoader.Go(handleLoadComplete, source);
		}
		
		/// <summary>
		/// Keys containing "SPINE@" are first mapped through ContentManager to a resource key. A
		/// cached resource is released and dropped, and when its name contains "df.", its content
		/// entry is also removed from ContentManager. Keys not in the cache are ignored.
		/// </summary>
		public void Release(string key)
		{
			if (key.IndexOf("SPINE@") >= 0)
			{
				int id = ContentManager.Instance.GetIDFromSpineName(key);
				key = ContentManager.Instance.GetSpineResourceName(id);
			}
			
			if (m_ContentResourceMap.ContainsKey(key))
			{
				m_ContentResourceMap[key].Release();
				m_ContentResourceMap.Remove(key);
				
				string[] tokens = Regex.Split(key, "##");
				
				if (tokens.Length >= 3 && tokens[2].IndexOf("df.") >= 0) {
					int contentID   = int.Parse(tokens[0]);
					int contentType = int.Parse(tokens[1]);
					
					ContentManager.Instance.RemoveContent(contentID, contentType);
				}
			}
		}
	
		/// <summary>
		/// Releases each resource listed in the patch content; does nothing when ContentManager has
		/// no patch content for this id and type.
		/// </summary>
		public void Release(int contentID, int contentType)
		{
			PatchContent content = ContentManager.Instance.GetPatchContent(contentID, contentType);
		
			if (content != null) {
				foreach (PatchContent.PatchContentResource resource in content.resources) {
					Release(contentID, contentType, resource.resourceName);
				}
			}
		}
	
		public void Release(int contentID, int contentType, string resourceName)
		{
			string key = ContentHelper.GetResourceKey(contentID, contentType, resourceName);
		
			Release(key);
		}
	
		/// <summary>
		/// Reads only the cache, so it returns null for resources still loading or never loaded.
		/// </summary>
		public ContentResource GetContentResource(int contentID, int contentType, string resourceName)
		{
			string key = ContentHelper.GetResourceKey(contentID, contentType, resourceName);
		
			if (m_ContentResourceMap.ContainsKey(key)) {
				return m_ContentResourceMap[key];
			}
		
			return null;
		}
	
		public bool IsExists(int id, int type, string resourceName)
		{
			return IsExists(ContentHelper.GetResourceKey(id, type, resourceName));
		}
	
		/// <summary>
		/// Takes a full resource key, not a bare resource name.
		/// </summary>
		public bool IsExists(string resourceName)
		{
			if (m_ContentResourceMap.ContainsKey(resourceName)) {
				return true;
			}
			
			return false;
		}
	
		public void Start()
		{
		}

		public void Update()
		{
			bool hasStateChange = false;
			
			// The index advances only when no loader is removed.
			for (int i=0; i<m_ExecLoadList.Count;) {
				if (m_ExecLoadList[i].IsDone()) {
					hasStateChange = true;
					
					// A load that finds nothing records the resource as needing a patch and marks
					// the current batch as errored.
					if (m_ExecLoadList[i].IsNotExists()) {
						ContentManager.Instance.AddNeedPatchResource(m_ExecLoadList[i].GetContentID(), m_ExecLoadList[i].GetContentType(), m_ExecLoadList[i].GetResourceName());
						
						m_HasError = true;
					}
					
					ContentResource resource = m_ExecLoadList[i].GetResource();
					
					if (resource != null)
					{
						string resourceKey = resource.GetResourceKey();
						
						if (!m_ContentResourceMap.ContainsKey(resourceKey)) {
							m_ContentResourceMap[resourceKey] = resource;
						}
						
						if (resource.IsByteData) {
							object data = resource.GetData<object>(string.Empty);
							
							if (data != null) {
								// Byte-data resources are read by reflection through a baseContent
								// property; data that failed to decode (the "invalid" marker) has none.
								System.Reflection.PropertyInfo baseContentProperty = data.GetType().GetProperty("baseContent");
								BaseContent baseContent = (baseContentProperty != null) ? (BaseContent)baseContentProperty.GetValue(data, null) : null;
								
								if (baseContent != null) {
									ContentManager.Instance.AddContent(baseContent.id, (int)baseContent.type, data);
								}
							}
						}
					}
					
					// Handlers run after the resource is cached, so they can read it back. Release
					// must come after them because it clears the handler list. A load that finds
					// nothing passes null to its handlers.
					m_ExecLoadList[i].NotifyLoadComplete();
					m_ExecLoadList[i].Release();
					m_ExecLoadList.RemoveAt(i);
				}
				else {
					++i;
				}
			}
			
			if (hasStateChange) {
				NotifyProgress();
			}
			
			// The total is raised after the progress report. Example: if 8 are waiting on the
			// first frame, the total becomes 8 and 5 start; if 2 then finish, 3 running and 3
			// waiting report 2 of 8.
			if (m_TotalProgressCount < m_WaitLoadList.Count) {
				m_TotalProgressCount = m_WaitLoadList.Count;
			}
			
			while (true) {
				if (m_WaitLoadList.Count == 0) {
					break;
				}
				// Loaders start from the front of the waiting list until five are running.
				if (m_ExecLoadList.Count >= QUEUE_LIMIT) {
					break;
				}
				ContentResLoader loader = m_WaitLoadList.First.Value;
				
				m_WaitLoadList.RemoveFirst();
				loader.Go();
				m_ExecLoadList.Add(loader);
			}
			
			// Runs on every idle frame. The events fire only if someone subscribed since the last
			// idle frame, and the error flag starts over for the next batch.
			if (m_WaitLoadList.Count == 0 && m_ExecLoadList.Count == 0) {
				NotifyComplete();
				notifyProgress = null;
				notifyComplete = null;
				m_TotalProgressCount = 0;
				m_HasError = false;
			}
		}
		
		/// <summary>
		/// Releases and drops every waiting and running loader without calling their handlers; the
		/// cache is left as it is.
		/// </summary>
		public void RemoveAll()
		{
			foreach (ContentResLoader loader in m_WaitLoadList)
			{
				loader.Release();
			}
			
			m_WaitLoadList.Clear();
			
			foreach (ContentResLoader loader in m_ExecLoadList)
			{
				loader.Release();
			}
			
			m_ExecLoadList.Clear();
		}
		
		public bool IsLoading()
		{
			if (m_WaitLoadList.Count > 0 || m_ExecLoadList.Count > 0) {
				return true;
			}
			
			return false;
		}
		
		protected void NotifyProgress()
		{
			int inProgressCount = m_WaitLoadList.Count + m_ExecLoadList.Count;
			int completeCount = m_TotalProgressCount - inProgressCount;
			
			if (notifyProgress != null) {
				notifyProgress(completeCount, m_TotalProgressCount);
			}
		}
		
		/// <summary>
		/// Listeners are dropped after they are called, so a listener that subscribes again from
		/// inside the call is dropped as well.
		/// </summary>
		protected void NotifyComplete()
		{
			if (notifyComplete != null) {
				notifyComplete(m_HasError);
			}
			
			notifyProgress = null;
			notifyComplete = null;
		}
	}
}
