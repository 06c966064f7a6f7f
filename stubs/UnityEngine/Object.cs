// Stand-in for UnityEngine.Object (Unity engine), written for this project.
namespace UnityEngine
{
    public class Object
    {
        // Set when the object is really gone (end of the frame after Destroy); it then equals null.
        internal bool destroyed;
        string objectName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) { objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Clone(original, parent, true, position, rotation);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { if (obj) Engine.ScheduleDestroy(obj); }

        // Components of type T on active objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (GameObject g in Engine.Objects())
                if (g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
            return found.ToArray();
        }

        public static void DontDestroyOnLoad(Object target) { }
    }
}
