// Stand-in for Unity's UI, events and scene management (UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement), written for this project.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// Holds only content here. Unity's ScrollRect also scrolls it, with a viewport, inertia and
    /// scrollbars.
    /// </summary>
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Empty here, whereas Unity's SceneManager loads, unloads and queries scenes.
    /// </summary>
    public static class SceneManager
    {
    }
}
