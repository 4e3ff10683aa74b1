// Stand-in for the Qarth framework's plain singleton base, written for this project from its callers.
using UnityEngine;

namespace Qarth
{
    /// <summary>
    /// One instance of T, made on first use of S and dropped when the host resets the world.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        static TSingleton()
        {
            Host.OnReset(() => s_Instance = null);
        }

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                }
                return s_Instance;
            }
        }
    }
}
