// Stand-in for the Qarth framework's table metadata and loader, written for this project from its callers: each table is read from Resources/Config/<name>.txt beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;

namespace Qarth
{
    public delegate void DTableOnParse(byte[] data);

    public class TDTableMetaData
    {
        public DTableOnParse onParse;
        public string tableName;

        public TDTableMetaData(DTableOnParse onParse, string tableName)
        {
            this.onParse = onParse;
            this.tableName = tableName;
        }
    }

    public static class TableLoader
    {
        public static void LoadTables(IEnumerable<TDTableMetaData> tables)
        {
            foreach (TDTableMetaData table in tables)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", table.tableName + ".txt");
                if (!File.Exists(path))
                {
                    Log.e("Table file not found: " + path);
                    continue;
                }
                table.onParse(File.ReadAllBytes(path));
            }
        }
    }
}
