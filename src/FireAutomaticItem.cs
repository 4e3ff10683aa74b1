/*
 * Upgrade row for the automatic-fire level. It shows the level, description and cost from the
 * TDAutoStrengthTable row for the current level. It buys levels with coins, or with a free
 * rewarded ad when coins fall short. InitUI must be called to fill the row. While the row is
 * enabled, it listens for coin, unlock and ground-level events and refreshes the button state. A
 * ground notice is shown while the player's ground level is below the row's ground requirement.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class FireAutomaticItem : MonoBehaviour
    {
        public Text LvText;
        public Text DesText;
        public Text m_UpgradeCost;
        public Button UpgradeBtn;
        public Button m_FreeAdReward;
        public Image BlackImg;
        public Image LockImg;
        public Image m_MaskBtnImg;
        public Image m_GroundImg;

        /// <summary>
        /// Cache of the last cost read; every check reloads it from the table at the current level
        /// first.
        /// </summary>
        private BigInteger m_cost;

        private void Start()
        {
            UpgradeBtn.onClick.AddListener(OnFireAutoAddLv);
            m_FreeAdReward.onClick.AddListener(ShowFreeAD);
            m_GroundImg.GetComponentInChildren<Text>().text = TDLanguageTable.Get("UI_Tip1");
        }

        private void OnEnable()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.Register(EventID.OnFireAutoUnlock, OnFireAutoUnlock);
            TSingleton<EventSystem>.S.Register(EventID.OnAddGroundLv, OnAddGroundLv);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnFireAutoUnlock, OnFireAutoUnlock);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddGroundLv, OnAddGroundLv);
        }
        
        public void InitUI()
        {
            m_cost = new BigInteger( TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
            m_FreeAdReward.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("Button_Free");
            // UpdateUnlockImg's argument means "show the lock overlays", so the negated unlock
            // flag is passed and the overlays stay up while locked.
            UpdateUnlockImg(!DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock);
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();
        }
        /// <summary>
        /// At max level, OnIsMaxLv also switches the row to its max display. When the cost is
        /// affordable, both the mask and the ad button are hidden.
        /// </summary>
        private void OnCoinAddUpdateBtnUI(int key, params object[] param)
        {
            if(OnIsMaxLv())
            {
                return;
            }
            m_cost = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                m_MaskBtnImg.gameObject.SetActive(false);
                m_FreeAdReward.gameObject.SetActive(false);  
            }
            else
            {
                // While coins stay short, the state is re-rolled only if neither the mask nor the
                // ad button is showing. This keeps every coin change from re-drawing the random ad
                // offer.
                if (m_MaskBtnImg.gameObject.activeSelf || m_FreeAdReward.gameObject.activeSelf)
                {
                    return;
                }
                ChangeBtnUI();
            }
        }
        private void OnFireAutoAddLv()
        {
            if (OnIsMaxLv())
            {
                return;
            }
            GameExtensions.LoadOnClickEffect(UpgradeBtn.transform);
            m_cost = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
            // Coins are deducted and the level raised only when affordable. The refresh below runs
            // either way and replays the label pulse.
            if ( m_cost <= PlayerInfoMgr.playerCoins)
            {
                PlayerInfoMgr.AddCoins(-m_cost);
                DataClassHandler<GameData>.data.fireAutomaticData.AddFireAutoLv();   
            }
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();
        }
        
        private void UpdateUI()
        {
            int level = DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv;
            LvText.text = TDLanguageTable.Get("UI_LV") + ":" + level.ToString();
            DesText.text = TDLanguageTable.Get("UI_MowPower") + ":" + TDAutoStrengthTable.GetData(level).dsc;
            m_UpgradeCost.text = StringHelper.FormatBigMoney(new BigInteger(TDAutoStrengthTable.GetData(level).cost));
            // Two yoyo loops grow the text to 1.2 over 0.1 seconds and shrink it back. OnComplete
            // pins the scale to exactly one afterwards.
            LvText.transform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => 
            {
                LvText.transform.localScale = Vector3.one;
            });
            DesText.transform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                DesText.transform.localScale = Vector3.one;
            });
        }
        private void ShowFreeAD()
        {
            // The ad button stays non-interactable while the ad runs, which blocks repeat clicks.
            // It is re-enabled on failure or on a successful reward below max. After a success at
            // max it stays off, and OnIsMaxLv hides it.
            m_FreeAdReward.interactable = false;
            GameExtensions.LoadOnClickEffect(m_FreeAdReward.transform);
            AdDisplayer.Builder()
               .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
               {
                   if (isShowSuccess && isRewardSuccess)
                   {
                       // The watched-ad count rises on any successful reward, before the max-level
                       // check.
                       DataClassHandler<GameData>.data.AddTotalWatchADCount();
                       if (OnIsMaxLv())
                       {
                           return;
                       }
                       m_FreeAdReward.interactable = true;
                       DataClassHandler<GameData>.data.fireAutomaticData.AddFireAutoLv();
                       UpdateUI();
                       ChangeBtnUI();
                       OnIsGround();
                       // A successful free level also raises the watch count and calls
                       // GameCtrl.FreeLevelUpDown.
                       DataClassHandler<GameData>.data.AddWatchCount();
                       TMonoSingleton<GameCtrl>.S.FreeLevelUpDown();

                   }
                   else
                   {
                       m_FreeAdReward.interactable = true;
                   }
               })
               .SetRewardID("Reward0")
               .SetPlacementID("AttributReward")
               .Show("OnFireAutomaticlAddLv");
        }
        /// <summary>
        /// On unlock, the lock overlays are hidden and the button state is chosen for the current
        /// coins.
        /// </summary>
        private void OnFireAutoUnlock(int key, params object[] param)
        {   
            UpdateUnlockImg(false);
            ChangeBtnUI();
        }
        private void UpdateUnlockImg(bool isUnlock )
        {
            BlackImg.gameObject.SetActive(isUnlock);
            LockImg.gameObject.SetActive(isUnlock);
        }
        /// <summary>
        /// Does nothing while locked. When the cost exceeds the coins, the ad button appears only
        /// if three things hold: Random.Range(0, 2) returns 0 (a one-in-two chance), the "Reward0"
        /// ad is ready, and GameCtrl allows a free level-up. Otherwise the mask appears. When the
        /// cost is affordable, both are hidden.
        /// </summary>
        private void ChangeBtnUI()
        {
            if(!DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock)
            {
                return;
            }
            m_cost = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
            if (m_cost > PlayerInfoMgr.playerCoins)
            {
                if (Random.Range(0, 2) == 0 && TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady && TMonoSingleton<GameCtrl>.S.IsCanFreeLevelUp)
                {
                    m_FreeAdReward.gameObject.SetActive(true);
                    m_MaskBtnImg.gameObject.SetActive(false);
                }
                else
                { 
                    m_FreeAdReward.gameObject.SetActive(false);
                    m_MaskBtnImg.gameObject.SetActive(true);
                }
            }
            else
            {
                m_MaskBtnImg.gameObject.SetActive(false);
                m_FreeAdReward.gameObject.SetActive(false);  
            }
        }
        /// <summary>
        /// param[0] is read as the new ground level. The notice is only hidden here, and only if it
        /// is currently shown and that level meets the row's ground requirement.
        /// </summary>
        private void OnAddGroundLv(int key, params object[] param)
        {
            if(param == null|| param.Length<=0)
            {
                return;
            }
            if(!m_GroundImg.gameObject.activeSelf)
            {
                return;
            }
            if ((int)param[0] >= TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).ground)
            {
                m_GroundImg.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Only shows the notice; hiding happens in OnAddGroundLv.
        /// </summary>
        private void OnIsGround()
        {
            if(DataClassHandler<GameData>.data.GetGroundLv()< TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).ground)
            {
                m_GroundImg.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Max is reached when FireAutoLv is at least the table's row count. For example, with 20
        /// rows and level 20, the label reads "LV:20"-style text with the max description, and the
        /// mask replaces the ad button. Callers return early on true.
        /// </summary>
        private bool OnIsMaxLv()
        {
            if(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv>= TDAutoStrengthTable.count)
            {
                LvText.text = TDLanguageTable.Get("UI_LV") + ":" + TDAutoStrengthTable.count;
                DesText.text = TDLanguageTable.Get("UI_MowPower") + ":" + TDLanguageTable.Get("MAX_Des");
                m_FreeAdReward.gameObject.SetActive(false);
                m_MaskBtnImg.gameObject.SetActive(true); 
                return true;
            }
            return false;
        }
    }
}
