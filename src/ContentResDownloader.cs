/*
 * Brings one patch resource up to date. It finishes at once when the document or system copy
 * already matches the expected MD5. Otherwise it requests the file from
 * ContentManager.SERVER_HOST, then checks and saves the response. The manager polls IsDone and the
 * two failure flags after Go.
 */
namespace GalriVo.Inverse
{
	public class ContentResDownloader
	{
		protected PatchInfo.PatchResource m_Resource;
		
		protected SimpleWWW www;
		
		protected bool m_IsFailSave;
		protected bool m_IsFailVerify;
		protected bool m_IsDone;
		
		public ContentResDownloader(PatchInfo.PatchResource resource)
		{
			m_Resource = resource;
		}
		
		public void Go()
		{
			m_IsFailSave   = false;
			m_IsFailVerify = false;
			m_IsDone       = false;
			
			// The document copy is checked first. An early finish sets no failure flag, so the
			// manager treats it as a success.
			string documentPath = ContentHelper.GetDocumentPath(m_Resource.contentID, m_Resource.contentType, m_Resource.resourceName);
			
			if (ContentHelper.GetMD5(documentPath) == m_Resource.md5) {
				m_IsDone = true;
				return;
			}
			
			string systemPath = ContentHelper.GetSystemPath(m_Resource.contentID, m_Resource.contentType, m_Resource.resourceName);
			
			if (ContentHelper.GetMD5(systemPath) == m_Resource.md5) {
				m_IsDone = true;
				return;
			}			
			
			PatchContent patchContent = ContentManager.Instance.GetPatchContent(m_Resource.contentID, m_Resource.contentType);
			
			// Falls back to version 0 when ContentManager has no patch content for this id and
			// type.
			int version = 0;
			
			if (patchContent != null) {
				version = patchContent.version;
			}
			
			string httpPath = string.Format("{0}Request.php?id={1}&type={2}&version={3}&file={4}&loc={5}", ContentManager.SERVER_HOST, m_Resource.contentID, m_Resource.contentType, version, m_Resource.resourceName, ContentHelper.GetLocaleID());
			
			www = SimpleWWW.Create(httpPath);
			www.notifyComplete += new SimpleWWW.handleComplete(Done);
			
			www.timeout = 30.0f;
			// No built-in retries here; a failed check is reported through IsFailVerify instead.
			www.retryCount = 0;
			www.allowEmpty = true;
			
			www.Go();
		}
		
		/// <summary>
		/// The parameter is the finished request and hides the www field. The bytes must match both
		/// the expected size and the MD5 before they are saved; a save that returns false sets
		/// IsFailSave.
		/// </summary>
		public void Done(UnityEngine.WWW www)
		{
			if (www != null) {
				if (ContentHelper.Verify(www.bytes, m_Resource.size, m_Resource.md5)) {
					m_IsFailSave = !ContentHelper.SaveContentRes(m_Resource.contentID, m_Resource.contentType, m_Resource.resourceName, www.bytes, string.Empty);
				}
				else {
					UnityEngine.Debug.Log(string.Format("Verify Fail : {0}", www.url));
					
					m_IsFailVerify = true;
				}
			}
			else {
				m_IsFailVerify = true;
			}
			
			// On a failed check or a missing response the download ends with IsFailVerify set,
			// so the manager can see the failure.
			m_IsDone = true;
		}
		
		public bool IsDone()
		{
			return m_IsDone;
		}
		
		public bool IsFailSave()
		{
			return m_IsFailSave;
		}
		
		public bool IsFailVerify()
		{
			return m_IsFailVerify;
		}
		
		public int GetContentID()
		{
			return m_Resource.contentID;
		}
		
		public int GetContentType()
		{
			return m_Resource.contentType;
		}
		
		public string GetResourceName()
		{
			return m_Resource.resourceName;
		}
	}
}
