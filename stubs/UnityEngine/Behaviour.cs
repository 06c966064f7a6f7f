// Stand-in for UnityEngine.Behaviour (Unity engine), written for this project.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Enable(mb); else Engine.Call(mb, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && go != null && gameObject.activeInHierarchy;
    }
}
