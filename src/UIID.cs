using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Panels that UIMgr opens; each panel's placeholder is named after its id.
    /// </summary>
    public enum UIID
    {
        GamingPanel,
        Floor2CreatPanel,
        BoxShowPanel,
        PrimePanel,
        DoubleBossRoundPanel,
        GamingSkinPanel,
    }
}
