using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The start object: loads every config table, opens the gaming panel and starts the game.
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        /// <summary>
        /// Loader for sprites (skin icons); made with the manager so that it is ready before Start.
        /// </summary>
        public ResLoader MainLoader = new ResLoader();

        private void Start()
        {
            TableLoader.LoadTables(TDTableConfig.preLoadTableArray);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.GamingPanel);
            TMonoSingleton<GameCtrl>.S.InitMgr();
        }
    }
}
