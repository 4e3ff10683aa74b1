/*
 * Holds manual-strength rows in a static table keyed by level. Each row has an int Level and
 * Ground plus Strength, Cost and Dsc as strings. TDManualStrengthTable.Parse turns a byte array
 * into rows. It gets a column-to-slot map from GetFieldHeadIndex, lets ReadRow fill one instance
 * per row, and has OnAddRow store it. The static constructor must run first, because it creates
 * the dictionary and list and registers Parse with a TDTableMetaData named "ManualStrength".
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TDManualStrength
    {
        private EInt m_Level = 0;
        public int level { get { return m_Level; } }

        private string m_Strength = null;
        public string strength { get { return m_Strength; } }

        private string m_Cost = null;
        public string cost { get { return m_Cost; } }

        /// <summary>
        /// ground is read as an int here, whereas TDGround reads its Ground column as a string.
        /// </summary>
        private EInt m_Ground = 0;
        public int ground { get { return m_Ground; } }

        private string m_Dsc = null;
        public string dsc { get { return m_Dsc; } }


        public TDManualStrength()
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
                // filedIndex maps each position returned by MoreFieldOnRow to a slot from 0 to 4.
                // The loop stops when the reader returns -1.
                switch (filedIndex[index])
                {
                    case 0:
                        m_Level = dataR.ReadInt();
                        break;
                    case 1:
                        m_Strength = dataR.ReadString();
                        break;
                    case 2:
                        m_Cost = dataR.ReadString();
                        break;
                    case 3:
                        m_Ground = dataR.ReadInt();
                        break;
                    case 4:
                        m_Dsc = dataR.ReadString();
                        break;
                }
            }
        }
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(5);
            map.Add("Level", 0);
            map.Add("Strength", 1);
            map.Add("Cost", 2);
            map.Add("Ground", 3);
            map.Add("Dsc", 4);
            return map;
        }
    }
    public static class TDManualStrengthTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDManualStrength> m_DataCache = null;
        private static List<TDManualStrength> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        /// <summary>
        /// Clearing first means a reload drops every old row before reading new ones. Accepted rows
        /// then appear in dataList in file order.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDManualStrength.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                // Each row gets a new instance because the collections store references. Reusing
                // one object would make every entry point to the same row.
                TDManualStrength memberInstance = new TDManualStrength();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDManualStrength"));
        }
        private static void OnAddRow(TDManualStrength memberInstance)
        {
            // Rows are keyed by level. A second row with the same level is logged and skipped, and
            // the first one is kept.
            int key = memberInstance.level;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDManualStrengthTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDManualStrength tdData)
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
        /// <summary>
        /// Returns the live list, so changes made by callers affect the table. It contains only the
        /// rows OnAddRow accepted.
        /// </summary>
        public static List<TDManualStrength> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        /// <summary>
        /// Looks a row up by level and returns null with a warning when the level is absent.
        /// </summary>
        public static TDManualStrength GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDManualStrength", key));
            return null;
        }
        static TDManualStrengthTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "ManualStrength");
            m_DataCache = new Dictionary<int, TDManualStrength>();
            m_DataList = new List<TDManualStrength>();
		}

    }
}
