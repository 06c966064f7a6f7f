// Stand-in for the ObjectPoolExtensions of the common Unity ObjectPool helper script, written for this project.
using System.Collections.Generic;
using UnityEngine;

// Pools copies per prefab: Recycle puts a copy away, Spawn hands it out again before making a new one.
public static class ObjectPoolExtensions
{
    static GameObject holder;
    static readonly Dictionary<GameObject, List<GameObject>> idle = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    static readonly List<GameObject> toHolder = new List<GameObject>();

    public static GameObject Spawn(this GameObject prefab)
    {
        return Spawn(prefab, null, prefab.transform.localPosition, prefab.transform.localRotation);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, prefab.transform.localPosition, prefab.transform.localRotation);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 localPosition)
    {
        return Spawn(prefab, parent, localPosition, prefab.transform.localRotation);
    }

    // The position and rotation are local to parent.
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 localPosition, Quaternion localRotation)
    {
        Transform home = Holder().transform;
        foreach (GameObject put in toHolder)
        {
            if (put != null) put.transform.SetParent(home, false);
        }
        toHolder.Clear();
        GameObject obj = null;
        if (idle.TryGetValue(prefab, out List<GameObject> list))
        {
            // Copies destroyed since they were put away are skipped.
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, parent);
            prefabOf[obj] = prefab;
        }
        else
        {
            obj.transform.SetParent(parent, false);
        }
        obj.transform.localPosition = localPosition;
        obj.transform.localRotation = localRotation;
        obj.SetActive(true);
        return obj;
    }

    // Deactivates obj for reuse; an object the pool did not make is destroyed. The copy leaves its
    // parent at the next Spawn, so a loop over the parent's children may recycle them all.
    public static void Recycle(this GameObject obj)
    {
        Holder();
        obj.SetActive(false);
        if (!prefabOf.TryGetValue(obj, out GameObject prefab))
        {
            Object.Destroy(obj);
            return;
        }
        if (!idle.TryGetValue(prefab, out List<GameObject> list)) idle[prefab] = list = new List<GameObject>();
        if (list.Contains(obj)) return;
        list.Add(obj);
        toHolder.Add(obj);
    }

    // Made again when the old one is gone (Engine.Reset()), forgetting the copies of that scene.
    static GameObject Holder()
    {
        if (holder == null)
        {
            idle.Clear();
            prefabOf.Clear();
            toHolder.Clear();
            holder = new GameObject("ObjectPool");
            Object.DontDestroyOnLoad(holder);
        }
        return holder;
    }
}
