// Stand-in for Unity's 2D physics step (Unity engine), written for this project: gravity on dynamic bodies and trigger enter messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Physics2DWorld
    {
        const float Gravity = 9.81f;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Step(float dt)
        {
            MoveBodies(dt);

            List<BoxCollider2D> colliders = new List<BoxCollider2D>();
            foreach (BoxCollider2D c in LiveComponents<BoxCollider2D>())
                if (InPhysics(c)) colliders.Add(c);
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedBody).ToArray();
            Vector2[] min = new Vector2[colliders.Count], max = new Vector2[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) colliders[i].GetBounds(out min[i], out max[i]);

            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Colliders of one body never touch each other; a pair needs at least one body.
                    if (ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y) continue;
                    var pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair) && !touching.Contains((colliders[j], colliders[i]))) entered.Add(pair);
                }
            touching = now;

            // A pair is skipped if an earlier message of this step took either collider out of play.
            foreach (var (a, b) in entered)
            {
                if (!InPhysics(a) || !InPhysics(b)) continue;
                SendTriggerEnter(a, b);
                SendTriggerEnter(b, a);
            }
        }

        // Dynamic simulated bodies fall; parents are placed first so a child body keeps its own path.
        static void MoveBodies(float dt)
        {
            List<(int depth, Rigidbody2D body, Vector3 target)> moves = new List<(int, Rigidbody2D, Vector3)>();
            foreach (Rigidbody2D body in LiveComponents<Rigidbody2D>())
            {
                if (!body.simulated || body.bodyType != RigidbodyType2D.Dynamic) continue;
                Vector2 v = body.velocity;
                v.y -= Gravity * body.gravityScale * dt;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
                body.velocity = v;
                int depth = 0;
                for (Transform t = body.transform.parent; t != null; t = t.parent) depth++;
                moves.Add((depth, body, body.transform.position + (Vector3)(v * dt)));
            }
            foreach (var move in moves.OrderBy(m => m.depth)) move.body.transform.position = move.target;
        }

        static bool InPhysics(Collider2D c)
        {
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) return false;
            Rigidbody2D body = c.attachedBody;
            return body == null || body.simulated;
        }

        // OnTriggerEnter2D(other) on every behaviour of the collider's GameObject, if it is still active.
        static void SendTriggerEnter(Collider2D self, Collider2D other)
        {
            if (!self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in self.gameObject.GetComponents<MonoBehaviour>())
                Engine.Call(behaviour, "OnTriggerEnter2D", other);
        }

        // Every component of type T on an active, not destroyed GameObject.
        static IEnumerable<T> LiveComponents<T>() where T : Component
        {
            foreach (GameObject g in Engine.Objects())
                if (g.activeInHierarchy)
                    foreach (T c in g.GetComponents<T>()) yield return c;
        }
    }
}
