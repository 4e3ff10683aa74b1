/*
 * Holds one row of a wheel table with integer and string columns, filled by ReadRow from a
 * DataStreamReader. GetFieldHeadIndex maps each column name to a case number. The reader turns
 * that map into the index array ReadRow uses to send each column to its field until MoreFieldOnRow
 * returns -1.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class TDWheel
    {
        /// <summary>
        /// Columns absent from a row leave the integers at 0 and the strings null.
        /// </summary>
        private EInt m_Id = 0;
		private string m_TitleIcon;
		private string m_DesIcon;
		private EInt m_Weight = 0;
		private string m_HandlerName;
		private string m_Amount;
		private EInt m_RewardCount = 0;

        public TDWheel()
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
		public string titleIcon
		{
			get
			{
				return m_TitleIcon;
			}
		}
		public string desIcon
		{
			get
			{
				return m_DesIcon;
			}
		}
		public string handlerName
		{
			get
			{
				return m_HandlerName;
			}
		}
		public string amount
		{
			get
			{
				return m_Amount;
			}
		}
		public int weight
		{
			get
			{
				return m_Weight;
			}
		}
		public int rewardCount
		{
			get
			{
				return m_RewardCount;
			}
		}
		/// <summary>
		/// The case numbers follow GetFieldHeadIndex, not the declaration order of the fields.
		/// m_Weight is declared fourth but is case 5, after HandlerName and Amount.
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
						m_TitleIcon = dataR.ReadString();
						break;
					case 2:
						m_DesIcon = dataR.ReadString();
						break;
					case 3:
						m_HandlerName = dataR.ReadString();
						break;
					case 4:
						m_Amount = dataR.ReadString();
						break;
					case 5:
						m_Weight = dataR.ReadInt();
						break;
					case 6:
						m_RewardCount = dataR.ReadInt();
						break;
				}
			}
		}
		/// <summary>
		/// Changing any number here means changing the matching case in ReadRow, or values will
		/// land in the wrong fields.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> filedHeadIndexDict = new Dictionary<string, int>(7);
			filedHeadIndexDict.Add("Id", 0);
			filedHeadIndexDict.Add("TitleIcon", 1);
			filedHeadIndexDict.Add("DesIcon", 2);
			filedHeadIndexDict.Add("HandlerName", 3);
			filedHeadIndexDict.Add("Amount", 4);
			filedHeadIndexDict.Add("Weight", 5);
			filedHeadIndexDict.Add("RewardCount", 6);
			return filedHeadIndexDict;
        }
	}
}
