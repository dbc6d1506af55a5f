// Stand-in for the ads service (Unity Ads style): it shows nothing and prints what it is asked for.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode) =>
            Console.WriteLine("ads: initialised for game " + gameId + (testMode ? " in test mode" : ""));

        public static void Show(string placementId) => Console.WriteLine("ads: showing " + placementId);

        public static class Banner
        {
            public static void Show(string placementId) => Console.WriteLine("ads: banner shown: " + placementId);
            public static void Hide() => Console.WriteLine("ads: banner hidden");
        }
    }
}
