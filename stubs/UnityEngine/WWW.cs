// Stand-in for UnityEngine.WWW (Unity engine), written for this project: there is no network, so every request fails at once.
using System.Collections;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        public string error { get; private set; }

        public WWW(string url) { error = "No network: " + url; }

        // Yielded from a coroutine, the request is already done.
        public object Current { get { return null; } }
        public bool MoveNext() { return false; }
        public void Reset() { }
    }
}
