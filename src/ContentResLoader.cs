/*
 * Loads one resource from local storage, trying the document location first and then the system
 * location, and only locations whose file exists. Each file read is checked against the size and
 * MD5 in ContentManager's patch entry. A failed check moves on to the next location, and running
 * out of locations ends the load as not found. Byte-data resources are handed with their bytes to
 * a ContentProtobufLoaderTask on ContentResourceTaskWorkerPool; other resources are created
 * directly. The manager calls the collected handlers through NotifyLoadComplete.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class ContentResLoader
	{
		protected enum ResPathType
		{
			None = 0,
			InDocument,
			InSystem,
			InNetwork,
			Invalid
		}
	
		/// <summary>
		/// The last location tried. Go resets it to None, and each CreateNextWWW call moves it one
		/// step on.
		/// </summary>
		protected ResPathType m_ResPathType;
	
		protected int m_ContentID;
		protected int m_ContentType;
		protected string m_ResourceName;
		
		protected List<MessageHandler<ContentResource>> m_HandleLoadCompleteList;
		
		protected ContentResource m_ContentResource;
		
		protected SimpleWWW m_SimpleWWW;
		
		/// <summary>
		/// Set once every location has failed; the resource is then null.
		/// </summary>
		protected bool m_IsNotExists;
		protected bool m_IsDone;
	
		protected ThreadedJob m_ContentResourceCreateJob;
	
		public ContentResLoader(int contentID, int contentType, string resourceName, MessageHandler<ContentResource> handleLoadComplete)
		{
			m_ContentID      = contentID;
			m_ContentType    = contentType;
			m_ResourceName   = resourceName;
			
			m_HandleLoadCompleteList = new List<MessageHandler<ContentResource>>();
			
			// A null handler is not stored.
			AddHandleLoadComplete(handleLoadComplete);
		}
		
		public void Go()
		{
			m_IsNotExists = false;
			m_IsDone      = false;
			
			m_ResPathType = ResPathType.None;
			
			m_ContentResourceCreateJob = null;
			
			TryGo();
		}
		
		/// <summary>
		/// After Release, NotifyLoadComplete calls nobody, because the handler list is empty.
		/// </summary>
		public void Release()
		{
			if (m_SimpleWWW != null) {
				m_SimpleWWW.Release();
			}
			
			m_HandleLoadCompleteList.Clear();
		}
		
		public void AddHandleLoadComplete(MessageHandler<ContentResource> handleLoadComplete)
		{
			if (handleLoadComplete != null) {
				m_HandleLoadCompleteList.Add(handleLoadComplete);
			}
		}
		
		/// <summary>
		/// Returns the live list, not a copy; the manager edits the image of entries in it.
		/// </summary>
		public List<MessageHandler<ContentResource>> GethandleLoadCompleteList()
		{
			return m_HandleLoadCompleteList;
		}
		
		/// <summary>
		/// Steps from None to InDocument to InSystem to Invalid. A location whose file is missing
		/// is skipped by recursion, so with a missing document file and an existing system file,
		/// one call ends at InSystem with a request built but not started. Invalid leaves
		/// m_SimpleWWW null.
		/// </summary>
		protected void CreateNextWWW()
		{
			switch (m_ResPathType)
			{
				case ResPathType.None        : m_ResPathType = ResPathType.InDocument; break;
				case ResPathType.InDocument  : 
				{
					m_ResPathType = ResPathType.InSystem;
				}break;
				case ResPathType.InSystem    : m_ResPathType = ResPathType.Invalid    ; break;
				default: m_ResPathType = ResPathType.Invalid ; break;
			}
			
			string path = string.Empty;
			
			switch (m_ResPathType)
			{
				case ResPathType.InDocument: path = ContentHelper.GetDocumentPath(m_ContentID, m_ContentType, m_ResourceName); break;
				case ResPathType.InSystem  : path = ContentHelper.GetSystemPath(m_ContentID, m_ContentType, m_ResourceName);  break;
				case ResPathType.InNetwork :
				{
					path = string.Format("{0}Request.php?id={1}&type={2}&version={3}&file={4}", ContentManager.SERVER_HOST, m_ContentID, m_ContentType, ContentManager.PATCH_VERSION, m_ResourceName);
				}
				break;
				default    : path = string.Empty; break;
			}
			
			if (string.IsNullOrEmpty(path)) {
				m_SimpleWWW = null;
				m_ResPathType = ResPathType.Invalid;
				
				return;
			}
			
			if (!ContentHelper.IsFileExists(path)){
				CreateNextWWW();
				return;
			}
			
			m_SimpleWWW = SimpleWWW.Create(path);
			m_SimpleWWW.notifyComplete += new SimpleWWW.handleComplete(Done);
			m_SimpleWWW.allowEmpty = true;
			
			switch (m_ResPathType)
			{
				case ResPathType.InDocument:
					m_SimpleWWW.timeout = 30.0f;
					m_SimpleWWW.retryCount = 1;
					break;
				case ResPathType.InSystem:
					m_SimpleWWW.timeout = 30.0f;
					m_SimpleWWW.retryCount = 1;
					break;
				case ResPathType.InNetwork:
					m_SimpleWWW.timeout = 60.0f;
					m_SimpleWWW.retryCount = 0;
					break;
				default    :
					m_SimpleWWW.timeout = 5.0f;
					m_SimpleWWW.retryCount = 1;
					break;
			}
		}
		
		/// <summary>
		/// A resource already in the manager's cache ends the load at once without reading a file.
		/// Otherwise the request for the next location is started, or the load ends as not found
		/// when no location is left. m_ResPathType is not reset here, so calls from Done continue
		/// the sequence.
		/// </summary>
		protected void TryGo()
		{
			m_IsNotExists = false;
			m_IsDone = false;
			
			m_ContentResource = ContentResLoadManager.Instance.GetContentResource(m_ContentID, m_ContentType, m_ResourceName);
			
			if (m_ContentResource != null) {
				m_IsDone = true;
			}
			else {
				CreateNextWWW();
				
				if (m_ResPathType != ResPathType.Invalid) {
					m_SimpleWWW.Go();
				}
				else {
					m_IsNotExists = true;
					m_IsDone = true;
				}
				
				UnityEngine.Debug.Log(string.Format("Load : {0}, {1}, {2}", m_ContentID, m_ContentType, m_ResourceName));
			}
		}
		
		/// <summary>
		/// A missing response, a missing patch entry, or a size or MD5 mismatch all count as a
		/// failed location.
		/// </summary>
		public void Done(UnityEngine.WWW www)
		{
			if (www != null) {
				PatchContent.PatchContentResource pcr = ContentManager.Instance.GetPatchResource(m_ContentID, m_ContentType, m_ResourceName);
				
				if (pcr != null)
				{
					if (ContentHelper.Verify(www.bytes, pcr.size, pcr.md5))
					{
					}
					else
					{
						m_IsNotExists = true;
					}
				}
				else
				{
					m_IsNotExists = true;
				}
			}
			else {
				m_IsNotExists = true;
			}
			
			// After a failed check, the next location is tried; when all are used up, TryGo has
			// already ended the load as not found, with no resource.
			if (m_IsNotExists)
			{
				TryGo();
				
				return;
			}
			
			UnityEngine.Debug.Log(string.Format("Load Complete : {0}, {1}, {2}", m_ContentID, m_ContentType, m_ResourceName));
			
			m_ContentResource = new ContentResource(m_ContentID, m_ContentType, m_ResourceName);
			
			// For byte data, m_IsDone stays false here; the load only counts as done once
			// MarkIsDone is called.
			if (m_ContentResource.IsByteData) {
				ContentResourceTaskWorkerPool.Instance.AddTask(new ContentProtobufLoaderTask(this, www.bytes));
			}
			else {
			    m_ContentResource.Create(www);
				m_IsDone = true;
			}
		}

		public void MarkIsDone()
		{
			m_IsDone = true;
		}
		
		public bool IsDone()
		{
			return m_IsDone;
		}
		
		public bool IsNotExists()
		{
			return m_IsNotExists;
		}
		
		public int GetContentID()
		{
			return m_ContentID;
		}
		
		public int GetContentType()
		{
			return m_ContentType;
		}
		
		public string GetResourceName()
		{
			return m_ResourceName;
		}
		
		public ContentResource GetResource()
		{
			return m_ContentResource;
		}
		
		/// <summary>
		/// Handlers get null when the load ended as not found.
		/// </summary>
		public void NotifyLoadComplete()
		{
			foreach (MessageHandler<ContentResource> handleLoadComplete in m_HandleLoadCompleteList) {
				if (handleLoadComplete != null) {
					handleLoadComplete.Notify(m_ContentResource);
				}
			}
		}
	}
}
