/*
 * Models a mower row and a static table that indexes the parsed rows by id. Id and UnlockCost are
 * ints, and UnlockInit, Texid and Iconid are strings. A byte array goes into TDMowerTable.Parse,
 * which uses the column map from TDMower.GetFieldHeadIndex to drive TDMower.ReadRow. OnAddRow then
 * puts each row into the dictionary and the list. The static constructor creates those collections
 * and registers Parse with a TDTableMetaData named "Mower", so it runs before any parse or lookup.
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TDMower
    {
        private EInt m_Id = 0;
        public int id { get { return m_Id; } }

        /// <summary>
        /// unlockCost is read as an int here, whereas TDGround keeps its UnlockCost as a string.
        /// </summary>
        private EInt m_UnlockCost = 0;
        public int unlockCost { get { return m_UnlockCost; } }

        private string m_UnlockInit = null;
        public string unlockInit { get { return m_UnlockInit; } }

        private string m_Texid = null;
        public string texid { get { return m_Texid; } }

        private string m_Iconid = null;
        public string iconid { get { return m_Iconid; } }


        public TDMower()
        {
        }
        public void Reset()
        {
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;
            // The switch depends only on the slot from filedIndex, not on the column's raw
            // position. A return value of -1 from MoreFieldOnRow ends the row.
            while ((index = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[index])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_UnlockCost = dataR.ReadInt();
                        break;
                    case 2:
                        m_UnlockInit = dataR.ReadString();
                        break;
                    case 3:
                        m_Texid = dataR.ReadString();
                        break;
                    case 4:
                        m_Iconid = dataR.ReadString();
                        break;
                }
            }
        }
        /// <summary>
        /// Each header name is passed to GetFieldIndex together with its slot. The slot numbers
        /// must match the cases in ReadRow, and the capacity of 5 matches the entry count.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(5);
            map.Add("Id", 0);
            map.Add("UnlockCost", 1);
            map.Add("UnlockInit", 2);
            map.Add("Texid", 3);
            map.Add("Iconid", 4);
            return map;
        }
    }
    public static class TDMowerTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDMower> m_DataCache = null;
        private static List<TDMower> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDMower.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDMower memberInstance = new TDMower();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // Reset does nothing for this row type. The call keeps the same per-row sequence
                // that every table here follows.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDMower"));
        }
        private static void OnAddRow(TDMower memberInstance)
        {
            // A duplicate id is logged and its row dropped, so the first row with that id wins.
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDMowerTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDMower tdData)
        {
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }
        /// <summary>
        /// Equals the list length, because each accepted row goes into both collections.
        /// </summary>
        public static int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }
        public static List<TDMower> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        /// <summary>
        /// Returns null with a warning if no mower has this id.
        /// </summary>
        public static TDMower GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDMower", key));
            return null;
        }
        /// <summary>
        /// AfterParse is assigned only if it is still null. It is then passed with "Mower" to
        /// TDTableMetaData before the collections are created.
        /// </summary>
        static TDMowerTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "Mower");
            m_DataCache = new Dictionary<int, TDMower>();
            m_DataList = new List<TDMower>();
		}

    }
}
