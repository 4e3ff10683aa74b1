// Stand-in for the Qarth framework's language table, written for this project from its callers: a config table "Language" with columns Id and Value.
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public static class TDLanguageTable
    {
        private static TDTableMetaData m_MetaData;
        private static Dictionary<string, string> m_Texts = new Dictionary<string, string>();

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        static TDLanguageTable()
        {
            m_MetaData = new TDTableMetaData(new DTableOnParse(Parse), "Language");
            Host.OnReset(() => m_Texts.Clear());
        }

        /// <summary>
        /// Replaces the table with the rows of fileData; a repeated key keeps its first text.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_Texts.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            Dictionary<string, int> heads = new Dictionary<string, int>();
            heads.Add("Id", 0);
            heads.Add("Value", 1);
            int[] filedIndex = dataR.GetFieldIndex(heads);
            for (int i = 0; i < rowCount; ++i)
            {
                string id = "";
                string value = "";
                int index;
                while ((index = dataR.MoreFieldOnRow()) != -1)
                {
                    switch (filedIndex[index])
                    {
                        case 0:
                            id = dataR.ReadString();
                            break;
                        case 1:
                            value = dataR.ReadString();
                            break;
                    }
                }
                if (id.Length == 0)
                {
                    continue;
                }
                if (m_Texts.ContainsKey(id))
                {
                    Log.e(string.Format("Invaild,  TDLanguageTable Id already exists {0}", id));
                    continue;
                }
                m_Texts.Add(id, value);
            }
            Log.i("Parse Success TDLanguage");
        }

        /// <summary>
        /// The text of key, or key itself (with a warning) when the table does not hold it.
        /// </summary>
        public static string Get(string key)
        {
            string text;
            if (key != null && m_Texts.TryGetValue(key, out text))
            {
                return text;
            }
            Log.w(string.Format("Can't find key {0} in TDLanguage", key));
            return key;
        }
    }
}
