// Stand-in for the Qarth framework's event system, written for this project from its callers: handlers by int key (enum keys converted).
using System;
using System.Collections.Generic;

namespace Qarth
{
    public class EventSystem : TSingleton<EventSystem>
    {
        public delegate void Run(int key, params object[] param);

        private Dictionary<int, List<Run>> m_Handlers = new Dictionary<int, List<Run>>();

        /// <summary>
        /// Adds fun for key; the same handler registered twice is kept once.
        /// </summary>
        public void Register<T>(T key, Run fun) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<Run> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                list = new List<Run>();
                m_Handlers.Add(id, list);
            }
            if (!list.Contains(fun))
            {
                list.Add(fun);
            }
        }

        public void UnRegister<T>(T key, Run fun) where T : IConvertible
        {
            List<Run> list;
            if (m_Handlers.TryGetValue(Convert.ToInt32(key), out list))
            {
                list.Remove(fun);
            }
        }

        /// <summary>
        /// Calls each handler of key, in the order registered, with (key, param). A handler
        /// removed during the send is not called.
        /// </summary>
        public void Send<T>(T key, params object[] param) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<Run> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                return;
            }
            foreach (Run fun in list.ToArray())
            {
                if (list.Contains(fun))
                {
                    fun(id, param);
                }
            }
        }
    }
}
