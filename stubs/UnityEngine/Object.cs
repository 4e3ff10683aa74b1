// Stand-in for Unity's scene objects (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object Instantiate(Object original)
        {
            if (original is Component c)
            {
                GameObject copy = Prefabs.Clone(c.gameObject);
                return copy.GetComponent(c.GetType());
            }
            return Prefabs.Clone((GameObject)original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Removes a GameObject with its children, or a component from its GameObject: at the end
        /// of the frame when called during one, as in Unity, otherwise at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Outside a frame this stub destroys at once, while Unity always puts Destroy off
            // until after the current Update loop.
            if (Host.s_InFrame)
            {
                Host.s_Doomed.Add(obj);
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
                go.transform.DetachFromParent();
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.m_Components.Remove(c);
                c.Dispose();
            }
            else
            {
                // A Transform lands here and is only marked destroyed, so it then equals null;
                // Unity refuses to destroy a Transform and logs an error instead.
                obj.m_Destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_Active = true;
        internal bool m_Suspended;

        /// <summary>
        /// Any string is taken as a tag here, while Unity throws for a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool suspended)
        {
            this.name = name;
            m_Suspended = suspended;
            AddComponentInternal(new Transform());
            if (!suspended)
            {
                Host.s_Objects.Add(this);
            }
        }

        /// <summary>
        /// The first active object in the scene with that name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The name is matched whole here, while Unity reads a name containing '/' as a path
            // through the hierarchy.
            return Host.s_Objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return m_Active && !m_Destroyed && (ReferenceEquals(p, null) || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            m_Active = value;
            SyncTree();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return m_Components.Find(c => type.IsInstanceOfType(c));
        }

        /// <summary>
        /// Depth first through this object and its children, inactive ones included.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // Unity's GetComponentInChildren without arguments skips inactive GameObjects; this
            // stub does not.
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.m_Children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    RectTransform rect = new RectTransform();
                    transform.CopyTo(rect);
                    m_Components[0] = rect;
                    rect.gameObject = this;
                }
                return transform;
            }
            // Adding Transform here appends a second one, while Unity allows only one Transform on
            // a GameObject.
            Component c = (Component)Activator.CreateInstance(type, true);
            AddComponentInternal(c);
            if (c is MonoBehaviour mb && !m_Suspended)
            {
                Host.s_Behaviours.Add(mb);
                mb.Sync();
            }
            return c;
        }

        private void AddComponentInternal(Component c)
        {
            c.gameObject = this;
            m_Components.Add(c);
        }

        /// <summary>
        /// Brings a suspended copy to life: registers it, then Awake and OnEnable as Unity does.
        /// </summary>
        internal void Resume()
        {
            m_Suspended = false;
            Host.s_Objects.Add(this);
            foreach (Component c in m_Components)
            {
                if (c is MonoBehaviour mb)
                {
                    Host.s_Behaviours.Add(mb);
                }
            }
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.Resume();
            }
        }

        internal void SyncTree()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Sync();
                }
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.SyncTree();
            }
        }

        internal void DestroyTree()
        {
            if (m_Destroyed)
            {
                return;
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            m_Destroyed = true;
            foreach (Component c in m_Components.ToArray())
            {
                c.Dispose();
            }
            Host.s_Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal virtual void Dispose()
        {
            m_Destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (this is MonoBehaviour mb)
                {
                    mb.Sync();
                }
            }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal double m_WakeTime;
        internal MonoBehaviour m_Owner;
    }

    public class MonoBehaviour : Behaviour
    {
        private bool m_Awoken;
        private bool m_Live;
        internal bool m_Started;

        internal bool isLive { get { return m_Live; } }

        /// <summary>
        /// Calls Awake, OnEnable and OnDisable as the object's state asks, each at most once a change.
        /// </summary>
        internal void Sync()
        {
            if (gameObject.m_Suspended || m_Destroyed)
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Host.Send(this, "Awake");
            }
            bool want = active && enabled && !m_Destroyed;
            if (want && !m_Live)
            {
                m_Live = true;
                Host.Send(this, "OnEnable");
            }
            else if (!want && m_Live)
            {
                m_Live = false;
                // Coroutines stop here also when only enabled turns false, while Unity stops them
                // when the GameObject is deactivated or the behaviour destroyed, not when the
                // behaviour is disabled.
                Host.s_Coroutines.RemoveAll(r => r.m_Owner == this);
                Host.Send(this, "OnDisable");
            }
        }

        internal override void Dispose()
        {
            if (m_Live)
            {
                m_Live = false;
                Host.Send(this, "OnDisable");
            }
            base.Dispose();
            Host.s_Coroutines.RemoveAll(r => r.m_Owner == this);
            Host.s_Behaviours.Remove(this);
            if (m_Awoken)
            {
                Host.Send(this, "OnDestroy");
            }
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // A method name that does not exist gives null here and then an exception, where Unity
            // logs an error and starts nothing.
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        /// <summary>
        /// Runs the routine at once up to its first yield, then on the frames after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts here even when the GameObject is inactive, while Unity refuses
            // with an error.
            Coroutine co = new Coroutine();
            co.m_Owner = this;
            co.m_Stack.Push(routine);
            Host.s_Coroutines.Add(co);
            Host.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            Host.s_Coroutines.RemoveAll(r => r.m_Owner == this);
        }
    }
}
