/*
 * Reward popup for a boss round that pays diamonds with a flying-icon effect and then hands
 * control back to GameCtrl. OnPanelOpen stores the reward count. The close button pays that count
 * as is. The ad button pays double, but only after a successful rewarded ad. Both paths go through
 * PlayEffect, which schedules the panel to close 0.7 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG;
using DG.Tweening;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class DoubleBossRoundPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_CloseBtn;

        [SerializeField]
        private Button m_ADBtn;

        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private Text m_AdBtnText;

        [SerializeField]
        private Transform StartPos;

        [SerializeField]
        private Transform TargetPos;

        [SerializeField]
        private GameObject MaskImg;

        private Transform m_effectParent;


        private int m_RewardCount;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CloseBtn.onClick.AddListener(() =>
            {
                MaskImg.SetActive(true);
                // Closing without an ad still pays the base reward; for example, 5 diamonds.
                PlayEffect(m_RewardCount);
            });
            m_ADBtn.onClick.AddListener(OnClickADBtn);
        }


        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel(EngineUI.MaskPanel);
            m_AdBtnText.text = TDLanguageTable.Get("Button_Claim");
            m_TitleText.text = TDLanguageTable.Get("BossRound_Title");
        }

        /// <summary>
        /// Expects args[0] as the int reward and args[1] as a Transform. With fewer than two args,
        /// the values from the previous opening are kept.
        /// </summary>
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            if (args.Length < 2)
            {
                return;
            }
            m_RewardCount = (int)args[0];
            m_effectParent = args[1] as Transform;
        }

        private void OnClickADBtn()
        {
            Debug.Log("2022------SydaTia.Game-------OnClickADBtn");
            // If the "Reward0" ad is not ready, a floating tip is shown and no reward is paid.
            if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
                return;
            }
            AdDisplayer.Builder()
                .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
                {
                    // The double reward is paid only when the ad was both shown and rewarded. A
                    // reward of 5 then flies 10 icons and adds 10 diamonds.
                    if (isShowSuccess && isRewardSuccess)
                    {
                        MaskImg.SetActive(true);
                        PlayEffect(m_RewardCount * 2);
                        DataClassHandler<GameData>.data.AddTotalWatchADCount();
                    }
                })
                .SetRewardID("Reward0")
                .SetPlacementID("BonusReward")
                .Show("DoubleBossRoundPanel");
        }

        /// <summary>
        /// Closes the mask panel and this panel, then sets GameCtrl's boss-level flag before
        /// calling UpGround2Creat(false).
        /// </summary>
        private void OnClosePanel()
        {
            CloseDependPanel(EngineUI.MaskPanel);
            CloseSelfPanel();
            TMonoSingleton<GameCtrl>.S.isChangeBossLevel = true;
            TMonoSingleton<GameCtrl>.S.UpGround2Creat(false);
        }

        /// <summary>
        /// Spawns one pooled "FloatDiamondImg" per unit of count under StartPos. Each spawns at the
        /// origin plus a RandomHelper.Range(0, 100) offset on x and y.
        /// </summary>
        private void PlayEffect(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var cell = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("FloatDiamondImg");
                cell.transform.SetParent(StartPos, false);
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localPosition += new Vector3(RandomHelper.Range(0, 100), RandomHelper.Range(0, 100), 0);
                cell.transform.localScale = Vector3.one;
                // Each icon waits a random 0 to 0.4 seconds and then tweens to TargetPos over 0.3
                // seconds. On arrival it is recycled to the pool and adds exactly one diamond, so
                // the diamonds added equal count.
                this.CallWithDelay(() =>
                {
                    cell.transform.DOMove(TargetPos.position, 0.3f).SetEase(Ease.InOutSine).OnComplete(()=> 
                    {
                        TMonoSingleton<GameObjectPoolMgr>.S.Recycle(cell);
                        DataClassHandler<GameData>.data.AddDiamondNum(1);
                    });
                }, Random.Range(0f, 0.4f));
            }
            // The close is timed at 0.7 seconds, which equals the longest delay (0.4) plus the
            // flight time (0.3).
            TMonoSingleton<Timer>.S.Post2Scale((a) =>
            {
                OnClosePanel();
            }, 0.7f);
        }
    }
}
