/*
 * Describes a garden row: an int level plus value, cost and Dsc_Revenue kept as raw strings. It
 * also defines a static table keyed by level. TDGardenTable.Parse builds the header map from
 * TDGarden.GetFieldHeadIndex and reads each row into a new TDGarden. It then stores each row in
 * both a dictionary and an ordered list. The static constructor creates those collections and
 * registers Parse under the name "Garden", so it runs before any Parse, Reload or lookup.
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TDGarden
    {
        private EInt m_Level = 0;
        public int level { get { return m_Level; } }

        /// <summary>
        /// The value, cost and revenue texts are stored as read, and no numeric conversion happens
        /// in this class.
        /// </summary>
        private string m_Value = null;
        public string value { get { return m_Value; } }

        private string m_Cost = null;
        public string cost { get { return m_Cost; } }

        private string m_Dsc_Revenue = null;
        public string dsc_Revenue { get { return m_Dsc_Revenue; } }


        public TDGarden()
        {
        }
        public void Reset()
        {
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;
            while ((index = dataR.MoreFieldOnRow()) != -1)
            {
                // filedIndex maps the reader's column position to slots 0 through 3 from
                // GetFieldHeadIndex. A column mapped to any other number assigns nothing.
                switch (filedIndex[index])
                {
                    case 0:
                        m_Level = dataR.ReadInt();
                        break;
                    case 1:
                        m_Value = dataR.ReadString();
                        break;
                    case 2:
                        m_Cost = dataR.ReadString();
                        break;
                    case 3:
                        m_Dsc_Revenue = dataR.ReadString();
                        break;
                }
            }
        }
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(4);
            map.Add("Level", 0);
            map.Add("Value", 1);
            map.Add("Cost", 2);
            map.Add("Dsc_Revenue", 3);
            return map;
        }
    }
    public static class TDGardenTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDGarden> m_DataCache = null;
        private static List<TDGarden> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        /// <summary>
        /// Both collections are cleared first, so Parse replaces all previous contents. Reload only
        /// forwards to this method.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDGarden.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDGarden memberInstance = new TDGarden();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDGarden"));
        }
        private static void OnAddRow(TDGarden memberInstance)
        {
            // Rows are keyed by level. A second row with the same level is logged as a duplicate
            // and skipped, so only the first is kept.
            int key = memberInstance.level;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDGardenTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDGarden tdData)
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
                // Counts dictionary entries. This equals the list length, because OnAddRow adds
                // each row to both collections or to neither.
                return m_DataCache.Count;
            }
        }
        public static List<TDGarden> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        /// <summary>
        /// The key here is a level, not an id. An unknown level logs a warning and returns null.
        /// </summary>
        public static TDGarden GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDGarden", key));
            return null;
        }
        /// <summary>
        /// Wraps Parse in a DTableOnParse and passes it with "Garden" to TDTableMetaData. The null
        /// check on AfterParse leaves an already assigned delegate in place.
        /// </summary>
        static TDGardenTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "Garden");
            m_DataCache = new Dictionary<int, TDGarden>();
            m_DataList = new List<TDGarden>();
		}

    }
}
