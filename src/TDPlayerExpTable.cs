/*
 * Loads the PlayerExp table into TDPlayerExp rows held in a static dictionary by id and a static
 * list in file order. A static constructor registers Parse under "PlayerExp" with a
 * TDTableMetaData and creates the stores. Parse empties the stores, maps the header row once, and
 * for each row calls ReadRow and then OnAddRow. GetData and dataList serve the stored rows, and
 * UpgradeExp stays as its raw string.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDPlayerExp
    {
	    /// <summary>
	    /// The lookup key used by OnAddRow and GetData; a repeated value keeps the first row only.
	    /// </summary>
	    private EInt m_Id = (EInt)0; // ID
	    private string m_LevelName; // 等级名称
	    private string m_SkillImgName; // 技能图标名称
	    /// <summary>
	    /// Stored as read from the file with ReadString; this class does no numeric conversion.
	    /// </summary>
	    private string m_UpgradeExp; // 升级所需经验
	    private EInt m_RewardType = (EInt)0; // 奖励类型
	    private EInt m_WeaponId = (EInt)0; // 武器id
	    public void Reset()
	    {
	    }

	    public int id { get { return (int)m_Id; } }
	    public string levelName { get { return m_LevelName; } }
	    public string skillImgName { get { return m_SkillImgName; } }
	    public string upgradeExp { get { return m_UpgradeExp; } }
	    public int rewardType { get { return (int)m_RewardType; } }
	    public int weaponId { get { return (int)m_WeaponId; } }
	    /// <summary>
	    /// Reads the row's fields until MoreFieldOnRow returns -1. filedIndex turns each column
	    /// position into a slot, and the slot picks the field. Unsupplied fields stay 0 or null.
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
	            // Cases 0 to 5 must match the slots in GetFieldHeadIndex. A slot outside them is
	            // ignored.
	            switch (filedIndex[cindex])
	            {
                    case 0:
	                    m_Id = (EInt)dataR.ReadInt();
	                    break;
                    case 1:
	                    m_LevelName = dataR.ReadString();
	                    break;
                    case 2:
	                    m_SkillImgName = dataR.ReadString();
	                    break;
                    case 3:
	                    m_UpgradeExp = dataR.ReadString();
	                    break;
                    case 4:
	                    m_RewardType = (EInt)dataR.ReadInt();
	                    break;
                    case 5:
	                    m_WeaponId = (EInt)dataR.ReadInt();
	                    break;
	            }
	        }
	    }
	    /// <summary>
	    /// Names the six headers and their slots for Parse to pass to GetFieldIndex.
	    /// </summary>
	    public static Dictionary<string, int> GetFieldHeadIndex()
	    {
	        Dictionary<string, int> result = new Dictionary<string, int>(6);
	        result.Add("Id", 0);
	        result.Add("LevelName", 1);
	        result.Add("SkillImgName", 2);
	        result.Add("UpgradeExp", 3);
	        result.Add("RewardType", 4);
	        result.Add("WeaponId", 5);
	        return result;
	    }
    }
    public static class TDPlayerExpTable
    {
		private static TDTableMetaData m_MetaData;
        private static Dictionary<int, TDPlayerExp> m_DataCache;
        private static List<TDPlayerExp> m_DataList;
        private static void CompleteRowAdd(TDPlayerExp tdData)
        {
	    }
        public static TDTableMetaData metaData { get { return m_MetaData; } }
        /// <summary>
        /// Clearing before reading makes each Parse or Reload a full replacement. A failure partway
        /// through leaves the rows added before it.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
	        DataStreamReader dr = new DataStreamReader(fileData);
	        int rowCount = dr.GetRowCount();
	        int[] fileIndex = dr.GetFieldIndex(TDPlayerExp.GetFieldHeadIndex());
	        for (int r = 0; r < rowCount; ++r)
	        {
	            TDPlayerExp data = new TDPlayerExp();
	            data.ReadRow(dr, fileIndex);
	            OnAddRow(data);
                data.Reset();
	            CompleteRowAdd(data);
	        }
	        Log.i(string.Format("Parse Success TDPlayerExp"));
        }
        /// <summary>
        /// The earliest row for an id stays; a duplicate is logged as an error and added to neither
        /// store. Ids 1, 2, 3, 2 end with count 3.
        /// </summary>
        private static void OnAddRow(TDPlayerExp memberInstance)
        {
			int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Log.e(string.Format("Invaild,  TDPlayerExpTable Id already exists {0}", key));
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
        /// Gives callers the stored list in file order; it is not copied.
        /// </summary>
        public static List<TDPlayerExp> dataList { get { return m_DataList; } }
        /// <summary>
        /// For an unknown id, logs a warning and returns null.
        /// </summary>
        public static TDPlayerExp GetData(int key)
        {
        	if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDPlayerExp", key));
	        return null;
        }
        static DTableOnParse onParse;
	    /// <summary>
	    /// Runs before the class is first used, creating the stores and binding Parse to the name
	    /// "PlayerExp".
	    /// </summary>
	    static TDPlayerExpTable()
	    {
	        if (onParse == null)
	        {
	            onParse = new DTableOnParse(Parse);
	        }
	        m_MetaData = new TDTableMetaData(onParse, "PlayerExp");
            m_DataCache = new Dictionary<int, TDPlayerExp>();
            m_DataList = new List<TDPlayerExp>();
	    }
    }
}
