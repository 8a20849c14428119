// Stand-in for DOTween: the tweens this project makes, moving transforms linearly along their
// points each frame from a hidden behaviour. Eases other than linear and curved paths are not here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear }

    public enum PathMode { Ignore }

    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();

        internal readonly Transform target;
        private readonly Vector3[] points;
        private Vector3[] way;
        private float duration, elapsed, length;
        private int loops = 1;
        private LoopType loopType;
        private bool relative, speedBased, paused;
        private Action onComplete;

        internal Tweener(Transform target, Vector3[] points, float duration)
        {
            this.target = target;
            this.points = points;
            this.duration = duration;
            running.Add(this);
            TweenRunner.Ensure();
        }

        public Tweener SetRelative()
        {
            relative = true;
            return this;
        }

        /// <summary>
        /// The duration becomes a speed in units a second
        /// </summary>
        public Tweener SetSpeedBased()
        {
            speedBased = true;
            return this;
        }

        /// <summary>
        /// The ease is ignored here, so every tween moves at constant speed; real DOTween applies
        /// the ease and defaults to OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease) => this;

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public void Pause() => paused = true;

        public void Restart(bool includeDelay = true)
        {
            elapsed = 0;
            paused = false;
            if (way != null)
            {
                target.position = way[0];
            }
        }

        /// <summary>
        /// Moves the target; false once the tween is complete
        /// </summary>
        internal bool Step(float deltaTime)
        {
            if (way == null)
            {
                var start = target.position;
                way = points.Select(p => relative ? start + p : p).Prepend(start).ToArray();
                for (var i = 1; i < way.Length; i++)
                {
                    length += Vector3.Distance(way[i - 1], way[i]);
                }

                duration = speedBased ? length / duration : duration;
            }

            if (paused)
            {
                return true;
            }

            elapsed += deltaTime;
            var t = duration > 0 ? elapsed / duration : 1;
            var cycle = (int)t;
            var done = loops >= 0 && cycle >= loops;
            var f = done ? 1 : t - cycle;
            cycle = done ? loops - 1 : cycle;
            target.position = At((loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - f : f) * length);
            if (done)
            {
                onComplete?.Invoke();
            }

            return !done;
        }

        private Vector3 At(float distance)
        {
            for (var i = 1; i < way.Length; i++)
            {
                var segment = Vector3.Distance(way[i - 1], way[i]);
                if (distance <= segment && segment > 0)
                {
                    return way[i - 1] + (way[i] - way[i - 1]) * (distance / segment);
                }

                distance -= segment;
            }

            return way[way.Length - 1];
        }
    }

    /// <summary>
    /// The hidden behaviour that updates the tweens each frame, made again after a scene change
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;

        internal static void Ensure()
        {
            if (!instance)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
        }

        private void Update()
        {
            foreach (var tween in Tweener.running.ToList())
            {
                if (Tweener.running.Contains(tween) && (!tween.target || !tween.Step(Time.deltaTime)))
                {
                    Tweener.running.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Ignore, int resolution = 10) => new Tweener(target, path, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, new[] { endValue }, duration);

        public static void DOKill(this Transform target) => Tweener.running.RemoveAll(t => t.target == target);
    }
}
