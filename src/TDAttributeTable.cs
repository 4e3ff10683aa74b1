/*
 * Turns the Attribute table's bytes into TDAttribute rows and keeps them in static storage for
 * lookup by id and for ordered iteration. When the class is first used, its static constructor
 * creates a dictionary and a list and registers Parse with a TDTableMetaData named "Attribute".
 * Parse builds one header lookup from GetFieldHeadIndex, then creates each row, fills it with
 * ReadRow and adds it through OnAddRow. Reload runs the same Parse, so every load replaces the
 * stored rows rather than adding to them.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDAttribute
    {
	    /// <summary>
	    /// Used as the dictionary key in OnAddRow; rows sharing an id keep only the first one.
	    /// </summary>
	    private EInt m_Id = (EInt)0; // 属性ID
	    private string m_AttributeName; // 属性名称
	    private string m_AttributeIconName; // 属性图标名称
	    private EInt m_UnlockLevel = (EInt)0; // 解锁等级
	    private EInt m_UnlockStart = (EInt)0; // 解锁星级
	    private string m_Tag; // 标签
	    private string m_EffDesText; // 效果描述文本
	    private EInt m_MaxLevel = (EInt)0; // 最大等级
	    public void Reset()
	    {
	    }

	    public int id { get { return (int)m_Id; } }
	    public string attributeName { get { return m_AttributeName; } }
	    public string attributeIconName { get { return m_AttributeIconName; } }
	    public int unlockLevel { get { return (int)m_UnlockLevel; } }
	    public int unlockStart { get { return (int)m_UnlockStart; } }
	    public string tag { get { return m_Tag; } }
	    public string effDesText { get { return m_EffDesText; } }
	    public int maxLevel { get { return (int)m_MaxLevel; } }
	    /// <summary>
	    /// Pulls fields from the reader for the current row until MoreFieldOnRow signals -1. Each
	    /// column position is turned into a slot through filedIndex, and that slot picks the field
	    /// to set. Fields the row does not supply stay 0 or null.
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
	            // These case numbers have to match the values added in GetFieldHeadIndex. A slot
	            // with no case, such as one from an unmatched column, leaves every field
	            // untouched.
	            switch (filedIndex[cindex])
	            {
                    case 0:
	                    m_Id = (EInt)dataR.ReadInt();
	                    break;
                    case 1:
	                    m_AttributeName = dataR.ReadString();
	                    break;
                    case 2:
	                    m_AttributeIconName = dataR.ReadString();
	                    break;
                    case 3:
	                    m_UnlockLevel = (EInt)dataR.ReadInt();
	                    break;
                    case 4:
	                    m_UnlockStart = (EInt)dataR.ReadInt();
	                    break;
                    case 5:
	                    m_Tag = dataR.ReadString();
	                    break;
                    case 6:
	                    m_EffDesText = dataR.ReadString();
	                    break;
                    case 7:
	                    m_MaxLevel = (EInt)dataR.ReadInt();
	                    break;
	            }
	        }
	    }
	    /// <summary>
	    /// Gives the eight header names and their slots. Parse hands this to GetFieldIndex, and
	    /// ReadRow's switch depends on the same numbering, so the two must change together.
	    /// </summary>
	    public static Dictionary<string, int> GetFieldHeadIndex()
	    {
	        Dictionary<string, int> result = new Dictionary<string, int>(8);
	        result.Add("Id", 0);
	        result.Add("AttributeName", 1);
	        result.Add("AttributeIconName", 2);
	        result.Add("UnlockLevel", 3);
	        result.Add("UnlockStart", 4);
	        result.Add("Tag", 5);
	        result.Add("EffDesText", 6);
	        result.Add("MaxLevel", 7);
	        return result;
	    }
    }
    public static class TDAttributeTable
    {
		private static TDTableMetaData m_MetaData;
        private static Dictionary<int, TDAttribute> m_DataCache;
        private static List<TDAttribute> m_DataList;
        private static void CompleteRowAdd(TDAttribute tdData)
        {
	    }
        public static TDTableMetaData metaData { get { return m_MetaData; } }
        /// <summary>
        /// Empties both stores first, so a new buffer fully replaces earlier rows. An exception
        /// thrown while reading leaves only the rows stored before it.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
	        DataStreamReader dr = new DataStreamReader(fileData);
	        int rowCount = dr.GetRowCount();
	        // Resolved once and shared by all rows of this buffer.
	        int[] fileIndex = dr.GetFieldIndex(TDAttribute.GetFieldHeadIndex());
	        for (int r = 0; r < rowCount; ++r)
	        {
	            TDAttribute data = new TDAttribute();
	            data.ReadRow(dr, fileIndex);
	            OnAddRow(data);
                data.Reset();
	            CompleteRowAdd(data);
	        }
	        Log.i(string.Format("Parse Success TDAttribute"));
        }
        /// <summary>
        /// Skips any row whose id is already stored and logs it as an error, keeping the earlier
        /// row. Because both stores are updated together, the list never holds a row the dictionary
        /// lacks. Ids 5, 7, 5 leave two rows, 5 and 7.
        /// </summary>
        private static void OnAddRow(TDAttribute memberInstance)
        {
			int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDAttributeTable Id already exists {0}", key));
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
        /// Exposes the stored list itself in file order, so changes made through it affect later
        /// readers until the next Parse.
        /// </summary>
        public static List<TDAttribute> dataList { get { return m_DataList; } }
        /// <summary>
        /// Returns null after logging a warning when the id is not stored.
        /// </summary>
        public static TDAttribute GetData(int key)
        {
        	if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDAttribute", key));
	        return null;
        }
        static DTableOnParse onParse;
	    /// <summary>
	    /// Creates the stores before any Parse can run and hands Parse to the metadata under the
	    /// table name "Attribute".
	    /// </summary>
	    static TDAttributeTable()
	    {
	        if (onParse == null)
	        {
	            onParse = new DTableOnParse(Parse);
	        }
	        m_MetaData = new TDTableMetaData(onParse, "Attribute");
            m_DataCache = new Dictionary<int, TDAttribute>();
            m_DataList = new List<TDAttribute>();
	    }
    }
}
