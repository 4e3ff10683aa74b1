// Stand-in for the Qarth framework's ads (AdsMgr, AdDisplayer), written for this project from its callers: it prints what it was asked and an ad, when ready, is watched to its end.
using System;

namespace Qarth
{
    public class AdsMgr : TSingleton<AdsMgr>
    {
        /// <summary>
        /// Whether an ad can be shown; a test may set it.
        /// </summary>
        public bool isAdReady = true;

        /// <summary>
        /// Whether a shown ad is watched to its end; a test may set it.
        /// </summary>
        public bool isRewarded = true;

        public AdInterface GetAdInterface(string tag)
        {
            return new AdInterface(this);
        }
    }

    public class AdInterface
    {
        private AdsMgr m_Mgr;

        public AdInterface(AdsMgr mgr)
        {
            m_Mgr = mgr;
        }

        public bool isAdReady { get { return m_Mgr.isAdReady; } }
    }

    public class AdDisplayer
    {
        private Action<bool, bool, bool, string> m_Callback;
        private string m_RewardID = "";

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public AdDisplayer SetRewardID(string rewardID)
        {
            m_RewardID = rewardID;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            return this;
        }

        public AdDisplayer SetForceShow(bool force)
        {
            return this;
        }

        /// <summary>
        /// Prints the ask, then calls back at once with (shown, rewarded, clicked, reward id).
        /// </summary>
        public void Show(string tag)
        {
            Console.WriteLine("[Ads] show " + tag);
            AdsMgr mgr = TSingleton<AdsMgr>.S;
            if (m_Callback == null)
            {
                return;
            }
            if (mgr.isAdReady)
            {
                m_Callback(true, mgr.isRewarded, false, m_RewardID);
            }
            else
            {
                m_Callback(false, false, false, m_RewardID);
            }
        }
    }
}
