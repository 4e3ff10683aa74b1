// Stand-in for the Unity player loop (UnityEngine): the scene's objects, frames, coroutines, time, random numbers and input, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's calls: what the Unity player does between the scripts' calls.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Action> s_Resets = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool s_TapPending;
        internal static bool s_Tapped;
        internal static bool s_InFrame;
        internal static readonly List<Object> s_Doomed = new List<Object>();
        // The clock in double, as Unity keeps it, so that a wait of 1 s at 30 frames a second ends after 30 frames.
        private static double s_Clock;

        /// <summary>
        /// Runs one frame: time moves on by dt, Start then Update of every live behaviour, then the coroutines.
        /// </summary>
        public static void Frame(float dt = 1f / 30f)
        {
            Time.deltaTime = dt;
            s_Clock += dt;
            Time.time = (float)s_Clock;
            Time.frameCount++;
            s_Tapped = s_TapPending;
            s_TapPending = false;
            s_InFrame = true;
            try
            {
                RunFrame();
            }
            finally
            {
                // Objects destroyed during the frame go at its end, as in Unity.
                s_InFrame = false;
                s_Tapped = false;
                foreach (Object obj in s_Doomed.ToArray())
                {
                    Object.Destroy(obj);
                }
                s_Doomed.Clear();
            }
        }

        private static void RunFrame()
        {
            MonoBehaviour[] behaviours = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.isLive && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.isLive && mb.m_Started)
                {
                    Send(mb, "Update");
                }
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (s_Coroutines.Contains(co) && s_Clock >= co.m_WakeTime)
                {
                    Step(co);
                }
            }
        }

        /// <summary>
        /// The screen is tapped during the next frame (Input.GetMouseButtonDown(0)).
        /// </summary>
        public static void Tap()
        {
            s_TapPending = true;
        }

        /// <summary>
        /// Presses a button as a finger would: nothing happens when it is not interactable or not shown.
        /// </summary>
        public static bool Press(UI.Button button)
        {
            if (button == null || !button.interactable || !button.enabled || !button.gameObject.activeInHierarchy)
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// Empties the scene, sets the clock back to 0 and drops the static state that the stand-ins keep.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go != null && ReferenceEquals(go.transform.parent, null))
                {
                    Object.Destroy(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Doomed.Clear();
            s_Clock = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            s_TapPending = false;
            foreach (Action reset in s_Resets.ToArray())
            {
                reset();
            }
        }

        /// <summary>
        /// Adds an action that Reset runs after the scene is emptied.
        /// </summary>
        public static void OnReset(Action reset)
        {
            s_Resets.Add(reset);
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!s_Messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[(type, message)] = m;
            }
            if (m != null)
            {
                try
                {
                    m.Invoke(mb, null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        /// <summary>
        /// Moves a coroutine on to its next yield: null waits a frame, WaitForSeconds its time, an IEnumerator runs nested.
        /// </summary>
        internal static void Step(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                if (!top.MoveNext())
                {
                    co.m_Stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                WaitForSeconds wait = top.Current as WaitForSeconds;
                co.m_WakeTime = wait != null ? s_Clock + wait.m_Seconds : s_Clock;
                return;
            }
            s_Coroutines.Remove(co);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>
        /// An int from min up to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Host.s_Tapped;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
