// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready; Show() logs and counts.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        // Number of times Show() was called.
        public static int showCount;

        public static bool IsReady() => true;

        public static void Show()
        {
            showCount++;
            Debug.Log("Advertisement shown");
        }
    }
}
