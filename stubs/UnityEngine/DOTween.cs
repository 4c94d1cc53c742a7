// Stand-in for DOTween (DG.Tweening): tweens run by the engine's frames on scaled time; finished tweens are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Has no Incremental value, which DOTween's LoopType also offers.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal float m_duration, m_elapsed;
        internal bool m_relative;
        int m_loops = 1;
        LoopType m_loopType;

        internal abstract void Apply(float position);

        public Tween SetLoops(int loops, LoopType loopType) { m_loops = loops; m_loopType = loopType; return this; }

        // Moves the tween on; true once it has finished.
        internal bool Step(float deltaTime)
        {
            m_elapsed += deltaTime;
            if (m_duration <= 0 || (m_loops >= 0 && m_elapsed >= m_duration * m_loops))
            {
                Apply(m_loopType == LoopType.Yoyo && m_loops % 2 == 0 ? 0 : m_duration);
                return true;
            }
            int cycle = (int)(m_elapsed / m_duration);
            float position = m_elapsed - cycle * m_duration;
            Apply(m_loopType == LoopType.Yoyo && cycle % 2 == 1 ? m_duration - position : position);
            return false;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector4> m_get;
        readonly Action<Vector4> m_set;
        Vector4 m_start, m_end;
        bool m_begun;

        internal Tweener(Func<Vector4> get, Action<Vector4> set, Vector4 end, float duration)
        {
            m_get = get; m_set = set; m_end = end; m_duration = duration;
            DOTween.s_running.Add(this);
        }

        internal override void Apply(float position)
        {
            if (!m_begun)
            {
                m_begun = true;
                m_start = m_get();
                if (m_relative) m_end = m_start + m_end;
            }
            // Progress is linear in this stub, unlike DOTween, where tweens use the OutQuad ease
            // by default.
            m_set(Vector4.Lerp(m_start, m_end, m_duration > 0 ? Math.Min(position / m_duration, 1f) : 1f));
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> m_items = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.s_running.Remove(t);
            m_items.Add(t);
            m_duration += t.m_duration;
            return this;
        }

        public Sequence SetRelative()
        {
            foreach (Tween t in m_items) t.m_relative = true;
            return this;
        }

        internal override void Apply(float position)
        {
            float start = 0;
            foreach (Tween t in m_items)
            {
                if (position < start) break;
                t.Apply(Math.Min(position - start, t.m_duration));
                start += t.m_duration;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_running = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            s_running.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener(() => getter(), v => setter(v), endValue, duration);
        }

        internal static void Tick(float deltaTime)
        {
            if (deltaTime <= 0) return;
            var finished = new HashSet<Tween>();
            foreach (Tween t in s_running.ToArray())
                if (t.Step(deltaTime)) finished.Add(t);
            s_running.RemoveAll(finished.Contains);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(() => new Vector4(target.localPosition.x, 0, 0, 0),
                v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z),
                new Vector4(endValue, 0, 0, 0), duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return new Tweener(() => new Vector4(target.color.a, 0, 0, 0),
                v => { Color c = target.color; c.a = v.x; target.color = c; },
                new Vector4(endValue, 0, 0, 0), duration);
        }
    }
}
