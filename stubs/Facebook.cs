// Stand-in for the Facebook SDK (namespace Facebook.Unity), not the SDK: Init is up at once and calls
// back, ActivateApp says so on output, and the hide callback is kept. Nothing opens an overlay.
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        internal static HideUnityDelegate onHideUnity;

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Console.WriteLine("Facebook: Init");
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            onInitComplete();
        }

        public static void ActivateApp() { Console.WriteLine("Facebook: app activated"); }

        internal static void Reset()
        {
            IsInitialized = false;
            onHideUnity = null;
        }
    }
}
