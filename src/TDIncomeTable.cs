/*
 * Parses the Income table into TDIncome rows and keeps them in static storage for lookup by id or
 * ordered access. The static constructor creates the stores and registers Parse with a
 * TDTableMetaData named "Income". Parse reads the header layout once, then creates each row, fills
 * it with ReadRow and adds it via OnAddRow. Unlike the numeric text columns read elsewhere, the
 * Text column here is read as a string.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDIncome
    {
	    /// <summary>
	    /// Dictionary key for the row; only the first row per value is kept.
	    /// </summary>
	    private EInt m_Id = (EInt)0; // ID
	    private string m_SkillName; // 技能名称
	    private EInt m_UnlockLevel = (EInt)0; // UnLock Level
	    private string m_UnlockCost; // 花费
	    private EFloat m_Effect = (EFloat)0f; // 效果数值
	    private string m_Text; // 效果
	    private EInt m_Type = (EInt)0; // 权值类型
	    public void Reset()
	    {
	    }

	    public int id { get { return (int)m_Id; } }
	    public string skillName { get { return m_SkillName; } }
	    public int unlockLevel { get { return (int)m_UnlockLevel; } }
	    public string unlockCost { get { return m_UnlockCost; } }
	    public float effect { get { return (float)m_Effect; } }
	    public string text { get { return m_Text; } }
	    public int type { get { return (int)m_Type; } }
	    /// <summary>
	    /// Reads fields until MoreFieldOnRow returns -1, mapping each column position through
	    /// filedIndex to a slot. Fields missing from the row remain 0 or null.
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
	            // Slot numbers must match GetFieldHeadIndex. Any other slot changes nothing.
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
                    // Read with ReadString because m_Text is a string in this row type.
                    case 5:
	                    m_Text = dataR.ReadString();
	                    break;
                    case 6:
	                    m_Type = (EInt)dataR.ReadInt();
	                    break;
	            }
	        }
	    }
	    /// <summary>
	    /// Lists the seven headers and their slots. ReadRow's cases use the same numbering, so both
	    /// must change together.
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
    public static class TDIncomeTable
    {
		private static TDTableMetaData m_MetaData;
        private static Dictionary<int, TDIncome> m_DataCache;
        private static List<TDIncome> m_DataList;
        private static void CompleteRowAdd(TDIncome tdData)
        {
	    }
        public static TDTableMetaData metaData { get { return m_MetaData; } }
        /// <summary>
        /// Both stores are emptied first, so each call replaces the table. If the reader throws,
        /// only rows added before it remain.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
	        DataStreamReader dr = new DataStreamReader(fileData);
	        int rowCount = dr.GetRowCount();
	        int[] fileIndex = dr.GetFieldIndex(TDIncome.GetFieldHeadIndex());
	        for (int r = 0; r < rowCount; ++r)
	        {
	            TDIncome data = new TDIncome();
	            data.ReadRow(dr, fileIndex);
	            OnAddRow(data);
                data.Reset();
	            CompleteRowAdd(data);
	        }
	        Log.i(string.Format("Parse Success TDIncome"));
        }
        /// <summary>
        /// Rejects an id that is already stored, logging an error and keeping the earlier row, so
        /// the list and dictionary stay in step. Ids 10, 20, 10 leave two rows.
        /// </summary>
        private static void OnAddRow(TDIncome memberInstance)
        {
			int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDIncomeTable Id already exists {0}", key));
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
        /// Returns the internal list in file order, not a copy.
        /// </summary>
        public static List<TDIncome> dataList { get { return m_DataList; } }
        /// <summary>
        /// Returns null and logs a warning when the id was not loaded.
        /// </summary>
        public static TDIncome GetData(int key)
        {
        	if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDIncome", key));
	        return null;
        }
        static DTableOnParse onParse;
	    /// <summary>
	    /// Creates the stores and registers Parse as "Income" before the class is first used.
	    /// </summary>
	    static TDIncomeTable()
	    {
	        if (onParse == null)
	        {
	            onParse = new DTableOnParse(Parse);
	        }
	        m_MetaData = new TDTableMetaData(onParse, "Income");
            m_DataCache = new Dictionary<int, TDIncome>();
            m_DataList = new List<TDIncome>();
	    }
    }
}
