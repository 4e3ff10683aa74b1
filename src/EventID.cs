using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Keys of the game's events on EventSystem.
    /// </summary>
    public enum EventID
    {
        OnCoinsAdd,
        OnFireAutoUnlock,
        OnAddGroundLv,
        OnSkinLvlRefresh,
        OnClickFirstMowerSkin,
        OnUpGround2Creat,
    }
}
