/*
 * Loads the skinItem table into TDSkinItem rows keyed by id. TDSkinItemTable passes Parse to
 * TDTableMetaData with the lowercase name "skinItem". Parse reads rows from a DataStreamReader
 * through ReadRow and GetFieldHeadIndex and stores them through OnAddRow. TDSkinItem also builds a
 * list of model ids from its ModelID string the first time lstModelIds is read. Every Parse or
 * Reload rebuilds the static collections from empty.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDSkinItem
    {
        /// <summary>
        /// Missing columns leave the integers at 0 and the strings null.
        /// </summary>
        private EInt m_Id = 0;
		private string m_Icon;
		private string m_Name;
		private string m_ModelID;
		private string m_UnlockInit;
		private EInt m_EffectIndex = 0;
		private string m_VideoIndex;
        /// <summary>
        /// Starts null and is filled on first access to lstModelIds.
        /// </summary>
        private List<string> m_LstModelIds;
        /// <summary>
        /// Built once, by passing m_ModelID and the separator "|" to Helper.String2ListString, then
        /// cached. Later reads return the same list without splitting again. Each Parse creates new
        /// rows, so a reload starts with an empty cache.
        /// </summary>
        public List<string> lstModelIds
        {
            get
            {
                if (m_LstModelIds == null)
                {
                    m_LstModelIds = Helper.String2ListString(m_ModelID, "|");
                }
                return m_LstModelIds;
            }
        }

        public TDSkinItem()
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
		public string icon
		{
			get
			{
				return m_Icon;
			}
		}
		public string name
		{
			get
			{
				return m_Name;
			}
		}
		public string modelID
		{
			get
			{
				return m_ModelID;
			}
		}
		public string unlockInit
		{
			get
			{
				return m_UnlockInit;
			}
		}
		public int effectIndex
		{
			get
			{
				return m_EffectIndex;
			}
		}
		public string videoIndex
		{
			get
			{
				return m_VideoIndex;
			}
		}
		/// <summary>
		/// Assigns fields by the case number that filedIndex gives for each stream position. A
		/// column that no case handles changes no field.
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
						m_Icon = dataR.ReadString();
						break;
					case 2:
						m_Name = dataR.ReadString();
						break;
					case 3:
						m_ModelID = dataR.ReadString();
						break;
					case 4:
						m_UnlockInit = dataR.ReadString();
						break;
					case 5:
						m_EffectIndex = dataR.ReadInt();
						break;
					case 6:
						m_VideoIndex = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// Names map to the case numbers in ReadRow. A new column needs an entry here and a
		/// matching case there.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> filedHeadIndexDict = new Dictionary<string, int>(7);
			filedHeadIndexDict.Add("Id", 0);
			filedHeadIndexDict.Add("Icon", 1);
			filedHeadIndexDict.Add("Name", 2);
			filedHeadIndexDict.Add("ModelID", 3);
			filedHeadIndexDict.Add("UnlockInit", 4);
			filedHeadIndexDict.Add("EffectIndex", 5);
			filedHeadIndexDict.Add("VideoIndex", 6);
			return filedHeadIndexDict;
        }
	}
	
	public static class TDSkinItemTable
	{
		private static TDTableMetaData m_MetaData;
		private static Dictionary<int, TDSkinItem> m_DataCache;
		private static List<TDSkinItem> m_DataList;
		private static DTableOnParse ms_onParse;

        /// <summary>
        /// Wires Parse into the metadata and creates the collections before any static member is
        /// used.
        /// </summary>
        static TDSkinItemTable()
		{
            if (ms_onParse == null)
            {
                ms_onParse = Parse;
            }
            
			m_MetaData = new TDTableMetaData(ms_onParse, "skinItem");
			m_DataCache = new Dictionary<int, TDSkinItem>();
			m_DataList = new List<TDSkinItem>();
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// Empties both collections first, so the loaded table reflects only these bytes.
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			int row = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDSkinItem.GetFieldHeadIndex());

			for(int i = 0; i < row; i++)
			{
				TDSkinItem newTDData = new TDSkinItem();
				newTDData.ReadRow(dataR, filedIndex);

				// The row is cached before Reset and CompleteRowAdd, which are both empty, so it
				// stays exactly as ReadRow left it.
				OnAddRow(newTDData);
				newTDData.Reset();
				CompleteRowAdd(newTDData);
			}
			Log.i($"Parse Success TDSkinItem");
		}
		
		private static void CompleteRowAdd(TDSkinItem tdData)
		{
           
		}

		/// <summary>
		/// Duplicate ids are logged and skipped, keeping the first row. This keeps count and
		/// dataList.Count equal.
		/// </summary>
		private static void OnAddRow(TDSkinItem memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e($"Invaild,  TDSkinItemTable Id already exists {key}");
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
		/// Returns the live list that Parse rebuilds, not a snapshot.
		/// </summary>
		public static List<TDSkinItem> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		/// <summary>
		/// Logs a warning and returns null for an unknown id.
		/// </summary>
		public static TDSkinItem GetData(int key)
		{
            if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w($"Can't find key {key} in TDSkinItem");
			return null;
		}
	}
}
