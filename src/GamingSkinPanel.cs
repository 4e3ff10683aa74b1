/*
 * Skin selection panel that builds its list once, on UI init. It clones one GamingSkinItem per
 * TDSkinItemTable row into the scroll content, then hides the template. Opening also opens the
 * mask panel. Both close buttons play the click sound and hide with animation. The panel closes
 * itself only after that hide animation completes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GamingSkinPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Button m_BtnCloseMask;

        [SerializeField]
        private GameObject m_ObjItemBase;

        [SerializeField]
        private ScrollRect m_Scroll;

        private List<GamingSkinItem> m_Items;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnCloseMask.onClick.AddListener(OnClickClose);
            LoadSkin();
        }

        private void LoadSkin()
        {
            m_Items = new List<GamingSkinItem>();
            for (int i = 0; i < TDSkinItemTable.count; i++)
            {
                GameObject obj = GameObject.Instantiate(m_ObjItemBase);
                // Assigning transform.parent keeps the world position. Z is then zeroed and the
                // scale reset so each clone sits flat at unit scale inside the content.
                obj.transform.parent = m_Scroll.content.transform;
                obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
                obj.transform.localScale = Vector3.one;
                GamingSkinItem item = obj.GetComponent<GamingSkinItem>();
                item.SetIndex(i);
                m_Items.Add(item);
            }
            // The template is deactivated only after all clones are made, so the clones copy its
            // active state.
            m_ObjItemBase.SetActive(false);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            OpenDependPanel(EngineUI.MaskPanel);
        }

        /// <summary>
        /// Closing is deferred to the end of the hide animation so the animation can play out.
        /// </summary>
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClaim();
            // Reports the back key as handled and blocks it from reaching anything else.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        private void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }
        private void OnClickClaim()
        {
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (!isShowSuccess || !isRewardSuccess)
            {
                return;
            }
        }
        
    }
}
