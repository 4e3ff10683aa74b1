/*
 * Builds the Crit table: raw bytes become TDCrit rows held in a static dictionary keyed by id and
 * a static list in file order. On first use, the static constructor makes both stores and
 * registers Parse with a TDTableMetaData named "Crit". Parse looks up the header layout once, then
 * fills each new row through ReadRow and records it with OnAddRow. Parse and Reload rebuild the
 * same shared state that GetData, count and dataList read.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDCrit
    {
	    /// <summary>
	    /// Key for the dictionary; a second row with the same value is not stored.
	    /// </summary>
	    private EInt m_Id = (EInt)0; // ID
	    private string m_SkillName; // 技能名称
	    private EInt m_UnlockLevel = (EInt)0; // UnLock Level
	    private string m_UnlockCost; // 花费
	    private EFloat m_Effect = (EFloat)0f; // 效果数值
	    private EFloat m_Text = (EFloat)0f; // 效果
	    private EInt m_Type = (EInt)0; // 权值类型
	    public void Reset()
	    {
	    }

	    public int id { get { return (int)m_Id; } }
	    public string skillName { get { return m_SkillName; } }
	    public int unlockLevel { get { return (int)m_UnlockLevel; } }
	    public string unlockCost { get { return m_UnlockCost; } }
	    public float effect { get { return (float)m_Effect; } }
	    public float text { get { return (float)m_Text; } }
	    public int type { get { return (int)m_Type; } }
	    /// <summary>
	    /// Consumes the current row's fields until MoreFieldOnRow gives -1. Each column is routed
	    /// through filedIndex to a slot. Fields the row lacks keep 0 or null.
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
	            // The slot numbers here must equal those in GetFieldHeadIndex. A slot that has no
	            // case falls through without changing any field.
	            switch (filedIndex[cindex])
	            {
                    case 0:
	                    m_Id = (EInt)dataR.ReadInt();
	                    break;
                    case 1:
	                    m_SkillName = dataR.ReadString();
	                    break;
                    case 2:
	                    m_UnlockLevel = (EInt)dataR.ReadInt();
	                    break;
                    case 3:
	                    m_UnlockCost = dataR.ReadString();
	                    break;
                    case 4:
	                    m_Effect = (EFloat)dataR.ReadFloat();
	                    break;
                    case 5:
	                    m_Text = (EFloat)dataR.ReadFloat();
	                    break;
                    case 6:
	                    m_Type = (EInt)dataR.ReadInt();
	                    break;
	            }
	        }
	    }
	    /// <summary>
	    /// Header name to slot table for the seven columns. Adding a column takes an entry here and
	    /// a case in ReadRow.
	    /// </summary>
	    public static Dictionary<string, int> GetFieldHeadIndex()
	    {
	        Dictionary<string, int> result = new Dictionary<string, int>(7);
	        result.Add("Id", 0);
	        result.Add("SkillName", 1);
	        result.Add("UnlockLevel", 2);
	        result.Add("UnlockCost", 3);
	        result.Add("Effect", 4);
	        result.Add("Text", 5);
	        result.Add("Type", 6);
	        return result;
	    }
    }
    public static class TDCritTable
    {
		private static TDTableMetaData m_MetaData;
        private static Dictionary<int, TDCrit> m_DataCache;
        private static List<TDCrit> m_DataList;
        private static void CompleteRowAdd(TDCrit tdData)
        {
	    }
        public static TDTableMetaData metaData { get { return m_MetaData; } }
        /// <summary>
        /// The stores are cleared before reading, so the new buffer replaces all earlier rows. A
        /// failure midway leaves a partial table.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
	        DataStreamReader dr = new DataStreamReader(fileData);
	        int rowCount = dr.GetRowCount();
	        // Built once per buffer and reused for each row.
	        int[] fileIndex = dr.GetFieldIndex(TDCrit.GetFieldHeadIndex());
	        for (int r = 0; r < rowCount; ++r)
	        {
	            TDCrit data = new TDCrit();
	            data.ReadRow(dr, fileIndex);
	            OnAddRow(data);
                data.Reset();
	            CompleteRowAdd(data);
	        }
	        Log.i(string.Format("Parse Success TDCrit"));
        }
        /// <summary>
        /// Keeps the earliest row for each id. Later duplicates are logged as errors and kept out
        /// of both the dictionary and the list, so the two stay the same size. Ids 3, 4, 3, 4 give
        /// a count of 2.
        /// </summary>
        private static void OnAddRow(TDCrit memberInstance)
        {
			int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDCritTable Id already exists {0}", key));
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
        /// Live list in file order; edits through it change what later callers see.
        /// </summary>
        public static List<TDCrit> dataList { get { return m_DataList; } }
        /// <summary>
        /// An unknown key produces a logged warning and a null result.
        /// </summary>
        public static TDCrit GetData(int key)
        {
        	if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDCrit", key));
	        return null;
        }
        static DTableOnParse onParse;
	    /// <summary>
	    /// Sets up the stores and ties Parse to the metadata under "Crit" before the class is first
	    /// used.
	    /// </summary>
	    static TDCritTable()
	    {
	        if (onParse == null)
	        {
	            onParse = new DTableOnParse(Parse);
	        }
	        m_MetaData = new TDTableMetaData(onParse, "Crit");
            m_DataCache = new Dictionary<int, TDCrit>();
            m_DataList = new List<TDCrit>();
	    }
    }
}
