// Stand-in for UnityEngine.Events.UnityAction<T0> (Unity engine), written for this project.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
