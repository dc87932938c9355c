// Stand-in for the Unity Ads 1.x service (UnityEngine.Advertisements): a placement is ready once
// initialised, and showing it ends at once, reported through options.resultCallback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId, bool testMode = false)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId = null) { return isInitialized; }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
