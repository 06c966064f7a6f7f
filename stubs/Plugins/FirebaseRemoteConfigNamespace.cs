// Stand-in for the Firebase.RemoteConfig namespace (Firebase Remote Config): the scripts only import it, written for this project.
namespace Firebase.RemoteConfig
{
    internal static class FirebaseRemoteConfigNamespace
    {
    }
}
