using System.Collections.Generic;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    /// <summary>
    /// One value-upgrade row keyed by level. Value, cost and dsc stay strings; level and ground are
    /// ints.
    /// </summary>
    public class TDValue
    {
        private EInt m_Level = 0;
        public int level { get { return m_Level; } }

        private string m_Value = null;
        public string value { get { return m_Value; } }

        private EInt m_Ground = 0;
        public int ground { get { return m_Ground; } }

        private string m_Cost = null;
        public string cost { get { return m_Cost; } }

        private string m_Dsc = null;
        public string dsc { get { return m_Dsc; } }


        public TDValue()
        {
        }
        public void Reset()
        {
        }
        /// <summary>
        /// Fields are routed through filedIndex; absent columns keep their defaults.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;
            while ((index = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[index])
                {
                    case 0:
                        m_Level = dataR.ReadInt();
                        break;
                    case 1:
                        m_Value = dataR.ReadString();
                        break;
                    case 2:
                        m_Ground = dataR.ReadInt();
                        break;
                    case 3:
                        m_Cost = dataR.ReadString();
                        break;
                    case 4:
                        m_Dsc = dataR.ReadString();
                        break;
                }
            }
        }
        /// <summary>
        /// Header names must match the file, and the numbers must match the ReadRow cases.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> map = new Dictionary<string, int>(5);
            map.Add("Level", 0);
            map.Add("Value", 1);
            map.Add("Ground", 2);
            map.Add("Cost", 3);
            map.Add("Dsc", 4);
            return map;
        }
    }
}
