/*
 * Describes a value row and a static table that parses and holds those rows. Each row has an int
 * Level and Ground plus Value, Cost and Dsc as strings. TDValueTable.Parse takes a byte array and
 * maps column headers to slots through TDValue.GetFieldHeadIndex. It fills a new TDValue per row
 * with ReadRow and stores it through OnAddRow. The static constructor creates the collections and
 * registers Parse with a TDTableMetaData named "Value", so it runs before any parse or lookup.
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TDValue
    {
        private EInt m_Level = 0;
        public int level { get { return m_Level; } }

        private string m_Value = null;
        public string value { get { return m_Value; } }

        /// <summary>
        /// ground and level are ints. value, cost and dsc are kept as raw strings, and no
        /// conversion happens here.
        /// </summary>
        private EInt m_Ground = 0;
        public int ground { get { return m_Ground; } }

        private string m_Cost = null;
        public string cost { get { return m_Cost; } }

        private string m_Dsc = null;
        public string dsc { get { return m_Dsc; } }


        public TDValue()
        {
        }
        public void Reset()
        {
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;
            // Loops until MoreFieldOnRow returns -1, mapping each column position through
            // filedIndex to a slot from 0 to 4.
            while ((index = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[index])
                {
                    case 0:
                        m_Level = dataR.ReadInt();
                        break;
                    case 1:
                        m_Value = dataR.ReadString();
                        break;
                    case 2:
                        m_Ground = dataR.ReadInt();
                        break;
                    case 3:
                        m_Cost = dataR.ReadString();
                        break;
                    case 4:
                        m_Dsc = dataR.ReadString();
                        break;
                }
            }
        }
        /// <summary>
        /// The capacity of 5 matches the five headers. Each number is a slot that ReadRow switches
        /// on, so the map and the switch must change together.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(5);
            map.Add("Level", 0);
            map.Add("Value", 1);
            map.Add("Ground", 2);
            map.Add("Cost", 3);
            map.Add("Dsc", 4);
            return map;
        }
    }
    /// <summary>
    /// Static table of value rows keyed by level rather than id, so each level may appear only
    /// once.
    /// </summary>
    public static class TDValueTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDValue> m_DataCache = null;
        private static List<TDValue> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            // Clearing first makes Reload a full replacement. An exception while reading leaves
            // only the rows already added.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDValue.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDValue memberInstance = new TDValue();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDValue"));
        }
        private static void OnAddRow(TDValue memberInstance)
        {
            // The key is the level, and the logged "Id already exists" message reports that level.
            // Later rows with the same level are dropped.
            int key = memberInstance.level;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDValueTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDValue tdData)
        {
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }
        /// <summary>
        /// Equals dataList.Count, because OnAddRow adds each accepted row to both collections.
        /// </summary>
        public static int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }
        public static List<TDValue> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        /// <summary>
        /// The key is a level. An unknown level logs a warning and returns null.
        /// </summary>
        public static TDValue GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDValue", key));
            return null;
        }
        /// <summary>
        /// Runs once before the class is first used. The null check keeps any AfterParse already
        /// assigned, and the delegate goes to TDTableMetaData before the collections are created.
        /// </summary>
        static TDValueTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "Value");
            m_DataCache = new Dictionary<int, TDValue>();
            m_DataList = new List<TDValue>();
		}

    }
}
