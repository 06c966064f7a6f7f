// Stand-in for UnityEngine.Events.UnityAction (Unity engine), written for this project.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
