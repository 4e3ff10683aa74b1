// Stand-in for DOTween's tweens (DG.Tweening), written for this project from its callers: a value moved over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>DOTween's default curve.</summary>
        OutQuad,
        Linear,
        InOutSine,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Moves a Transform value from where it is when made to an end value over duration seconds.
    /// </summary>
    public class Tweener
    {
        private Transform m_Target;
        private Vector3 m_From;
        private Vector3 m_To;
        private Action<Vector3> m_Apply;
        private float m_Duration;
        private float m_Elapsed;
        private Ease m_Ease = Ease.OutQuad;
        private int m_Loops = 1;
        private LoopType m_LoopType = LoopType.Restart;
        private TweenCallback m_OnComplete;

        internal Tweener(Transform target, Vector3 from, Vector3 to, float duration, Action<Vector3> apply)
        {
            m_Target = target;
            m_From = from;
            m_To = to;
            m_Duration = duration;
            m_Apply = apply;
            TweenRunner.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        /// <summary>
        /// loops legs in all (-1: forever); Yoyo runs every second leg back to the start.
        /// </summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            m_Loops = loops == 0 ? 1 : loops;
            m_LoopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>
        /// Advances by dt; returns false when the tween is over (finished, or its target destroyed).
        /// </summary>
        internal bool Step(float dt)
        {
            if (m_Target == null)
            {
                return false;
            }
            m_Elapsed += dt;
            bool finished = m_Loops > 0 && (m_Duration <= 0f || m_Elapsed >= m_Duration * m_Loops);
            int leg;
            float t;
            if (finished)
            {
                leg = m_Loops - 1;
                t = 1f;
            }
            else if (m_Duration <= 0f)
            {
                leg = 0;
                t = 1f;
            }
            else
            {
                leg = (int)(m_Elapsed / m_Duration);
                t = (m_Elapsed - leg * m_Duration) / m_Duration;
            }
            bool back = m_LoopType == LoopType.Yoyo && leg % 2 == 1;
            float k = Evaluate(m_Ease, back ? 1f - t : t);
            m_Apply(m_From + (m_To - m_From) * k);
            if (finished && m_OnComplete != null)
            {
                m_OnComplete();
            }
            return !finished;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -(float)(Math.Cos(Math.PI * t) - 1) / 2f;
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        private static float OutBounce(float t)
        {
            const float n1 = 7.5625f;
            const float d1 = 2.75f;
            if (t < 1f / d1)
            {
                return n1 * t * t;
            }
            if (t < 2f / d1)
            {
                t -= 1.5f / d1;
                return n1 * t * t + 0.75f;
            }
            if (t < 2.5f / d1)
            {
                t -= 2.25f / d1;
                return n1 * t * t + 0.9375f;
            }
            t -= 2.625f / d1;
            return n1 * t * t + 0.984375f;
        }
    }

    /// <summary>
    /// The hidden behaviour whose Update runs every tween; made on first use and made again if
    /// destroyed.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner s_Runner;
        private List<Tweener> m_Tweens = new List<Tweener>();

        static TweenRunner()
        {
            Host.OnReset(() => s_Runner = null);
        }

        internal static void Add(Tweener tween)
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            s_Runner.m_Tweens.Add(tween);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tweener tween in m_Tweens.ToArray())
            {
                if (!tween.Step(dt))
                {
                    m_Tweens.Remove(tween);
                }
            }
        }
    }
}
