/*
 * Lists the metadata of every config table that GameplayMgr.Start hands to TableLoader.LoadTables
 * before it opens the gaming panel and calls GameCtrl.InitMgr, so these tables are loaded before
 * the game starts.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The tables loaded at start: every TD*Table of the game and the language table.
    /// </summary>
    public static class TDTableConfig
    {
        /// <summary>
        /// A new TD table needs an entry here to be loaded at start; the entries are passed to the
        /// loader in this order.
        /// </summary>
        public static TDTableMetaData[] preLoadTableArray = new TDTableMetaData[]
        {
            TDAttackFreqTable.metaData,
            TDAttributeTable.metaData,
            TDAutoStrengthTable.metaData,
            TDBossRoundTable.metaData,
            TDBoxValueTable.metaData,
            TDChangeValueTable.metaData,
            TDCritTable.metaData,
            TDGardenTable.metaData,
            TDGroundTable.metaData,
            TDIncomeTable.metaData,
            TDManualStrengthTable.metaData,
            TDMissionTable.metaData,
            TDMowerTable.metaData,
            TDMyAchievementTable.metaData,
            TDPlayerExpTable.metaData,
            TDSkillTable.metaData,
            TDSkinItemTable.metaData,
            TDSpeedTable.metaData,
            TDWeaponTable.metaData,
            TDValueTable.metaData,
            TDLanguageTable.metaData,
        };
    }
}
