/*
 * Loads the Weapon table into TDWeapon rows keyed by id. The static constructor registers Parse
 * with TDTableMetaData as "Weapon". Parse empties the shared collections and walks the rows of a
 * DataStreamReader. It fills a new TDWeapon through ReadRow for each row and stores it through
 * OnAddRow, which drops duplicate ids. Here the ModelID column is read as an integer, and skin
 * rows keep it as text.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDWeapon
    {
        /// <summary>
        /// Columns not present in the file leave the integers at 0 and the strings null.
        /// </summary>
        private EInt m_Id = 0;
		private string m_SkillName;
		private string m_SkillImgName;
		private EInt m_UnlockStart = 0;
		private EInt m_ModelID = 0;
		private EInt m_ADNum = 0;
		private EInt m_Type = 0;
		private string m_LanguageId;

        public TDWeapon()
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
		public int unlockStart
		{
			get
			{
				return m_UnlockStart;
			}
		}
		public int modelID
		{
			get
			{
				return m_ModelID;
			}
		}
		public int aDNum
		{
			get
			{
				return m_ADNum;
			}
		}
		public int type
		{
			get
			{
				return m_Type;
			}
		}
		public string languageId
		{
			get
			{
				return m_LanguageId;
			}
		}
		/// <summary>
		/// Reads until MoreFieldOnRow returns -1. The case numbers follow GetFieldHeadIndex, so
		/// column 4 of the map is "ModelID" and goes through ReadInt.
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
						m_UnlockStart = dataR.ReadInt();
						break;
					case 4:
						m_ModelID = dataR.ReadInt();
						break;
					case 5:
						m_ADNum = dataR.ReadInt();
						break;
					case 6:
						m_Type = dataR.ReadInt();
						break;
					case 7:
						m_LanguageId = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// Eight entries, 0 to 7, each matching a case in ReadRow. The capacity matches the count.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> filedHeadIndexDict = new Dictionary<string, int>(8);
			filedHeadIndexDict.Add("Id", 0);
			filedHeadIndexDict.Add("SkillName", 1);
			filedHeadIndexDict.Add("SkillImgName", 2);
			filedHeadIndexDict.Add("UnlockStart", 3);
			filedHeadIndexDict.Add("ModelID", 4);
			filedHeadIndexDict.Add("ADNum", 5);
			filedHeadIndexDict.Add("Type", 6);
			filedHeadIndexDict.Add("LanguageId", 7);
			return filedHeadIndexDict;
        }
	}
	
	public static class TDWeaponTable
	{
		private static TDTableMetaData m_MetaData;
		private static Dictionary<int, TDWeapon> m_DataCache;
		private static List<TDWeapon> m_DataList;
		private static DTableOnParse ms_onParse;

        /// <summary>
        /// Runs once before first use of the type, creating the collections that Parse clears.
        /// </summary>
        static TDWeaponTable()
		{
            if (ms_onParse == null)
            {
                ms_onParse = Parse;
            }
            
			m_MetaData = new TDTableMetaData(ms_onParse, "Weapon");
			m_DataCache = new Dictionary<int, TDWeapon>();
			m_DataList = new List<TDWeapon>();
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Clears first, so calling this twice with the same bytes gives the same table and not
		/// doubled rows.
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			int row = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDWeapon.GetFieldHeadIndex());

			for(int i = 0; i < row; i++)
			{
				TDWeapon newTDData = new TDWeapon();
				newTDData.ReadRow(dataR, filedIndex);

				// Each row is stored before the empty Reset and CompleteRowAdd calls, so nothing
				// after ReadRow alters it.
				OnAddRow(newTDData);
				newTDData.Reset();
				CompleteRowAdd(newTDData);
			}
			Log.i($"Parse Success TDWeapon");
		}
		
		private static void CompleteRowAdd(TDWeapon tdData)
		{
           
		}

		/// <summary>
		/// Keeps the first row per id. A later duplicate is logged and never reaches the list.
		/// </summary>
		private static void OnAddRow(TDWeapon memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e($"Invaild,  TDWeaponTable Id already exists {key}");
				return;
			}

			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}

		/// <summary>
		/// Equals dataList.Count, because rows enter both collections together or not at all.
		/// </summary>
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		/// <summary>
		/// Returns the shared list in file order. A Reload refills this same instance.
		/// </summary>
		public static List<TDWeapon> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		/// <summary>
		/// Missing ids produce a warning and a null result.
		/// </summary>
		public static TDWeapon GetData(int key)
		{
            if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w($"Can't find key {key} in TDWeapon");
			return null;
		}
	}
}
