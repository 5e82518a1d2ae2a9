// Stand-in for Unity Ads (UnityEngine.Monetization, UnityEngine.Advertisements): no network and
// nothing paid. Placements are ready once initialized; a shown ad is printed and reports Finished
// unless a test sets another result; the banner shows and hides.
using System;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }

    public class PlacementContent
    {
        public string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(Action<ShowResult> finishCallback = null)
        {
            Console.WriteLine("[ad] " + placementId + " shown: " + Monetization.result);
            if (finishCallback != null) finishCallback(Monetization.result);
        }
    }

    public static class Monetization
    {
        public static bool isInitialized;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        /// <summary>
        /// Any placement is ready once initialized here, unlike Unity Ads, where readiness depends
        /// on an ad having loaded for that placement.
        /// </summary>
        public static bool IsReady(string placementId) { return isInitialized; }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return new ShowAdPlacementContent { placementId = placementId };
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized;

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        public static bool IsReady(string placementId) { return isInitialized; }

        public static class Banner
        {
            public static bool isShowing;

            public static void Show(string placementId)
            {
                isShowing = true;
                Console.WriteLine("[ad] " + placementId + " shown");
            }

            public static void Hide()
            {
                if (isShowing) Console.WriteLine("[ad] banner hidden");
                isShowing = false;
            }
        }
    }
}
