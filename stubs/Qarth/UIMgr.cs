// Stand-in for the Qarth framework's UI manager, written for this project from its callers: panels made from the placeholder named after their UI id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public enum EngineUI
    {
        MaskPanel
    }

    public enum BackKeyCodeResult
    {
        NONE,
        PROCESS_AND_BLOCK
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private Dictionary<string, AbstractPanel> m_Panels = new Dictionary<string, AbstractPanel>();

        /// <summary>
        /// Opens the panel of uiID: an open one gets OnPanelOpen(args) again; otherwise the
        /// placeholder named uiID is made live, then OnUIInit, OnOpen and OnPanelOpen(args).
        /// </summary>
        public void OpenTopPanel<T>(T uiID, params object[] args) where T : IConvertible
        {
            if (args == null)
            {
                args = new object[0];
            }
            string name = uiID.ToString();
            AbstractPanel panel = FindPanel(name);
            if (panel != null)
            {
                panel.DoPanelOpen(args);
                return;
            }
            UnityEngine.Object template = Resources.Load(name);
            if (template == null)
            {
                Log.e("UIMgr: no panel placeholder " + name);
                return;
            }
            GameObject obj = UnityEngine.Object.Instantiate(template) as GameObject;
            panel = obj == null ? null : obj.GetComponent<AbstractPanel>();
            if (panel == null)
            {
                Log.e("UIMgr: " + name + " has no AbstractPanel");
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
                return;
            }
            obj.transform.SetParent(transform, false);
            panel.uiName = name;
            m_Panels[name] = panel;
            panel.DoUIInit();
            panel.DoOpen();
            panel.DoPanelOpen(args);
        }

        /// <summary>
        /// The open panel of uiID, or null.
        /// </summary>
        public AbstractPanel FindPanel<T>(T uiID) where T : IConvertible
        {
            return FindPanel(uiID.ToString());
        }

        public void ClosePanelAsUIID<T>(T uiID) where T : IConvertible
        {
            AbstractPanel panel = FindPanel(uiID.ToString());
            if (panel != null)
            {
                ClosePanel(panel);
            }
        }

        internal void ClosePanel(AbstractPanel panel)
        {
            AbstractPanel open;
            if (panel.uiName != null && m_Panels.TryGetValue(panel.uiName, out open) && ReferenceEquals(open, panel))
            {
                m_Panels.Remove(panel.uiName);
            }
            panel.DoClose();
            UnityEngine.Object.Destroy(panel.gameObject);
        }

        private AbstractPanel FindPanel(string name)
        {
            AbstractPanel panel;
            if (!m_Panels.TryGetValue(name, out panel))
            {
                return null;
            }
            if (panel == null)
            {
                m_Panels.Remove(name);
                return null;
            }
            return panel;
        }
    }
}
