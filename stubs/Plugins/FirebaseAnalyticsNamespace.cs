// Stand-in for the Firebase.Analytics namespace (Firebase Analytics): the scripts only import it, written for this project.
namespace Firebase.Analytics
{
    internal static class FirebaseAnalyticsNamespace
    {
    }
}
