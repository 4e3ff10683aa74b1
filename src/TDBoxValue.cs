/*
 * Defines a box-value row, an id and a multiple both read as ints, and a static table that stores
 * the parsed rows. TDBoxValueTable.Parse maps column names to slots through
 * TDBoxValue.GetFieldHeadIndex. It then fills a new TDBoxValue per row through ReadRow and indexes
 * it by id. The static constructor runs before any of this, because it creates the collections
 * Parse clears and registers Parse with a TDTableMetaData named "BoxValue".
 */
using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TDBoxValue
    {
        private EInt m_Id = 0;
        public int id { get { return m_Id; } }

        private EInt m_Multiple = 0;
        public int multiple { get { return m_Multiple; } }

        public TDBoxValue()
        {
        }
        public void Reset()
        {
        }
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;
            // MoreFieldOnRow returns the column position of each field on the current row and
            // returns -1 when the row is done. filedIndex turns that position into the slot number
            // used by the cases below.
            while ((index = dataR.MoreFieldOnRow()) != -1)
            {
                // A slot with no matching case assigns nothing, so the field keeps its initial
                // value.
                switch (filedIndex[index])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_Multiple = dataR.ReadInt();
                        break;
                }
            }
        }
        /// <summary>
        /// These slot numbers must agree with the cases in ReadRow. Adding a column means adding a
        /// pair here and a matching case there.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(2);
            map.Add("Id", 0);
            map.Add("Multiple", 1);
            return map;
        }
    }
    public static class TDBoxValueTable
    {
        private static TDTableMetaData m_MetaData = null;
        private static Dictionary<int, TDBoxValue> m_DataCache = null;
        private static List<TDBoxValue> m_DataList = null;
        private static DTableOnParse AfterParse = null;
        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDBoxValue.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDBoxValue memberInstance = new TDBoxValue();
                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDBoxValue"));
        }
        private static void OnAddRow(TDBoxValue memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDBoxValueTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }
        private static void CompleteRowAdd(TDBoxValue tdData)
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
        /// Returns the live list, not a copy, so a caller that modifies it changes the table.
        /// Reload clears and refills this same list instance.
        /// </summary>
        public static List<TDBoxValue> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        /// <summary>
        /// A missing id logs a warning and returns null, so callers must check the result.
        /// </summary>
        public static TDBoxValue GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDBoxValue", key));
            return null;
        }
        /// <summary>
        /// AfterParse is assigned only if it is still null. It is then passed with "BoxValue" to
        /// TDTableMetaData before the collections are created.
        /// </summary>
        static TDBoxValueTable() {
            if (AfterParse == null)
            {
                AfterParse = new DTableOnParse(Parse);
            }
            m_MetaData = new TDTableMetaData(AfterParse, "BoxValue");
            m_DataCache = new Dictionary<int, TDBoxValue>();
            m_DataList = new List<TDBoxValue>();
		}

    }
}
