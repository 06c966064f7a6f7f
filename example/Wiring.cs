using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Spine.Unity;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What the Unity editor does for a scene: makes objects, and fills serialized fields the way a
/// loaded scene has them (lists never null, references set, data assets loaded).
/// </summary>
public static class Wiring
{
    const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>The fields Unity serializes, base class first, in declaration order.</summary>
    public static List<FieldInfo> Fields(Type type)
    {
        var list = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            list.InsertRange(0, t.GetFields(Inst | BindingFlags.DeclaredOnly)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                .OrderBy(f => f.MetadataToken));
        return list;
    }

    static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Inst | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(type.Name, name);
    }

    public static void Set(object o, string field, object value) => Field(o.GetType(), field).SetValue(o, value);
    public static object Get(object o, string field) => Field(o.GetType(), field).GetValue(o);

    /// <summary>True for a set value; a destroyed or missing Unity object counts as unset.</summary>
    public static bool IsSet(object v) => v is Object o ? (bool)o : v != null;

    /// <summary>
    /// The child of parent with that name (made when missing; under a UI parent with a
    /// RectTransform), as a GameObject, a Transform or a component of type t (added if missing).
    /// </summary>
    public static object Make(Transform parent, string name, Type t)
    {
        GameObject go = null;
        if (parent != null) foreach (Transform c in parent) if (c.gameObject.name == name) go = c.gameObject;
        if (go == null)
        {
            go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (parent is RectTransform) go.AddComponent<RectTransform>();
        }
        return Add(go, t);
    }

    /// <summary>go itself, its transform, or its component of type t (added with what it needs).</summary>
    public static object Add(GameObject go, Type t)
    {
        if (t == typeof(GameObject)) return go;
        if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
        if (t == typeof(SkeletonGraphicAnimtion)) Add(go, typeof(SkeletonGraphic));
        if (t == typeof(BowUIAnim)) Add(go, typeof(Animator));
        return Component(go, t) ?? AddComponent(go, t);
    }

    public static Component Component(GameObject go, Type t) => (Component)Generic("GetComponent", t).Invoke(go, null);
    public static Component AddComponent(GameObject go, Type t) => (Component)Generic("AddComponent", t).Invoke(go, null);

    static MethodInfo Generic(string name, Type t) => typeof(GameObject).GetMethods()
        .First(m => m.Name == name && m.IsGenericMethodDefinition && m.GetParameters().Length == 0).MakeGenericMethod(t);

    public static T Make<T>(Transform parent, string name) => (T)Make(parent, name, typeof(T));

    public static GameObject Go(Transform parent, string name, params Type[] components)
    {
        GameObject go = Make<GameObject>(parent, name);
        foreach (Type t in components) Add(go, t);
        return go;
    }

    /// <summary>The object at path under root, made (active, plain) where missing.</summary>
    public static Transform Node(Transform root, string path)
    {
        foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            root = Make<Transform>(root, part);
        return root;
    }

    /// <summary>
    /// Fills every unset serialized field of c: blank clips and sprites, data assets from
    /// src/Data, empty lists and strings, and scene objects (place(field) gives the parent, or
    /// null to leave the field alone; count(field) the length of an array of them).
    /// </summary>
    public static void AutoWire(Component c, Func<FieldInfo, Transform> place, Func<FieldInfo, int> count)
    {
        foreach (FieldInfo f in Fields(c.GetType()))
        {
            if (IsSet(f.GetValue(c))) continue;
            Type t = f.FieldType;
            object v = null;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                Transform p = IsSceneType(e) || e == typeof(AudioClip) || e == typeof(Sprite) ? place(f) : null;
                int n = p == null ? 0 : count(f);
                Array a = Array.CreateInstance(e, n);
                for (int i = 0; i < n; i++) a.SetValue(Value(e, f.Name + i, p), i);
                v = a;
            }
            else if (typeof(IList).IsAssignableFrom(t)) v = Activator.CreateInstance(t);
            else if (t == typeof(string)) v = "";
            else if (typeof(ScriptableObject).IsAssignableFrom(t)) v = LoadData(t);
            else if (IsSceneType(t) || t == typeof(AudioClip) || t == typeof(Sprite))
            {
                Transform p = place(f);
                if (p != null || !IsSceneType(t)) v = Value(t, f.Name, p);
            }
            if (v != null) f.SetValue(c, v);
        }
    }

    static bool IsSceneType(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

    static object Value(Type t, string name, Transform parent)
    {
        if (t == typeof(AudioClip)) return new AudioClip { name = name };
        if (t == typeof(Sprite)) return new Sprite { name = name };
        return Make(parent, name, t);
    }

    /// <summary>A data asset: a ScriptableObject filled from src/Data/&lt;name&gt;.json.</summary>
    public static object LoadData(Type t)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Data", t.Name.Replace("ScriptableObject", "") + ".json");
        var asset = typeof(ScriptableObject).GetMethod("CreateInstance").MakeGenericMethod(t).Invoke(null, null);
        if (!File.Exists(file)) return asset;
        var options = new JsonSerializerOptions { IncludeFields = true };
        options.Converters.Add(new JsonStringEnumConverter());
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            Set(asset, p.Name, p.Value.Deserialize(Field(t, p.Name).FieldType, options));
        return asset;
    }
}
