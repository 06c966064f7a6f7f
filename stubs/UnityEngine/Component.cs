// Stand-in for UnityEngine.Component (Unity engine), written for this project.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        /// <summary>
        /// Unlike Unity, which throws MissingReferenceException here, a destroyed component in this
        /// stub still gives its object's transform.
        /// </summary>
        public Transform transform => go.transform;
        internal override string GetName() => go.name;
        internal override void SetName(string value) { go.name = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
    }
}
