// Stand-in for the Unity Analytics service (namespace UnityEngine.Analytics), not the service: each
// event says on output what was sent, with its level index.
using System;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void GameStart() { Send("GameStart"); }
        public static void LevelComplete(int levelIndex) { Send("LevelComplete " + levelIndex); }
        public static void LevelQuit(int levelIndex) { Send("LevelQuit " + levelIndex); }
        public static void LevelSkip(int levelIndex) { Send("LevelSkip " + levelIndex); }

        static void Send(string analyticsEvent) { Console.WriteLine("Analytics: " + analyticsEvent); }
    }
}
