/*
 * Loads the Skill table into TDSkill rows keyed by id. The static constructor gives
 * TDTableMetaData the Parse method under the name "Skill". Parse empties the shared dictionary and
 * list, reads the row count and column map from a DataStreamReader, and for each row calls ReadRow
 * and then OnAddRow. Callers read the results through GetData, dataList and count.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDSkill
    {
        /// <summary>
        /// Unset columns stay at 0 for the integer fields and null for the names and unlockCost.
        /// </summary>
        private EInt m_Id = 0;
		private string m_SkillName;
		private string m_SkillImgName;
		private EInt m_UnlockLevel = 0;
		private string m_UnlockCost;
		private EInt m_ColdTime = 0;
		private EInt m_ContinuedTime = 0;

        public TDSkill()
		{
            
		}
		
		public void Reset()
		{
            
		}
		
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		public string skillName
		{
			get
			{
				return m_SkillName;
			}
		}
		public string skillImgName
		{
			get
			{
				return m_SkillImgName;
			}
		}
		public int unlockLevel
		{
			get
			{
				return m_UnlockLevel;
			}
		}
		public string unlockCost
		{
			get
			{
				return m_UnlockCost;
			}
		}
		public int coldTime
		{
			get
			{
				return m_ColdTime;
			}
		}
		public int continuedTime
		{
			get
			{
				return m_ContinuedTime;
			}
		}
		/// <summary>
		/// Each iteration handles one column of the current row. The case numbers come from
		/// GetFieldHeadIndex, not from the column order in the file, so reordering columns in the
		/// data needs no change here.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int dataFiledIndex = 0;
			while ((dataFiledIndex = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[dataFiledIndex])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_SkillName = dataR.ReadString();
						break;
					case 2:
						m_SkillImgName = dataR.ReadString();
						break;
					case 3:
						m_UnlockLevel = dataR.ReadInt();
						break;
					case 4:
						m_UnlockCost = dataR.ReadString();
						break;
					case 5:
						m_ColdTime = dataR.ReadInt();
						break;
					case 6:
						m_ContinuedTime = dataR.ReadInt();
						break;
				}
			}
		}
		/// <summary>
		/// Seven entries, numbered 0 to 6, which must line up with the ReadRow cases.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> filedHeadIndexDict = new Dictionary<string, int>(7);
			filedHeadIndexDict.Add("Id", 0);
			filedHeadIndexDict.Add("SkillName", 1);
			filedHeadIndexDict.Add("SkillImgName", 2);
			filedHeadIndexDict.Add("UnlockLevel", 3);
			filedHeadIndexDict.Add("UnlockCost", 4);
			filedHeadIndexDict.Add("ColdTime", 5);
			filedHeadIndexDict.Add("ContinuedTime", 6);
			return filedHeadIndexDict;
        }
	}
	
	public static class TDSkillTable
	{
		private static TDTableMetaData m_MetaData;
		private static Dictionary<int, TDSkill> m_DataCache;
		private static List<TDSkill> m_DataList;
		private static DTableOnParse ms_onParse;

        /// <summary>
        /// Static constructors run once per type, before first member access, so the collections
        /// exist before any Parse call.
        /// </summary>
        static TDSkillTable()
		{
            if (ms_onParse == null)
            {
                ms_onParse = Parse;
            }
            
			m_MetaData = new TDTableMetaData(ms_onParse, "Skill");
			m_DataCache = new Dictionary<int, TDSkill>();
			m_DataList = new List<TDSkill>();
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Clears both collections before reading, so a Parse that finds zero rows leaves the table
		/// empty rather than stale.
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			int row = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDSkill.GetFieldHeadIndex());

			for(int i = 0; i < row; i++)
			{
				TDSkill newTDData = new TDSkill();
				newTDData.ReadRow(dataR, filedIndex);

				// Storing comes before Reset and CompleteRowAdd. Both are empty, so no field
				// changes after the row is cached.
				OnAddRow(newTDData);
				newTDData.Reset();
				CompleteRowAdd(newTDData);
			}
			Log.i($"Parse Success TDSkill");
		}
		
		private static void CompleteRowAdd(TDSkill tdData)
		{
           
		}

		/// <summary>
		/// The first row with a given id wins. Ids 3, 3 log one error and leave a single row.
		/// </summary>
		private static void OnAddRow(TDSkill memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e($"Invaild,  TDSkillTable Id already exists {key}");
				return;
			}

			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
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
		/// Returns the shared list itself, in file order. The next Parse empties and refills it in
		/// place.
		/// </summary>
		public static List<TDSkill> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		/// <summary>
		/// Unknown ids return null with a warning, so callers must check before use.
		/// </summary>
		public static TDSkill GetData(int key)
		{
            if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w($"Can't find key {key} in TDSkill");
			return null;
		}
	}
}
