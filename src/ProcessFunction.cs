using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A callback with no arguments.
    /// </summary>
    public delegate void function();

    /// <summary>
    /// A callback run on the engine's frames: a timed lerp (delay, from, to, duration), a single
    /// delayed call (delay, onFinish), or a call every frame until stopped (onUpdate, delay).
    /// All of them are driven by one hidden runner object, made on first use and remade when it
    /// has been destroyed.
    /// </summary>
    public class ProcessFunction
    {
        private static readonly List<ProcessFunction> s_Running = new List<ProcessFunction>();
        private static Runner s_Runner;

        private readonly float m_Delay;
        private readonly float m_From;
        private readonly float m_To;
        private readonly float m_Duration;
        private readonly Action<float> m_OnUpdate;
        private readonly function m_OnFinish;
        private readonly function m_OnKeepUpdate;
        private float m_Elapsed;
        private bool m_Stopped;

        /// <summary>
        /// After delay, calls onUpdate each frame with the value from from to to over duration
        /// seconds (the last call with to), then onFinish once.
        /// </summary>
        public ProcessFunction(float delay, float from, float to, float duration, Action<float> onUpdate, function onFinish)
        {
            m_Delay = delay;
            m_From = from;
            m_To = to;
            m_Duration = duration;
            m_OnUpdate = onUpdate;
            m_OnFinish = onFinish;
            Add(this);
        }

        /// <summary>
        /// Calls onFinish once after delay seconds.
        /// </summary>
        public ProcessFunction(float delay, function onFinish)
        {
            m_Delay = delay;
            m_OnFinish = onFinish;
            Add(this);
        }

        /// <summary>
        /// After delay, calls onUpdate every frame until StopKeepUpdate().
        /// </summary>
        public ProcessFunction(function onUpdate, float delay)
        {
            m_Delay = delay;
            m_OnKeepUpdate = onUpdate;
            Add(this);
        }

        /// <summary>
        /// Stops a timed one; its onFinish is not called.
        /// </summary>
        public void StopUpdatef()
        {
            Stop();
        }

        /// <summary>
        /// Stops one that calls every frame.
        /// </summary>
        public void StopKeepUpdate()
        {
            Stop();
        }

        private void Stop()
        {
            m_Stopped = true;
            s_Running.Remove(this);
        }

        private static void Add(ProcessFunction pf)
        {
            if (s_Runner == null)
            {
                // No runner, or it was destroyed with the scene: what ran before belongs to the
                // old scene.
                s_Running.Clear();
                GameObject go = new GameObject("ProcessFunctionRunner");
                s_Runner = go.AddComponent<Runner>();
            }
            s_Running.Add(pf);
        }

        /// <summary>
        /// One frame for each running one; callbacks may start or stop others.
        /// </summary>
        private static void Tick(float dt)
        {
            ProcessFunction[] running = s_Running.ToArray();
            for (int i = 0; i < running.Length; i++)
            {
                if (!running[i].m_Stopped)
                {
                    running[i].Step(dt);
                }
            }
        }

        private void Step(float dt)
        {
            m_Elapsed += dt;
            if (m_Elapsed < m_Delay)
            {
                return;
            }

            if (m_OnKeepUpdate != null)
            {
                m_OnKeepUpdate();
                return;
            }

            // A single delayed call has no duration, so it is done at once.
            float t = m_Duration > 0 ? (m_Elapsed - m_Delay) / m_Duration : 1f;
            bool done = t >= 1f;
            if (m_OnUpdate != null)
            {
                m_OnUpdate(done ? m_To : m_From + (m_To - m_From) * t);
            }

            // onUpdate may have stopped this one; then onFinish does not run.
            if (done && !m_Stopped)
            {
                Stop();
                if (m_OnFinish != null)
                {
                    m_OnFinish();
                }
            }
        }

        /// <summary>
        /// The hidden object whose Update drives every ProcessFunction.
        /// </summary>
        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                if (s_Runner == this)
                {
                    Tick(Time.deltaTime);
                }
            }
        }
    }
}
