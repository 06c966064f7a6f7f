// Stand-in for the Facebook.Unity namespace (the Facebook SDK): the scripts only import it, written for this project.
namespace Facebook.Unity
{
    internal static class FacebookUnityNamespace
    {
    }
}
