// Stand-in for the global UnityStringEvent of the publisher's bridge (LormeTix), written for this project.
using UnityEngine.Events;

public class UnityStringEvent : UnityEvent<string>
{
}
