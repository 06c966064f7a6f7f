// Stand-in for UnityEngine.ScriptableObject (Unity engine), written for this project.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
