// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network here. Show prints that
// the video plays and reports its outcome, Finished unless a test sets another.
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
        public static bool isInitialized;
        public static ShowResult outcome = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad: the " + placementId + " video plays");
            options.resultCallback(outcome);
        }
    }
}
