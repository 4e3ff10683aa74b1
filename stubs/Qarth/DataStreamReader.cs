// Stand-in for the Qarth framework's config table reader, written for this project from its callers: tab-separated UTF-8 text, first line the headers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Qarth
{
    /// <summary>
    /// Reads a table row by row and cell by cell. MoreFieldOnRow moves to the next cell of the
    /// current row and returns its column, or -1 at the row's end; the call after that starts the
    /// next row.
    /// </summary>
    public class DataStreamReader
    {
        private string[] m_Headers;
        private List<string[]> m_Rows = new List<string[]>();
        private int m_Row;
        private int m_Col = -1;

        public DataStreamReader(byte[] data)
        {
            string text = Encoding.UTF8.GetString(data ?? new byte[0]);
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            m_Headers = new string[0];
            bool hasHeader = false;
            foreach (string line in lines)
            {
                if (!hasHeader)
                {
                    m_Headers = line.Split('\t');
                    for (int i = 0; i < m_Headers.Length; ++i)
                    {
                        m_Headers[i] = m_Headers[i].Trim();
                    }
                    hasHeader = true;
                    continue;
                }
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                m_Rows.Add(line.Split('\t'));
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// For each column of the file, its number in headIndex, or -1 for a column not listed.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> headIndex)
        {
            int[] result = new int[m_Headers.Length];
            for (int i = 0; i < m_Headers.Length; ++i)
            {
                int index;
                result[i] = headIndex.TryGetValue(m_Headers[i], out index) ? index : -1;
            }
            return result;
        }

        public int MoreFieldOnRow()
        {
            if (m_Row >= m_Rows.Count)
            {
                return -1;
            }
            int width = Math.Min(m_Rows[m_Row].Length, m_Headers.Length);
            ++m_Col;
            if (m_Col >= width)
            {
                ++m_Row;
                m_Col = -1;
                return -1;
            }
            return m_Col;
        }

        public string ReadString()
        {
            if (m_Row >= m_Rows.Count || m_Col < 0)
            {
                return "";
            }
            return m_Rows[m_Row][m_Col].Trim();
        }

        public int ReadInt()
        {
            string cell = ReadString();
            if (cell.Length == 0)
            {
                return 0;
            }
            int value;
            if (!int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                Log.e(string.Format("DataStreamReader: '{0}' is not an int (row {1}, column {2})", cell, m_Row + 1, m_Col));
            }
            return value;
        }

        public float ReadFloat()
        {
            string cell = ReadString();
            if (cell.Length == 0)
            {
                return 0f;
            }
            float value;
            if (!float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                Log.e(string.Format("DataStreamReader: '{0}' is not a number (row {1}, column {2})", cell, m_Row + 1, m_Col));
            }
            return value;
        }
    }
}
