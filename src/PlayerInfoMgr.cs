using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's coins, experience and mission count, kept in the shared GameData.
    /// </summary>
    public class PlayerInfoMgr : DataClassHandler<GameData>
    {
        public static BigInteger playerCoins
        {
            get
            {
                return data.playerCoins;
            }
        }

        /// <summary>
        /// Adds n (negative to spend), then sends OnCoinsAdd.
        /// </summary>
        public static void AddCoins(BigInteger n)
        {
            data.playerCoins = data.playerCoins + n;
            TSingleton<EventSystem>.S.Send(EventID.OnCoinsAdd);
        }

        public static void AddExp(int n)
        {
            data.exp += n;
        }

        public static void AddMissionNumber()
        {
            data.AddMissionNum();
        }
    }
}
