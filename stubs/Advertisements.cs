// Stand-in for the Unity Ads service (namespace UnityEngine.Advertisements), not the service: no ad is
// fetched or played. Initialize makes the placements ready two seconds of game time later and tells
// each listener so; Show tells the listeners that the ad started and finished; the banner says on
// output when it is shown or hidden. A video is watched to the end unless a test sets NextResult.
// Listeners stay until removed, as the service outlives a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static bool initialized, ready;
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        // The placement ids that the game has named, told ready together.
        static readonly List<string> placements = new List<string>();
        internal static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            Console.WriteLine("Ads: initialize " + gameId + ", test mode " + testMode);
            if (!initialized)
            {
                initialized = true;
                Host.After(2, () =>
                {
                    ready = true;
                    placements.ToList().ForEach(p => Tell(l => l.OnUnityAdsReady(p)));
                });
            }
        }

        public static bool IsReady(string placementId)
        {
            if (!placements.Contains(placementId))
            {
                placements.Add(placementId);
            }
            return ready;
        }

        public static void AddListener(IUnityAdsListener listener) { listeners.Add(listener); }
        public static void RemoveListener(IUnityAdsListener listener) { listeners.Remove(listener); }

        public static void Show(string placementId)
        {
            Console.WriteLine("Ads: " + placementId + " started");
            Tell(l => l.OnUnityAdsDidStart(placementId));
            Console.WriteLine("Ads: " + placementId + " " + NextResult);
            Tell(l => l.OnUnityAdsDidFinish(placementId, NextResult));
        }

        static void Tell(Action<IUnityAdsListener> call)
        {
            listeners.ToList().ForEach(call);
        }

        internal static void Reset()
        {
            initialized = ready = false;
            listeners.Clear();
            placements.Clear();
            NextResult = ShowResult.Finished;
        }

        public static class Banner
        {
            public static void Show(string placementId) { Console.WriteLine("Ads: banner " + placementId + " shown"); }
            public static void Hide(bool destroy) { Console.WriteLine("Ads: banner hidden"); }
        }
    }
}
