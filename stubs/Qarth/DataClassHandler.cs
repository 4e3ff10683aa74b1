// Stand-in for the Qarth framework's data holder, written for this project from its callers.
using UnityEngine;

namespace Qarth
{
    /// <summary>
    /// Holds one T, made on first use of data and dropped when the host resets the world.
    /// </summary>
    public class DataClassHandler<T> where T : class, new()
    {
        private static T s_Data;

        static DataClassHandler()
        {
            Host.OnReset(() => s_Data = null);
        }

        public static T data
        {
            get
            {
                if (s_Data == null)
                {
                    s_Data = new T();
                }
                return s_Data;
            }
        }
    }
}
