/*
 * Popup that finishes the second-floor step. It opens the mask panel alongside itself and
 * localizes its title and button. Clicking the check button runs GameCtrl.Check2FloorCreat, closes
 * both panels, unlocks mower 0 and sends OnClickFirstMowerSkin.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class Floor2CreatPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_Floor2Check;
        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private Text m_ClaimText;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Floor2Check.onClick.AddListener(OnCheck);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            m_TitleText.text = TDLanguageTable.Get("Guide2");
            OpenDependPanel(EngineUI.MaskPanel);
            m_ClaimText.text = TDLanguageTable.Get("Button_Claim");
        }

        public void OnCheck()
        {
            // GameCtrl is notified first. The panel is then closed before mower 0 is unlocked and
            // the skin event is broadcast.
            TMonoSingleton<GameCtrl>.S.Check2FloorCreat();

            OnClosePanel();
            DataClassHandler<GameData>.data.mowerData.UnlockMower(0);
            TSingleton<Qarth.EventSystem>.S.Send(EventID.OnClickFirstMowerSkin);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            if(args == null||args.Length<=0)
            {
                return;
            }
        }

        /// <summary>
        /// Closes the mask panel opened in OnOpen together with this panel.
        /// </summary>
        private void OnClosePanel()
        {
            CloseDependPanel(EngineUI.MaskPanel);
            CloseSelfPanel();
        }
    }
}
