/*
 * Loads the Mission table into TDMission rows keyed by id. TDMissionTable registers Parse with
 * TDTableMetaData under the name "Mission". Parse reads the row count and column mapping from a
 * DataStreamReader, has each fresh TDMission fill itself in ReadRow, and stores it through
 * OnAddRow. Lookups by id go through the static dictionary, while dataList keeps the order of the
 * file. Both collections are emptied at the start of each Parse, so Reload swaps the whole table.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDMission
    {
        /// <summary>
        /// Columns missing from the file leave the integer fields at 0 and the strings null.
        /// </summary>
        private EInt m_Id = 0;
		private EInt m_Size = 0;
		private EInt m_EveryGrassCount = 0;
		private EInt m_PliesNumber = 0;
		private EInt m_AllGrassCount = 0;
		private EInt m_DPS = 0;
		private string m_ModelID;
		private EInt m_EffectIndex = 0;
		private string m_VideoIndex;

        public TDMission()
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
		public int size
		{
			get
			{
				return m_Size;
			}
		}
		public int everyGrassCount
		{
			get
			{
				return m_EveryGrassCount;
			}
		}
		public int pliesNumber
		{
			get
			{
				return m_PliesNumber;
			}
		}
		public int allGrassCount
		{
			get
			{
				return m_AllGrassCount;
			}
		}
		public int dPS
		{
			get
			{
				return m_DPS;
			}
		}
		public string modelID
		{
			get
			{
				return m_ModelID;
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
		/// Reads only the columns present in the stream, in stream order. filedIndex converts a
		/// stream position into the case number defined by GetFieldHeadIndex. For example, a file
		/// whose second column is "DPS" sends that position to case 5.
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
						m_Size = dataR.ReadInt();
						break;
					case 2:
						m_EveryGrassCount = dataR.ReadInt();
						break;
					case 3:
						m_PliesNumber = dataR.ReadInt();
						break;
					case 4:
						m_AllGrassCount = dataR.ReadInt();
						break;
					case 5:
						m_DPS = dataR.ReadInt();
						break;
					case 6:
						m_ModelID = dataR.ReadString();
						break;
					case 7:
						m_EffectIndex = dataR.ReadInt();
						break;
					case 8:
						m_VideoIndex = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// The capacity of 9 equals the number of entries. Adding a column needs both an entry here
		/// and a matching case in ReadRow.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> filedHeadIndexDict = new Dictionary<string, int>(9);
			filedHeadIndexDict.Add("Id", 0);
			filedHeadIndexDict.Add("Size", 1);
			filedHeadIndexDict.Add("EveryGrassCount", 2);
			filedHeadIndexDict.Add("PliesNumber", 3);
			filedHeadIndexDict.Add("AllGrassCount", 4);
			filedHeadIndexDict.Add("DPS", 5);
			filedHeadIndexDict.Add("ModelID", 6);
			filedHeadIndexDict.Add("EffectIndex", 7);
			filedHeadIndexDict.Add("VideoIndex", 8);
			return filedHeadIndexDict;
        }
	}
	
	public static class TDMissionTable
	{
		private static TDTableMetaData m_MetaData;
		private static Dictionary<int, TDMission> m_DataCache;
		private static List<TDMission> m_DataList;
		private static DTableOnParse ms_onParse;

        /// <summary>
        /// Stores Parse as the callback in the metadata together with the table name, then creates
        /// the collections that Parse clears.
        /// </summary>
        static TDMissionTable()
		{
            if (ms_onParse == null)
            {
                ms_onParse = Parse;
            }
            
			m_MetaData = new TDTableMetaData(ms_onParse, "Mission");
			m_DataCache = new Dictionary<int, TDMission>();
			m_DataList = new List<TDMission>();
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		/// <summary>
		/// The row count comes from the reader before the loop. Each pass creates a new TDMission,
		/// so stored rows never share an instance.
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			int row = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDMission.GetFieldHeadIndex());

			for(int i = 0; i < row; i++)
			{
				TDMission newTDData = new TDMission();
				newTDData.ReadRow(dataR, filedIndex);

				// Reset and CompleteRowAdd run after the row is stored, and both are empty here,
				// so the cached row is exactly what ReadRow produced.
				OnAddRow(newTDData);
				newTDData.Reset();
				CompleteRowAdd(newTDData);
			}
			Log.i($"Parse Success TDMission");
		}
		
		private static void CompleteRowAdd(TDMission tdData)
		{
           
		}

		/// <summary>
		/// A duplicate id is logged and the later row is discarded from both collections, keeping
		/// them the same size.
		/// </summary>
		private static void OnAddRow(TDMission memberInstance)
		{
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e($"Invaild,  TDMissionTable Id already exists {key}");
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
		/// Counts the dictionary. Since OnAddRow adds to both collections together, this equals
		/// dataList.Count.
		/// </summary>
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDMission> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		/// <summary>
		/// Returns null after a warning when the id was never loaded or was dropped as a duplicate.
		/// </summary>
		public static TDMission GetData(int key)
		{
            if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w($"Can't find key {key} in TDMission");
			return null;
		}
	}
}
