/*
 * Loads the AutoStrength table from raw bytes into TDAutoStrength rows and serves them by level.
 * TDAutoStrengthTable hands its Parse method to TDTableMetaData. Parse builds a DataStreamReader
 * and maps column names to field numbers through GetFieldHeadIndex. Each new row then fills itself
 * through ReadRow and is stored by OnAddRow. The dictionary and list are static and shared, and
 * each Parse or Reload rebuilds them from empty.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDAutoStrength
    {
        /// <summary>
        /// Any column missing from the file leaves its field at the default: 0 for the EInt fields
        /// and null for the strings.
        /// </summary>
        private EInt m_Level = 0;
		private string m_Strength;
		private string m_Cost;
		private EInt m_Ground = 0;
		private string m_Dsc;

        public TDAutoStrength()
		{
            
		}
		
		public void Reset()
		{
            
		}
		
		public int level
		{
			get
			{
				return m_Level;
			}
		}
		public string strength
		{
			get
			{
				return m_Strength;
			}
		}
		public string cost
		{
			get
			{
				return m_Cost;
			}
		}
		public int ground
		{
			get
			{
				return m_Ground;
			}
		}
		public string dsc
		{
			get
			{
				return m_Dsc;
			}
		}
		/// <summary>
		/// Loops until MoreFieldOnRow returns -1. Each stream column position is turned by
		/// filedIndex into a case number from GetFieldHeadIndex, so the cases here and the values
		/// there must stay in step, or a column lands in the wrong field.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int dataFiledIndex = 0;
			while ((dataFiledIndex = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[dataFiledIndex])
				{
					case 0:
						m_Level = dataR.ReadInt();
						break;
					case 1:
						m_Strength = dataR.ReadString();
						break;
					case 2:
						m_Cost = dataR.ReadString();
						break;
					case 3:
						m_Ground = dataR.ReadInt();
						break;
					case 4:
						m_Dsc = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// Maps each column name to its field number. A fresh dictionary is built on every call and
		/// handed to GetFieldIndex to produce the position array that ReadRow uses.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> filedHeadIndexDict = new Dictionary<string, int>(5);
			filedHeadIndexDict.Add("Level", 0);
			filedHeadIndexDict.Add("Strength", 1);
			filedHeadIndexDict.Add("Cost", 2);
			filedHeadIndexDict.Add("Ground", 3);
			filedHeadIndexDict.Add("Dsc", 4);
			return filedHeadIndexDict;
        }
	}
	
	public static class TDAutoStrengthTable
	{
		private static TDTableMetaData m_MetaData;
		private static Dictionary<int, TDAutoStrength> m_DataCache;
		private static List<TDAutoStrength> m_DataList;
		private static DTableOnParse ms_onParse;

        /// <summary>
        /// Runs before the first use of any static member, so metaData, Parse and GetData always
        /// find the collections already created.
        /// </summary>
        static TDAutoStrengthTable()
		{
            if (ms_onParse == null)
            {
                ms_onParse = Parse;
            }
            
			m_MetaData = new TDTableMetaData(ms_onParse, "AutoStrength");
			m_DataCache = new Dictionary<int, TDAutoStrength>();
			m_DataList = new List<TDAutoStrength>();
		}
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		public static void Parse(byte[] fileData)
		{
			// Clearing first makes Parse replace rather than append, so a Reload with new bytes
			// drops every row of the previous load.
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			int row = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDAutoStrength.GetFieldHeadIndex());

			for(int i = 0; i < row; i++)
			{
				TDAutoStrength newTDData = new TDAutoStrength();
				newTDData.ReadRow(dataR, filedIndex);

				OnAddRow(newTDData);
				newTDData.Reset();
				CompleteRowAdd(newTDData);
			}
			Log.i($"Parse Success TDAutoStrength");
		}
		
		private static void CompleteRowAdd(TDAutoStrength tdData)
		{
           
		}

		/// <summary>
		/// Keys rows by level, since this table has no id column. A repeated level is logged and
		/// left out of both collections, and the first row wins: levels 1, 2, 1 give a count of 2
		/// and a list of two rows.
		/// </summary>
		private static void OnAddRow(TDAutoStrength memberInstance)
		{
			int key = memberInstance.level;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e($"Invaild,  TDAutoStrengthTable Id already exists {key}");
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
		/// Returns the same list instance that Parse clears and refills, in file order without
		/// duplicates, so a held reference changes on Reload.
		/// </summary>
		public static List<TDAutoStrength> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		/// <summary>
		/// For an unknown level this logs a warning and returns null, so callers must check the
		/// result.
		/// </summary>
		public static TDAutoStrength GetData(int key)
		{
            if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w($"Can't find key {key} in TDAutoStrength");
			return null;
		}
	}
}
