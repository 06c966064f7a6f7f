// Stand-in for the frame loop of the Unity engine (player loop, lifecycle calls), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static double time;
        static double fixedBacklog;

        // One frame, in Unity's order.
        public static void Step(float deltaTime)
        {
            frame++;
            // Unlike Unity, which clamps a frame's delta to Time.maximumDeltaTime, this stub uses
            // the full delta. A long step therefore runs as many FixedUpdate passes as the backlog
            // holds.
            float dt = deltaTime * Time.timeScale;
            time += dt;
            Time.time = (float)time;
            // smoothDeltaTime here is just this frame's delta, whereas Unity smooths it over
            // recent frames.
            Time.deltaTime = Time.smoothDeltaTime = dt;
            Input.BeginFrame();

            MonoBehaviour[] starting = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (MonoBehaviour mb in starting)
            {
                if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Call(mb, "Start");
            }

            fixedBacklog += dt;
            while (fixedBacklog + 1e-5 >= Time.fixedDeltaTime)
            {
                fixedBacklog -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                try { Physics2DWorld.Step(Time.fixedDeltaTime); }
                catch (Exception e) { Debug.LogException(e); }
                foreach (Coroutine c in coroutines.ToArray())
                    if (!c.done && c.wait == Coroutine.Wait.Fixed) c.Advance();
            }
            Time.deltaTime = dt;

            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (c.ReadyForFrame()) c.Advance();
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");

            // OnDestroy may destroy more; those go too.
            while (pendingDestroy.Count > 0)
            {
                Object[] due = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in due) DestroyNow(obj);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Drops every object and pending call and puts Time back to 0, for tests.
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            foreach (Coroutine c in coroutines) c.done = true;
            objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            frame = 0;
            time = fixedBacklog = 0;
            Time.time = Time.deltaTime = Time.smoothDeltaTime = 0f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
        }

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static IEnumerable<GameObject> Objects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }

        internal static void Track(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        // A component added by AddComponent wakes at once if its object is active.
        internal static void Added(Component c)
        {
            Track(c);
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            Call(mb, "OnEnable");
            if (!mb.started) pendingStart.Add(mb);
        }

        // After SetActive or a change of parent: runs Awake/OnEnable or OnDisable down the tree.
        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(g); else Deactivate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken) Wake(mb);
                else if (mb.enabled) Enable(mb);
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.awoken) continue;
                if (mb.enabled) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj) { pendingDestroy.Add(obj); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                DestroyTree(g);
                g.transform.Link(null);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform does nothing here, and nothing is logged. Unity also
                // refuses it, but logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                    Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    mb.StopAllCoroutines();
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            g.destroyed = true;
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, method);
        }

        // Calls a message method (private or public, found by name as Unity does) if the
        // behaviour has one. An exception is logged and the caller goes on. A method returning
        // IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (candidate.Name == method && candidate.GetParameters().Length <= args.Length) { m = candidate; break; }
                methods[(type, method)] = m;
            }
            if (m == null) return;
            try
            {
                object[] pass = m.GetParameters().Length == 0 ? null : args;
                // This stub starts a coroutine for any message that returns IEnumerator. Unity
                // accepts that return type only on some messages, such as Start, and not on
                // Update.
                if (m.Invoke(mb, pass) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
