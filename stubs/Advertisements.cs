// Stand-in for the Unity Ads ad service: no network, so nothing is ever ready and Show shows nothing.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId) => isInitialized = true;
        public static bool IsReady(string placementId = null) => false;
        public static void Show(string placementId = null) { }
    }
}
