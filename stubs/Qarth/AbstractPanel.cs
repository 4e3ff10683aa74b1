// Stand-in for the Qarth framework's UI panel bases, written for this project from its callers.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Qarth
{
    /// <summary>
    /// A panel opened by UIMgr: OnUIInit once, then OnOpen and OnPanelOpen(args); OnClose when
    /// it is closed and destroyed.
    /// </summary>
    public class AbstractPanel : MonoBehaviour
    {
        internal string uiName;
        private List<EngineUI> m_Depends = new List<EngineUI>();
        private bool m_Inited;
        private bool m_Closed;

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnClose()
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NONE;
        }

        protected void CloseSelfPanel()
        {
            if (m_Closed)
            {
                return;
            }
            UIMgr.S.ClosePanel(this);
        }

        /// <summary>
        /// Holds the depend panel id open for this panel; it is let go by CloseDependPanel or
        /// when the panel closes.
        /// </summary>
        protected void OpenDependPanel(EngineUI id)
        {
            if (m_Depends.Contains(id))
            {
                return;
            }
            m_Depends.Add(id);
        }

        protected void CloseDependPanel(EngineUI id)
        {
            m_Depends.Remove(id);
        }

        internal void DoUIInit()
        {
            if (!m_Inited)
            {
                m_Inited = true;
                OnUIInit();
            }
        }

        internal void DoOpen()
        {
            OnOpen();
        }

        internal void DoPanelOpen(object[] args)
        {
            OnPanelOpen(args);
        }

        internal void DoClose()
        {
            m_Closed = true;
            OnClose();
        }
    }

    /// <summary>
    /// A panel that can shrink away before it is closed.
    /// </summary>
    public class AbstractAnimPanel : AbstractPanel
    {
        /// <summary>
        /// Scales the panel to 0 over 0.2 s, then calls OnPanelHideComplete.
        /// </summary>
        protected void HideSelfWithAnim()
        {
            transform.DOScale(0f, 0.2f).OnComplete(OnPanelHideComplete);
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }
}
