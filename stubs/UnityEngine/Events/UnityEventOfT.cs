// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        /// <summary>
        /// Only listeners added by AddListener run here. Unity also invokes the persistent
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
