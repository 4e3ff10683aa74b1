/*
 * Defines an achievement row and a static table keyed by id. Each row has Id, CellName, TopLevel,
 * and two strings split on "|", Requirement and Reward. TDMyAchievementTable.Parse reads each row
 * into a new instance through ReadRow and stores it with OnAddRow. Only after that does it call
 * Reset, which turns the two strings into integer lists through Helper.String2ListInt. The stored
 * entry is the same object, so those lists appear on the table's rows. The static constructor must
 * run first to create the collections and register Parse as "MyAchievement".
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TDMyAchievement
    {
        private EInt m_Id = 0;
        public int id { get { return m_Id; } }

        private string m_CellName = null;
        public string cellName { get { return m_CellName; } }

        private EInt m_TopLevel = 0;
        public int topLevel { get { return m_TopLevel; } }


        private string m_Requirement = null;
        public string requirement { get { return m_Requirement; } }

        /// <summary>
        /// Stays null until Reset runs. It also stays null afterwards if the requirement text is
        /// null or empty, so callers must check before using it.
        /// </summary>
        public List<int> m_RequirementList;
        private void ExtractRequirement()
        {
            // A null or empty string leaves the list unassigned instead of calling the helper.
            if (string.IsNullOrEmpty(requirement))
                return;
            m_RequirementList = Helper.String2ListInt(requirement, "|");
        }

        private string m_Reward = null;
        public string reward { get { return m_Reward; } }

        /// <summary>
        /// Like the requirement list, this stays null when the reward text is null or empty.
        /// </summary>
        public List<int> m_RewardList;
        private void ExtractReward()
        {
            if (string.IsNullOrEmpty(reward))
                return;
            m_RewardList = Helper.String2ListInt(reward, "|");
        }


        public TDMyAchievement()
        {
        }
        public List<int> RewardList
        {
            get
            {
                return m_RewardList;
            }
        }
        public List<int> RequirementList
        {
            get
            {
                return m_RequirementList;
            }
        }
        /// <summary>
        /// Builds both lists from the strings that ReadRow stored, so it must run after ReadRow.
        /// Parse calls it right after OnAddRow.
        /// </summary>
        public void Reset()
        {
            ExtractReward();
            ExtractRequirement();
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;
            while ((index = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[index])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_CellName = dataR.ReadString();
                        break;
                    case 2:
                        m_TopLevel = dataR.ReadInt();
                        break;
                    case 3:
                        m_Requirement = dataR.ReadString();
                        break;
                    case 4:
                        m_Reward = dataR.ReadString();
                        break;
                }
            }
        }
        /// <summary>
        /// These numbers must agree with the cases in ReadRow. The capacity of 5 matches the five
        /// entries.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(5);
            map.Add("Id", 0);
            map.Add("CellName", 1);
            map.Add("TopLevel", 2);
            map.Add("Requirement", 3);
            map.Add("Reward", 4);
            return map;
        }
    }
    public static class TDMyAchievementTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDMyAchievement> m_DataCache = null;
        private static List<TDMyAchievement> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDMyAchievement.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDMyAchievement memberInstance = new TDMyAchievement();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // The entry is already in the cache, so the lists built here become visible
                // through GetData and dataList. A duplicate row that OnAddRow rejected is still
                // Reset, but it is then discarded.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDMyAchievement"));
        }
        private static void OnAddRow(TDMyAchievement memberInstance)
        {
            // The first row with a given id wins. Later duplicates are logged and not stored.
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDMyAchievementTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDMyAchievement tdData)
        {
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }
        public static int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }
        public static List<TDMyAchievement> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        /// <summary>
        /// Returns null with a warning for an unknown id.
        /// </summary>
        public static TDMyAchievement GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDMyAchievement", key));
            return null;
        }
        static TDMyAchievementTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "MyAchievement");
            m_DataCache = new Dictionary<int, TDMyAchievement>();
            m_DataList = new List<TDMyAchievement>();
		}

    }
}
