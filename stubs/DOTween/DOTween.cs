// Stand-in for the DOTween package (DG.Tweening): written from what src/ calls; not the package's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal Action begin;          // reads the start value when the tween starts playing
        internal Action<float> apply;   // sets the value for a progress 0..1
        bool started;
        float elapsed;

        // Plays the tween up to `time` seconds after its start; true when it is over.
        internal virtual bool Goto(float time)
        {
            if (target == null) return true;
            if (!started) { started = true; begin(); }
            // Progress is linear here, unlike DOTween, whose default ease is OutQuad, so values
            // partway through a tween differ.
            float t = duration <= 0 ? 1 : Mathf.Clamp01(time / duration);
            apply(t);
            return time >= duration;
        }

        internal bool Advance(float dt)
        {
            elapsed += dt;
            return Goto(elapsed);
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        readonly List<float> starts = new List<float>();
        readonly List<bool> done = new List<bool>();
        float lastStart;

        public Sequence Append(Tween t) { Insert(duration, t); return this; }
        public Sequence Join(Tween t) { Insert(lastStart, t); return this; }

        void Insert(float start, Tween t)
        {
            DOTween.playing.Remove(t);
            tweens.Add(t); starts.Add(start); done.Add(false);
            lastStart = start;
            duration = Mathf.Max(duration, start + t.duration);
        }

        internal override bool Goto(float time)
        {
            bool over = true;
            for (int i = 0; i < tweens.Count; i++)
            {
                if (!done[i] && time >= starts[i]) done[i] = tweens[i].Goto(time - starts[i]);
                over &= done[i];
            }
            return over;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> playing = new List<Tween>();

        public static Sequence Sequence() { return Play(new Sequence()); }

        internal static T Play<T>(T t) where T : Tween
        {
            EngineHost.TweenStep -= Step;
            EngineHost.TweenStep += Step;
            playing.Add(t);
            return t;
        }

        static void Step()
        {
            foreach (var t in playing.ToArray())
                if (t.Advance(Time.deltaTime)) playing.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Make(Transform target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Play(new Tween { target = target, duration = duration, begin = begin, apply = apply });
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.position,
                t => target.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            return Make(target, duration, () => from = target.rotation,
                t => target.rotation = Quaternion.Slerp(from, endValue, t));
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
            return Make(target, duration, () => from = target.localRotation,
                t => target.localRotation = Quaternion.Slerp(from, to, t));
        }

        // Runs from the transform's position through the points, one equal share of time per segment.
        public static Tween DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathMode and resolution are ignored here, and each segment gets an equal share of
            // time whatever its length. DOTween instead moves along the path at even speed.
            var p = new Vector3[path.Length + 1];
            return Make(target, duration, () => { p[0] = target.position; path.CopyTo(p, 1); },
                t => target.position = PathPoint(p, t, pathType));
        }

        static Vector3 PathPoint(Vector3[] p, float t, PathType type)
        {
            int n = p.Length - 1;
            if (n == 0) return p[0];
            float s = t * n;
            int i = Mathf.Min((int)s, n - 1);
            float u = s - i;
            if (type == PathType.Linear) return Vector3.Lerp(p[i], p[i + 1], u);
            Vector3 a = p[Mathf.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Mathf.Min(i + 2, n)];
            return 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * u * u + (3 * b - a - 3 * c + d) * u * u * u);
        }
    }
}
