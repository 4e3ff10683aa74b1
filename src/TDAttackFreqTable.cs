/*
 * Loads the AttackFreq data table from a byte buffer into TDAttackFreq row objects and serves them
 * by id or in file order. The static constructor registers Parse with a TDTableMetaData under the
 * name "AttackFreq". Parse resolves the column headers once through GetFieldHeadIndex, lets each
 * new row fill itself with ReadRow, and passes it to OnAddRow, which stores it in a dictionary and
 * a list. Both stores are shared static state that each Parse or Reload clears and rebuilds, and
 * GetData, count and dataList read from them.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDAttackFreq
    {
	    /// <summary>
	    /// Also the table key: OnAddRow files each row under this value, so it has to be unique
	    /// across rows.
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
	    /// Reads fields of the current row until MoreFieldOnRow returns -1. filedIndex maps the
	    /// file's column position to the slot numbers from GetFieldHeadIndex. A field that is
	    /// absent from the row keeps its initializer, which is 0 or null.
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
	            // The case numbers must match the values in GetFieldHeadIndex; renumbering one
	            // side only sends values into the wrong field, and a slot that matches no case is
	            // ignored by the switch.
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
	    /// Maps each header name to the slot number that ReadRow switches on. Adding a column needs
	    /// a new entry here and a matching case in ReadRow.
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
    public static class TDAttackFreqTable
    {
		private static TDTableMetaData m_MetaData;
        private static Dictionary<int, TDAttackFreq> m_DataCache;
        private static List<TDAttackFreq> m_DataList;
        private static void CompleteRowAdd(TDAttackFreq tdData)
        {
	    }
        public static TDTableMetaData metaData { get { return m_MetaData; } }
        /// <summary>
        /// Clears both stores before reading, so afterwards they hold only this buffer's rows. If
        /// reading throws partway through, the rows added before the failure remain.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
	        DataStreamReader dr = new DataStreamReader(fileData);
	        int rowCount = dr.GetRowCount();
	        // The column-to-slot lookup is built once per buffer and reused for every row.
	        int[] fileIndex = dr.GetFieldIndex(TDAttackFreq.GetFieldHeadIndex());
	        for (int r = 0; r < rowCount; ++r)
	        {
	            TDAttackFreq data = new TDAttackFreq();
	            data.ReadRow(dr, fileIndex);
	            OnAddRow(data);
                data.Reset();
	            CompleteRowAdd(data);
	        }
	        Log.i(string.Format("Parse Success TDAttackFreq"));
        }
        /// <summary>
        /// The first row with a given id is kept. A later duplicate is logged as an error and left
        /// out of both stores, so count and dataList.Count stay equal. For ids 1, 2, 2, 3 the table
        /// ends with three rows.
        /// </summary>
        private static void OnAddRow(TDAttackFreq memberInstance)
        {
			int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDAttackFreqTable Id already exists {0}", key));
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
        /// Returns the live list in file order, not a copy, so a caller's edits change the table
        /// until the next Parse.
        /// </summary>
        public static List<TDAttackFreq> dataList { get { return m_DataList; } }
        /// <summary>
        /// A missing key logs a warning and returns null, so callers must check the result.
        /// </summary>
        public static TDAttackFreq GetData(int key)
        {
        	if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDAttackFreq", key));
	        return null;
        }
        static DTableOnParse onParse;
	    /// <summary>
	    /// Runs before the class is first used. It creates the stores that Parse clears and ties
	    /// Parse to the metadata name "AttackFreq".
	    /// </summary>
	    static TDAttackFreqTable()
	    {
	        if (onParse == null)
	        {
	            onParse = new DTableOnParse(Parse);
	        }
	        m_MetaData = new TDTableMetaData(onParse, "AttackFreq");
            m_DataCache = new Dictionary<int, TDAttackFreq>();
            m_DataList = new List<TDAttackFreq>();
	    }
    }
}
