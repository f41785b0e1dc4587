// Stand-in for Firebase Analytics (not Firebase itself): screen changes are logged.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            UnityEngine.Debug.Log("Analytics screen: " + screenName);
        }
    }
}
