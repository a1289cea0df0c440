using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Loads one content resource from the local content folders (the document path, then the
	/// system path) without the patch list, so it works before the content is patched, e.g. for
	/// the localization shown during the patch. notifyDone gets the resource, or null when no
	/// folder holds a readable copy.
	/// </summary>
	public class SimpleResLoader
	{
		public delegate void handleDone(ContentResource resource);

		public event handleDone notifyDone;

		private int m_ContentID;
		private int m_ContentType;
		private string m_ResourceName;

		private int m_PathIndex;
		private SimpleWWW m_SimpleWWW;

		public SimpleResLoader(int contentID, int contentType, string resourceName)
		{
			m_ContentID = contentID;
			m_ContentType = contentType;
			m_ResourceName = resourceName;
		}

		public void Start()
		{
			m_PathIndex = 0;
			TryNextPath();
		}

		private void TryNextPath()
		{
			while (m_PathIndex < 2)
			{
				string path = (m_PathIndex == 0)
					? ContentHelper.GetDocumentPath(m_ContentID, m_ContentType, m_ResourceName)
					: ContentHelper.GetSystemPath(m_ContentID, m_ContentType, m_ResourceName);
				++m_PathIndex;

				if (!string.IsNullOrEmpty(path) && ContentHelper.IsFileExists(path))
				{
					m_SimpleWWW = SimpleWWW.Create(path);
					m_SimpleWWW.notifyComplete += new SimpleWWW.handleComplete(Done);
					m_SimpleWWW.timeout = 30.0f;
					m_SimpleWWW.retryCount = 1;
					m_SimpleWWW.Go();
					return;
				}
			}

			Finish(null);
		}

		private void Done(WWW www)
		{
			m_SimpleWWW = null;
			if (www != null && string.IsNullOrEmpty(www.error) && www.bytes.Length > 0)
			{
				ContentResource resource = new ContentResource(m_ContentID, m_ContentType, m_ResourceName);
				resource.Create(www);
				Finish(resource);
				return;
			}

			Debug.LogWarning(string.Format("SimpleResLoader: {0}, {1}, {2} could not be read", m_ContentID, m_ContentType, m_ResourceName));
			TryNextPath();
		}

		private void Finish(ContentResource resource)
		{
			if (notifyDone != null)
			{
				notifyDone(resource);
			}
		}
	}
}
