// Stand-in for UnityEngine.Animator (Unity engine), written for this project: parameters and plays are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Host/tests: the bool parameters as last set, and how many times Play was called.
        public Dictionary<string, bool> bools { get; } = new Dictionary<string, bool>();
        public int playCount { get; private set; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public void Play(int stateNameHash, int layer, float normalizedTime) { playCount++; }
    }
}
