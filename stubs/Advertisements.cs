// Stand-in for the Unity Ads plug-in: it shows no ads and only records that it was initialised.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized;

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }
    }
}
