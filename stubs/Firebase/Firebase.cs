// Stands in for the Firebase Unity SDK (Analytics, Crashlytics): nothing is sent anywhere.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
        }
    }
}

namespace Firebase.Crashlytics
{
    public static class Crashlytics
    {
        public static void Log(string message)
        {
        }

        public static void LogException(Exception exception)
        {
        }
    }
}
