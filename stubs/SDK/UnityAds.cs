// Stand-in for the Unity Ads 1.x SDK (UnityEngine.Advertisements): supported and ready once
// initialized; an ad shown is reported as watched to the end (ShowResult.Finished) through the
// callback at the start of the next frame. Nothing is shown or fetched.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode = false) { isInitialized = true; }
        public static bool isReady(string zoneId = null) { return isInitialized; }

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            if (!isReady(zoneId))
            {
                options?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            Debug.Log("Advertisement stand-in: ad " + zoneId + " watched to the end.");
            Scene.Later(() => options?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
