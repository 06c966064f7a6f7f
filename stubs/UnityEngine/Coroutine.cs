// Stand-in for UnityEngine.Coroutine (Unity engine), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, Other }

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        int yieldFrame;
        double resumeAt;
        Coroutine other;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Whether the per-frame pass (after Update) should resume it now.
        internal bool ReadyForFrame()
        {
            if (done || Engine.frame <= yieldFrame) return false;
            switch (wait)
            {
                case Wait.Frame: return true;
                case Wait.Seconds: return Engine.time + 1e-5 >= resumeAt;
                case Wait.Other: return other.done;
                default: return false;
            }
        }

        // Runs until the next yield, going into nested routines and back out of finished ones.
        internal void Advance()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                yieldFrame = Engine.frame;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                // Only WaitForSeconds, WaitForFixedUpdate and an unfinished Coroutine get their
                // own wait here. Any other yielded value, such as null or WaitForEndOfFrame,
                // resumes on the next frame after Update. Unity runs WaitForEndOfFrame after
                // rendering in the same frame.
                if (y is WaitForSeconds w) { wait = Wait.Seconds; resumeAt = Engine.time + w.seconds; }
                else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
                else if (y is Coroutine c && !c.done) { wait = Wait.Other; other = c; }
                else wait = Wait.Frame;
                return;
            }
            Stop();
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
