// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics): analytics, not rebuilt. Dependencies
// report Available at once; analytics calls are only written to the log. Only what src/ calls.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static Task FixDependenciesAsync() { return Task.CompletedTask; }
        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled) { Debug.Log("Firebase analytics: collection " + (enabled ? "on" : "off")); }
        public static void SetUserProperty(string name, string property) { Debug.Log("Firebase analytics: user property " + name + "=" + property); }
        public static void LogEvent(string name) { Debug.Log("Firebase analytics: event " + name); }
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Debug.Log("Firebase analytics: event " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
