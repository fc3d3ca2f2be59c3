using System.Data;

namespace gov.va.med.vbecs.DAL
{
    /// <summary>
    /// Reads the VBECS tables. Here they come from VbecsDatabase.xml in the working directory,
    /// the stand-in for the VBECS SQL Server database.
    /// </summary>
    public static class VbecsDatabase
    {
        private static DataSet _database;

        /// <summary>
        /// A new table named tableName with the rows that match the filter (DataTable.Select syntax)
        /// </summary>
        public static DataTable GetTable(string tableName, string filter)
        {
            if (_database == null)
            {
                _database = new DataSet();
                _database.ReadXml("VbecsDatabase.xml", XmlReadMode.ReadSchema);
            }
            DataTable source = _database.Tables[tableName];
            DataTable table = source.Clone();
            foreach (DataRow row in source.Select(filter))
                table.ImportRow(row);
            return table;
        }
    }
}
