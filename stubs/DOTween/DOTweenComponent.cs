// Stand-in for DG.Tweening.Core.DOTweenComponent (DOTween's hidden updater), written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DG.Tweening.Core
{
    // Runs every live tween once a frame from a hidden GameObject made with the first tween.
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            // Made again when the old one is gone, e.g. after Engine.Reset().
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        internal static int Kill(UnityEngine.Object target)
        {
            int count = 0;
            foreach (Tween t in tweens)
            {
                if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; count++; }
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                // A tween whose target was destroyed is dropped.
                if (t.target == null) { t.killed = true; continue; }
                try
                {
                    if (t.Advance(Time.deltaTime))
                    {
                        t.killed = true;
                        t.onComplete?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
