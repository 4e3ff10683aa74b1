using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The gaming panel: the ground's text and the guide tips shown over the game.
    /// </summary>
    public class NewGamingPanel : AbstractPanel
    {
        public Shooter MainShooter;

        public Text m_AddGoldText;
        public GameObject TapPowerTips;
        public GameObject Skill003Tips;
        public GameObject WeelGuide;

        /// <summary>
        /// Shows the ground's text (its coin bonus).
        /// </summary>
        public void SetAddGold(string text)
        {
            if (m_AddGoldText != null)
            {
                m_AddGoldText.text = text;
            }
        }

        public void ShowTapPowerTips()
        {
            SetShown(TapPowerTips, true);
        }

        public void HideTapPowerTips()
        {
            SetShown(TapPowerTips, false);
        }

        /// <summary>
        /// Guide to skill 3.
        /// </summary>
        public void ShowSkill003Tips()
        {
            SetShown(Skill003Tips, true);
        }

        /// <summary>
        /// Guide to the wheel.
        /// </summary>
        public void OpenWeelPanel()
        {
            SetShown(WeelGuide, true);
        }

        private static void SetShown(GameObject obj, bool show)
        {
            if (obj != null && obj.activeSelf != show)
            {
                obj.SetActive(show);
            }
        }
    }
}
