/*
 * One row of the skin list, bound to a TDSkinItemTable index through SetIndex. SetIndex sets the
 * name, icon and alternating background, then draws the level and buttons from the player's skin
 * data. That redraw repeats on every OnSkinLvlRefresh event while the row is enabled. Upgrading
 * and unlocking both require a rewarded ad. The Use button only switches the skin in use.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class GamingSkinItem : MonoBehaviour
    {
        public GameObject objBG;
        public GameObject objAdUp;

        public Text txtLvl;
        public Text txtName;
        public Text txtProfit;

        public Button btnUpgrade;
        public Button btnUse;
        public Button btnUnlock;

        public Image imgIcon;

        public Text txtBtnUpgrade;
        public Text txtBtnUse;
        public Text txtUpgrade;

        protected TDSkinItem m_Conf;

        protected int m_Index;

        private void Start()
        {
            btnUpgrade.onClick.AddListener(OnClickUpgrade);
            btnUse.onClick.AddListener(OnClickUse);
            btnUnlock.onClick.AddListener(OnClickUnlock);
        }

        private void OnEnable()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnSkinLvlRefresh, UpdateUI);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnSkinLvlRefresh, UpdateUI);
        }

        /// <summary>
        /// A missing config row leaves the row untouched, without background, name, icon or level.
        /// </summary>
        public void SetIndex(int index)
        {
            m_Index = index;
            m_Conf = TDSkinItemTable.GetData(m_Index);
            if (null == m_Conf)
                return;

            // Only even indices show the background, which gives alternating stripes.
            objBG.SetActive(m_Index % 2 == 0);

            txtName.text = m_Conf.name;
            imgIcon.sprite = TMonoSingleton<GameplayMgr>.S.MainLoader.FindSprite("SkinSpritesData", m_Conf.icon);

            UpdateUI(0);
        }

        private void UpdateUI(int key, params object[] args)
        {   
            // A skin with no level data counts as level 0.
            int lvl = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index) == null ? 0:DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index).lvl;
            txtLvl.text = string.Format("Lvl.{0}",lvl);
            // The multiplier is 1 plus 0.1 per level with one decimal; level 3 shows "x1.3".
            txtProfit.text = string.Format("x{0:0.0}",1+lvl*0.1f);
            CheckButtonState();
        }

        private void OnClickUpgrade()
        {
            // With no ready ad the click does nothing and shows no tip.
            if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                return;
            }
            AdDisplayer.Builder()
                .SetOnAdShowResultCallback(OnAdFinishedEvent_AddLvl)
                .SetForceShow(true) //强刷
                .SetPlacementID("BonusReward")
                .Show("SkinItemUpgrade_" + m_Index);
        }

        private void OnClickUse()
        {
            SkinLvlData data = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            if (data != null && data.unlock)
            {
                DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
            }
        }

        /// <summary>
        /// An unlocked skin is simply put in use; a locked one needs a successful rewarded ad
        /// first.
        /// </summary>
        private void OnClickUnlock()
        {
            SkinLvlData data = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            if (data != null)
            {
                if(data.unlock)
                {
                    CheckButtonState();
                    DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
                }
                else
                {
                    if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                    {
                        return;
                    }
                    AdDisplayer.Builder()
                        .SetOnAdShowResultCallback(OnAdFinishedEvent_Unlock)
                        .SetForceShow(true) //强刷
                        .SetPlacementID("BonusReward")
                        .Show("SkinItemUnlock_" + m_Index);
                }
            }
        }

        /// <summary>
        /// Only a shown and rewarded ad unlocks the skin, and the skin is then put in use at once.
        /// </summary>
        private void OnAdFinishedEvent_Unlock(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardID)
        {
            if (!isShowSuccess || !isRewardSuccess)
            {
                return;
            }
            DataClassHandler<GameData>.data.skinData.UnlockSkin(m_Index);
            DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
        }

        private void OnAdFinishedEvent_AddLvl(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardID)
        {
            if (!isShowSuccess || !isRewardSuccess)
            {
                return;
            }
            DataClassHandler<GameData>.data.skinData.AddSkinLvl(m_Index);
        }

        /// <summary>
        /// Without level data the buttons keep their previous state. Use is shown only when
        /// unlocked, and reads "InUse" and is disabled for the skin in use.
        /// </summary>
        private void CheckButtonState()
        {
            SkinLvlData data = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            if (data != null)
            {
                btnUse.gameObject.SetActive(data.unlock);
                txtBtnUse.text = DataClassHandler<GameData>.data.skinData.usingId != m_Index ? "Use" : "InUse";
                btnUse.interactable = DataClassHandler<GameData>.data.skinData.usingId != m_Index;

                btnUnlock.gameObject.SetActive(!data.unlock);

                // Level 10 is the cap. There the upgrade button is disabled, its ad icon and
                // upgrade text are hidden, and its own label is shown instead.
                bool isMaxLvl = data.lvl >= 10;
                btnUpgrade.interactable = !isMaxLvl;
                objAdUp.SetActive(!isMaxLvl);
                txtBtnUpgrade.gameObject.SetActive(isMaxLvl);
                txtUpgrade.gameObject.SetActive(!isMaxLvl);
            }
        }
    }
}
