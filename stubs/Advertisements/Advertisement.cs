// Plain stand-in for the Unity Ads service (UnityEngine.Advertisements): ads are always ready,
// show nothing, and report the ad watched to the caller's callback.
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
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement " + placementId + " watched");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
