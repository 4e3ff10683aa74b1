/*
 * Holds boss-round rows parsed from a binary table in static storage, indexed by id in a
 * dictionary and kept in file order in a list. The static constructor creates both collections and
 * registers Parse, wrapped in a DTableOnParse delegate, with a TDTableMetaData named "BossRound".
 * After that, Parse and Reload refill the collections. GetData looks a row up by id, and GetCurID
 * scans the list backwards by levelCount.
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public static class TDBossRoundTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDBossRound> m_DataCache = null;
        private static List<TDBossRound> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        /// <summary>
        /// Clears both collections before reading, so a reload replaces the old rows rather than
        /// adding to them. If the reader throws partway through, only the rows read so far remain.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDBossRound.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDBossRound memberInstance = new TDBossRound();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                // Reset runs after OnAddRow. The stored entry is this same object, so anything
                // Reset sets is visible through the table.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDBossRound"));
        }
        private static void OnAddRow(TDBossRound memberInstance)
        {
            int id = memberInstance.id;
            // A repeated id keeps the first row. The later row is logged and left out of both
            // collections, so count and dataList stay in step.
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDBossRoundTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDBossRound tdData)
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
        public static List<TDBossRound> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        public static TDBossRound GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDBossRound", key));
            return null;
        }
        static TDBossRoundTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "BossRound");
            m_DataCache = new Dictionary<int, TDBossRound>();
            m_DataList = new List<TDBossRound>();
		}

        public static TDBossRound GetCurID(int floorid)
        {
            // Returns the last row in list order whose levelCount is at most floorid, or null if
            // none qualifies. For example, with levelCounts 0, 10 and 20 and floorid 15, i=3 fails
            // on 20, then i=2 matches on 10 and returns the second row.
            for (int i = m_DataList.Count; i > 0; i--)
            {
                if (floorid >= dataList[i - 1].levelCount)
                {
                    return m_DataList[i - 1];
                }
            }
            return null;
        }
    }
}
