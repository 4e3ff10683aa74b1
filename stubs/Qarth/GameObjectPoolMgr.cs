// Stand-in for the Qarth framework's GameObject pool, written for this project from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    /// <summary>
    /// Keeps recycled objects, by the placeholder name they were made from, for reuse.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private Dictionary<string, List<GameObject>> m_Free = new Dictionary<string, List<GameObject>>();
        private Dictionary<GameObject, string> m_Names = new Dictionary<GameObject, string>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// A recycled object of that name, active again and out of the pool, or a new live copy of
        /// the placeholder; null (logged) when there is no such placeholder.
        /// </summary>
        public GameObject Allocate(string prefabName)
        {
            List<GameObject> free;
            if (m_Free.TryGetValue(prefabName, out free))
            {
                while (free.Count > 0)
                {
                    GameObject reused = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    if (reused != null)
                    {
                        reused.transform.SetParent(null);
                        reused.SetActive(true);
                        return reused;
                    }
                    m_Names.Remove(reused);
                }
            }
            Object template = Resources.Load(prefabName);
            if (template == null)
            {
                Log.e("GameObjectPoolMgr: no placeholder " + prefabName);
                return null;
            }
            GameObject obj = Object.Instantiate(template) as GameObject;
            if (obj != null)
            {
                m_Names[obj] = prefabName;
            }
            return obj;
        }

        /// <summary>
        /// Deactivates obj, puts it under the pool's GameObject and keeps it for Allocate.
        /// </summary>
        public void Recycle(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            string name;
            if (!m_Names.TryGetValue(obj, out name))
            {
                name = obj.name;
                m_Names[obj] = name;
            }
            List<GameObject> free;
            if (!m_Free.TryGetValue(name, out free))
            {
                free = new List<GameObject>();
                m_Free.Add(name, free);
            }
            obj.SetActive(false);
            obj.transform.SetParent(transform);
            if (!free.Contains(obj))
            {
                free.Add(obj);
            }
        }
    }
}
