using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The boss-round panel, open while a boss round runs; GameCtrl finds and closes it.
    /// </summary>
    public class PrimePanel : AbstractPanel
    {
    }
}
