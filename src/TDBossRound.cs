/*
 * Holds one row of a boss round table, made of four integer columns read from a DataStreamReader.
 * GetFieldHeadIndex supplies the map from column name to field number, which the reader turns into
 * the index array ReadRow consumes. ReadRow then assigns one field per case number until
 * MoreFieldOnRow returns -1.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDBossRound
    {
        private EInt m_Id = 0;
		private EInt m_LevelCount = 0;
		private EInt m_DiamondReward = 0;
		private EInt m_Round = 0;

        public TDBossRound()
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
		public int levelCount
		{
			get
			{
				return m_LevelCount;
			}
		}
		public int diamondReward
		{
			get
			{
				return m_DiamondReward;
			}
		}
		public int round
		{
			get
			{
				return m_Round;
			}
		}
		/// <summary>
		/// Any column absent from the data leaves its field at 0. An index mapped to no case
		/// assigns nothing.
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
						m_LevelCount = dataR.ReadInt();
						break;
					case 2:
						m_DiamondReward = dataR.ReadInt();
						break;
					case 3:
						m_Round = dataR.ReadInt();
						break;
				}
			}
		}
		/// <summary>
		/// These values must match the case numbers in ReadRow.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> filedHeadIndexDict = new Dictionary<string, int>(4);
			filedHeadIndexDict.Add("Id", 0);
			filedHeadIndexDict.Add("LevelCount", 1);
			filedHeadIndexDict.Add("DiamondReward", 2);
			filedHeadIndexDict.Add("Round", 3);
			return filedHeadIndexDict;
        }
	}
}
