using System;
using System.IO;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts and runs the game as the host does, for the tests.
    /// </summary>
    public static class Play
    {
        public const float Dt = 1f / 30f;

        /// <summary>
        /// An empty scene, then the start object and its first frame.
        /// </summary>
        public static GameCtrl Start()
        {
            Host.Reset();
            GameplayMgr start = TMonoSingleton<GameplayMgr>.S;
            Host.Frame(Dt);
            return TMonoSingleton<GameCtrl>.S;
        }

        public static void Run(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / Dt - 1e-3));
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Host.Frame(Dt);
            }
        }

        /// <summary>
        /// What the console shows while the action runs.
        /// </summary>
        public static string Output(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter text = new StringWriter();
            Console.SetOut(text);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return text.ToString();
        }
    }
}
