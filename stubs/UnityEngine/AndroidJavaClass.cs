// Stand-in for UnityEngine.AndroidJavaClass (Unity engine), written for this project: plays the device's Java side of the game.
namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) { }

        public void CallStatic(string methodName, params object[] args)
        {
            if (methodName == "logDebug")
                Debug.Log(string.Join(": ", args));
            else if (methodName == "showPosAds")
                Debug.Log("Ad position: " + string.Join(", ", args));
        }

        // en2ch would translate English to Chinese; no translation is here, so the text comes back.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "en2ch") return (T)args[0];
            return default(T);
        }
    }
}
