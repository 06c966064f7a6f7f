// Stand-in for the UnityEngine.SceneManagement namespace (Unity engine), written for this project: the scripts only import it.
namespace UnityEngine.SceneManagement
{
    // A namespace reaches other assemblies only through a type in it.
    internal static class SceneManagementNamespace
    {
    }
}
