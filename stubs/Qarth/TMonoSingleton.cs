// Stand-in for the Qarth framework's MonoBehaviour singleton base, written for this project from its callers.
using UnityEngine;

namespace Qarth
{
    /// <summary>
    /// One live component of type T. The first one made (by S or by AddComponent elsewhere) is the
    /// instance; S makes a GameObject named after T when there is none or it was destroyed.
    /// </summary>
    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        static TMonoSingleton()
        {
            Host.OnReset(() => s_Instance = null);
        }

        protected TMonoSingleton()
        {
            if ((Object)s_Instance == null)
            {
                s_Instance = (T)this;
            }
        }

        public static T S
        {
            get
            {
                if ((Object)s_Instance == null)
                {
                    s_Instance = null;
                    GameObject obj = new GameObject(typeof(T).Name);
                    T component = obj.AddComponent<T>();
                    if ((Object)s_Instance == null)
                    {
                        s_Instance = component;
                    }
                }
                return s_Instance;
            }
        }
    }
}
