/*
 * Defines a ground row with ten columns and a static table that indexes parsed rows by ID. ID and
 * EffectIndex are read as ints, and the other eight columns as strings. TDGround.GetFieldHeadIndex
 * names the columns, and TDGroundTable.Parse uses that map to resolve positions. TDGround.ReadRow
 * fills one instance per row, and OnAddRow stores it. The static constructor creates the
 * collections and registers with a TDTableMetaData named "Ground", so it comes before any Parse.
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    /// <summary>
    /// All fields are private and are assigned only in ReadRow. Outside code reads them through
    /// get-only properties.
    /// </summary>
    public class TDGround
    {
        private EInt m_ID = 0;
        public int iD { get { return m_ID; } }

        private string m_BaseValue = null;
        public string baseValue { get { return m_BaseValue; } }

        private string m_Strength = null;
        public string strength { get { return m_Strength; } }

        private string m_UnlockCost = null;
        public string unlockCost { get { return m_UnlockCost; } }

        private string m_Ground = null;
        public string ground { get { return m_Ground; } }

        private string m_UI = null;
        public string uI { get { return m_UI; } }

        private string m_Dsc = null;
        public string dsc { get { return m_Dsc; } }

        private string m_GrassID = null;
        public string grassID { get { return m_GrassID; } }

        /// <summary>
        /// effectIndex is read with ReadInt, while the similarly named videoIndex is read as a
        /// string. Keep these types in step with the switch in ReadRow.
        /// </summary>
        private EInt m_EffectIndex = 0;
        public int effectIndex { get { return m_EffectIndex; } }

        private string m_VideoIndex = null;
        public string videoIndex { get { return m_VideoIndex; } }


        public TDGround()
        {
        }
        public void Reset()
        {
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            // Reads fields until MoreFieldOnRow returns -1. filedIndex translates each returned
            // position into a slot from 0 to 9 that matches GetFieldHeadIndex.
            int index = 0;
            while ((index = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[index])
                {
                    case 0:
                        m_ID = dataR.ReadInt();
                        break;
                    case 1:
                        m_BaseValue = dataR.ReadString();
                        break;
                    case 2:
                        m_Strength = dataR.ReadString();
                        break;
                    case 3:
                        m_UnlockCost = dataR.ReadString();
                        break;
                    case 4:
                        m_Ground = dataR.ReadString();
                        break;
                    case 5:
                        m_UI = dataR.ReadString();
                        break;
                    case 6:
                        m_Dsc = dataR.ReadString();
                        break;
                    case 7:
                        m_GrassID = dataR.ReadString();
                        break;
                    case 8:
                        m_EffectIndex = dataR.ReadInt();
                        break;
                    case 9:
                        m_VideoIndex = dataR.ReadString();
                        break;
                }
            }
        }
        /// <summary>
        /// The capacity of 10 matches the ten headers. The mapped numbers are the slots ReadRow
        /// switches on, so the map and the switch must change together.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(10);
            map.Add("ID", 0);
            map.Add("BaseValue", 1);
            map.Add("Strength", 2);
            map.Add("UnlockCost", 3);
            map.Add("Ground", 4);
            map.Add("UI", 5);
            map.Add("Dsc", 6);
            map.Add("GrassID", 7);
            map.Add("EffectIndex", 8);
            map.Add("VideoIndex", 9);
            return map;
        }
    }
    public static class TDGroundTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDGround> m_DataCache = null;
        private static List<TDGround> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            // The header-to-slot map is resolved once per parse and reused for every row.
            int[] filedIndex = dataR.GetFieldIndex(TDGround.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDGround memberInstance = new TDGround();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // Reset is empty for this row type, so calling it after OnAddRow changes nothing
                // here.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDGround"));
        }
        private static void OnAddRow(TDGround memberInstance)
        {
            // Rows are keyed by iD. A duplicate ID is logged, and the later row is left out of
            // both the dictionary and the list.
            int key = memberInstance.iD;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDGroundTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDGround tdData)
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
        /// Holds the rows in file order, without any rejected duplicates. Reload clears and refills
        /// this same list object.
        /// </summary>
        public static List<TDGround> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        /// <summary>
        /// Returns null and logs a warning when no row has this ID.
        /// </summary>
        public static TDGround GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDGround", key));
            return null;
        }
        static TDGroundTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "Ground");
            m_DataCache = new Dictionary<int, TDGround>();
            m_DataList = new List<TDGround>();
		}

    }
}
