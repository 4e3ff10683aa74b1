// Stand-in for the Qarth framework's timer, written for this project from its callers: callbacks run on the engine's frames by Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class Timer : TMonoSingleton<Timer>
    {
        private class Item
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public int count;
            public int calls;
            public float elapsed;
            public bool done;
        }

        private List<Item> m_Items = new List<Item>();
        private int m_NextId = 1;

        /// <summary>
        /// Calls callback every interval seconds, count times (count &lt;= 0: until cancelled),
        /// passing the number of the call (1, 2, ...). Returns the id for Cancel.
        /// </summary>
        public int Post2Really(Action<int> callback, float interval, int count)
        {
            Item item = new Item();
            item.id = m_NextId++;
            item.callback = callback;
            item.interval = interval;
            item.count = count;
            m_Items.Add(item);
            return item.id;
        }

        /// <summary>
        /// Calls callback(1) once after delay seconds. Returns the id for Cancel.
        /// </summary>
        public int Post2Scale(Action<int> callback, float delay)
        {
            return Post2Really(callback, delay, 1);
        }

        public void Cancel(int id)
        {
            foreach (Item item in m_Items)
            {
                if (item.id == id)
                {
                    item.done = true;
                }
            }
            m_Items.RemoveAll(item => item.done);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Item item in m_Items.ToArray())
            {
                if (item.done)
                {
                    continue;
                }
                item.elapsed += dt;
                while (!item.done && item.elapsed >= item.interval)
                {
                    item.elapsed -= item.interval;
                    item.calls++;
                    if (item.count > 0 && item.calls >= item.count)
                    {
                        item.done = true;
                    }
                    if (item.callback != null)
                    {
                        item.callback(item.calls);
                    }
                    if (item.interval <= 0f)
                    {
                        item.elapsed = 0f;
                        break;
                    }
                }
            }
            m_Items.RemoveAll(item => item.done);
        }
    }

    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Runs action after delay seconds on a coroutine of mono; nothing runs if mono is
        /// destroyed or disabled first.
        /// </summary>
        public static void CallWithDelay(this MonoBehaviour mono, Action action, float delay)
        {
            mono.StartCoroutine(DelayRoutine(action, delay));
        }

        private static IEnumerator DelayRoutine(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (action != null)
            {
                action();
            }
        }
    }
}
