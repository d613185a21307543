// Stand-in for Firebase and Firebase.Analytics (not the real library): dependencies answer Available; analytics events go to the log.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseApp
    {
        private static FirebaseApp defaultInstance;

        public static FirebaseApp DefaultInstance
        {
            get
            {
                if (defaultInstance == null) defaultInstance = new FirebaseApp();
                return defaultInstance;
            }
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { UnityEngine.Debug.Log("Analytics: " + name); }
    }
}
