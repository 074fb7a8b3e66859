// Stand-in for DOTween: DOFade, DOScale, DOLocalMove and DOLocalMoveX return a Tweener that a
// hidden behaviour advances each frame until it ends or is killed; a tween of duration 0 ends on
// the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        private bool complete, killed;

        public bool IsComplete() { return complete; }
        public void Kill() { killed = true; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Returns false once the tween has ended, was killed or its target is gone.
        internal bool Step(float deltaTime)
        {
            if (target == null || killed) return false;
            elapsed += deltaTime;
            // Progress is linear in elapsed time here, whereas DOTween eases tweens with OutQuad
            // by default.
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(t);
            if (t < 1) return true;
            complete = true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Start(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (instance == null) instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return TweenRunner.Start(target, duration, t => target.color.a = from + (endValue - from) * t);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return TweenRunner.Start(target, duration, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return TweenRunner.Start(target, duration, t => target.localPosition = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return TweenRunner.Start(target, duration, t => target.localPosition.x = from + (endValue - from) * t);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Stand-in: PlayerCtrl imports this namespace and uses nothing in it.
    internal class PathOptions { }
}
