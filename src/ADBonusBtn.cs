/*
 * Counts down from 10 on a label shown as "00 : N" while this object is enabled, using a repeating
 * timer from the Qarth Timer singleton. OnEnable resets the count and posts the timer; OnDisable
 * cancels it.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class ADBonusBtn : MonoBehaviour
    {
        [SerializeField]
        private Text m_TimerLable;

        private int m_TotalTime;
        /// <summary>
        /// Holds the posted timer's id so OnDisable can cancel it; -1 means no timer is pending.
        /// </summary>
        private int m_TimerID = -1;

        private void OnEnable()
        {
            m_TotalTime = 10;
            m_TimerLable.text = string.Format("00 : {0}", m_TotalTime);
            m_TimerID = TMonoSingleton<Timer>.S.Post2Really(UpdateLable, 1f, m_TotalTime);
        }

        private void UpdateLable(int v)
        {
            // Each tick lowers the shared count by one before redrawing, so the first tick shows
            // 9.
            m_TotalTime--;
            m_TimerLable.text = string.Format("00 : {0}", m_TotalTime);
        }

        private void OnDisable()
        {
            if (m_TimerID != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerID);
                m_TimerID = -1;
            }
        }
    }
}
