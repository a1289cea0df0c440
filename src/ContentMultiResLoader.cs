/*
 * Gathers several resource keys, starts a load for each through ContentResLoadManager, and calls
 * one handler with the collected results once as many results as keys have arrived. Add must be
 * called before Go, because Go only walks the keys already listed.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class ContentMultiResLoader
	{
		/// <summary>
		/// Keys in the order they were added; the completion check compares against their count.
		/// </summary>
		public List<string> WaitResources;
		/// <summary>
		/// Filled in the order results arrive, which need not match key order; a load that finds
		/// nothing adds null.
		/// </summary>
		public List<ContentResource> LoadedResources;
		public MessageHandler<List<ContentResource>> HandleMultiLoadComplete;

		public ContentMultiResLoader ()
		{
			WaitResources    = new List<string>();
			LoadedResources  = new List<ContentResource>();
		}

		public void Add(string resourceKey)
		{
			WaitResources.Add(resourceKey);
		}

		public void Add(int contentID, int contentType, string resourceName)
		{
			string resourceKey = ContentHelper.GetResourceKey(contentID, contentType, resourceName);
			Add(resourceKey);
		}

		public void Go(Action<List<ContentResource>> handleLoadComplete)
		{
			MessageHandler<List<ContentResource>> handler = null;
			
			if (handleLoadComplete != null) {
				handler = new MessageHandler<List<ContentResource>>(handleLoadComplete);
			}
			
			Go(handler);
		}

		public void Go(Action<List<ContentResource>,object> handleLoadComplete, object source = null)
		{
			MessageHandler<List<ContentResource>> handler = null;
			
			if (handleLoadComplete != null) {
				handler = new MessageHandler<List<ContentResource>>(handleLoadComplete, source);
			}
			
			Go(handler);
		}

		public void Go(MessageHandler<List<ContentResource>> handler)
		{
			HandleMultiLoadComplete = handler;
			
			foreach (string key in WaitResources)
			{
                // The loader itself is passed as source and read back in the callback. A cached
                // resource is reported before Load returns, so the count can be reached during
                // this loop. With no keys, no load starts and the handler is never called.
                ContentResLoadManager.Instance.Load(key,
													(ContentResource resource, object source) =>
                      {
                          var loader = (ContentMultiResLoader)source;
                          loader.LoadedResources.Add(resource);
                          if (loader.LoadedResources.Count >= loader.WaitResources.Count && loader.HandleMultiLoadComplete != null)
                              loader.HandleMultiLoadComplete.Notify(loader.LoadedResources);
                      }, this);
            }
		}
	}
}
