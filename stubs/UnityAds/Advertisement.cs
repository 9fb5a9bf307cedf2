// Plain stand-in for Unity Ads (an ad service, UnityEngine.Advertisements): no video is shown.
// IsReady is true while online; Show reports its result through ShowOptions.resultCallback on the
// next frame: Finished, unless a test sets another result for the next show.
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
        /// <summary>The result the next Show reports; it goes back to Finished after it.</summary>
        public static ShowResult nextResult = ShowResult.Finished;
        public static bool IsReady(string placementId) => Application.internetReachability != NetworkReachability.NotReachable;
        public static void Show(string placementId, ShowOptions options)
        {
            var result = nextResult;
            nextResult = ShowResult.Finished;
            Stage.Later(() => options?.resultCallback?.Invoke(result));
        }
    }
}
