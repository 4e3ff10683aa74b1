/*
 * Reads the ChangeValue table, three columns per row, into TDChangeValue objects kept in static
 * storage by id and in file order. The static constructor registers Parse under "ChangeValue" in a
 * TDTableMetaData and creates the stores. Parse clears the stores, reads the headers once, fills
 * one row at a time with ReadRow and files each row through OnAddRow. GetData, count and dataList
 * then read the stored rows.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDChangeValue
    {
	    /// <summary>
	    /// Serves as the lookup key; OnAddRow keeps only the first row for each value.
	    /// </summary>
	    private EInt m_Id = (EInt)0; // ID
	    private string m_Rewardoption; // 奖励选项
	    private EInt m_Coefficientvalue = (EInt)0; // 奖励系数
	    public void Reset()
	    {
	    }

	    public int id { get { return (int)m_Id; } }
	    public string rewardoption { get { return m_Rewardoption; } }
	    public int coefficientvalue { get { return (int)m_Coefficientvalue; } }
	    /// <summary>
	    /// Loops over the row's fields until MoreFieldOnRow returns -1, choosing the target field
	    /// by the slot that filedIndex gives for each column. An unmatched slot sets nothing, and
	    /// missing fields keep 0 or null.
	    /// </summary>
	    public void ReadRow(DataStreamReader dataR, int[] filedIndex)
	    {
	        while (true)
	        {
	            int cindex = dataR.MoreFieldOnRow();
	            if (cindex == -1)
	            {
	                break;
	            }
	            // Cases 0 to 2 mirror the numbers in GetFieldHeadIndex and must be kept in step
	            // with them.
	            switch (filedIndex[cindex])
	            {
                    case 0:
	                    m_Id = (EInt)dataR.ReadInt();
	                    break;
                    case 1:
	                    m_Rewardoption = dataR.ReadString();
	                    break;
                    case 2:
	                    m_Coefficientvalue = (EInt)dataR.ReadInt();
	                    break;
	            }
	        }
	    }
	    /// <summary>
	    /// Supplies the header names Id, Rewardoption and Coefficientvalue with the slots 0 to 2
	    /// that ReadRow expects.
	    /// </summary>
	    public static Dictionary<string, int> GetFieldHeadIndex()
	    {
	        Dictionary<string, int> result = new Dictionary<string, int>(3);
	        result.Add("Id", 0);
	        result.Add("Rewardoption", 1);
	        result.Add("Coefficientvalue", 2);
	        return result;
	    }
    }
    public static class TDChangeValueTable
    {
		private static TDTableMetaData m_MetaData;
        private static Dictionary<int, TDChangeValue> m_DataCache;
        private static List<TDChangeValue> m_DataList;
        private static void CompleteRowAdd(TDChangeValue tdData)
        {
	    }
        public static TDTableMetaData metaData { get { return m_MetaData; } }
        /// <summary>
        /// Clearing first means Reload replaces the whole table. A read that throws partway leaves
        /// only the rows added before it.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
	        DataStreamReader dr = new DataStreamReader(fileData);
	        int rowCount = dr.GetRowCount();
	        int[] fileIndex = dr.GetFieldIndex(TDChangeValue.GetFieldHeadIndex());
	        for (int r = 0; r < rowCount; ++r)
	        {
	            TDChangeValue data = new TDChangeValue();
	            data.ReadRow(dr, fileIndex);
	            OnAddRow(data);
                data.Reset();
	            CompleteRowAdd(data);
	        }
	        Log.i(string.Format("Parse Success TDChangeValue"));
        }
        /// <summary>
        /// A repeated id is logged as an error and dropped from both stores. For ids 1, 1, 2, count
        /// is 2 and the first row with id 1 is kept.
        /// </summary>
        private static void OnAddRow(TDChangeValue memberInstance)
        {
			int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDChangeValueTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
	        m_DataList.Add(memberInstance);
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
	    }
        public static int count { get { return m_DataCache.Count; } }
        /// <summary>
        /// Returns the stored list itself, in file order, rather than a copy.
        /// </summary>
        public static List<TDChangeValue> dataList { get { return m_DataList; } }
        /// <summary>
        /// Logs a warning and returns null for an id that was not loaded.
        /// </summary>
        public static TDChangeValue GetData(int key)
        {
        	if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDChangeValue", key));
	        return null;
        }
        static DTableOnParse onParse;
	    /// <summary>
	    /// Runs before the class is first used, so the stores exist before Parse clears them.
	    /// </summary>
	    static TDChangeValueTable()
	    {
	        if (onParse == null)
	        {
	            onParse = new DTableOnParse(Parse);
	        }
	        m_MetaData = new TDTableMetaData(onParse, "ChangeValue");
            m_DataCache = new Dictionary<int, TDChangeValue>();
            m_DataList = new List<TDChangeValue>();
	    }
    }
}
