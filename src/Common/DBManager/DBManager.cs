using System;
using System.IO;
using Kies.Interface.Database;
using Kies.Interface.Util;

namespace Kies.Common.DBManager
{
    /// <summary>
    /// The core store: each table is a plain data file, &lt;table&gt;.txt in the store's folder
    /// (the user's application-data folder\Kies), holding one record a line with its fields
    /// separated by tabs.
    /// </summary>
    public class DBManager : IDBManager
    {
        private readonly object _lock = new object();
        private readonly string _folder;

        public DBManager()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Kies"))
        {
        }

        public DBManager(string folder)
        {
            _folder = folder;
        }

        public void AddRecord(string table, params string[] fields)
        {
            string[] escapedFields = new string[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                escapedFields[i] = Escape(fields[i]);
            }

            lock (_lock)
            {
                Directory.CreateDirectory(_folder);
                File.AppendAllText(Path.Combine(_folder, table + ".txt"), string.Join("\t", escapedFields) + Environment.NewLine);
            }
        }

        /// <summary>
        /// Keeps a record on its line: a backslash, tab or line break in a field is written as
        /// \\, \t, \r or \n; null is written as an empty field.
        /// </summary>
        private static string Escape(string field)
        {
            if (field == null)
            {
                return string.Empty;
            }
            return field.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }

    /// <summary>
    /// Records the user's actions in the core store's CRM table: the time, category, action,
    /// value and whether it succeeded.
    /// </summary>
    public class CRMManager : ICRMManager
    {
        private const string TableName = "CRM";

        private readonly IDBManager _dbManager;

        public CRMManager(IDBManager dbManager)
        {
            _dbManager = dbManager;
        }

        public void AddAction(CRM_Category category, MainAction action, bool isSuccess)
        {
            AddAction(category, action, string.Empty, isSuccess);
        }

        public void AddAction(CRM_Category category, MainAction action, string value, bool isSuccess)
        {
            AddRecord(category, action.ToString(), value, isSuccess);
        }

        public void AddAction(CRM_Category category, InstallerAction action, string value, bool isSuccess)
        {
            AddRecord(category, action.ToString(), value, isSuccess);
        }

        private void AddRecord(CRM_Category category, string action, string value, bool isSuccess)
        {
            _dbManager.AddRecord(TableName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), category.ToString(), action, value, isSuccess.ToString());
        }
    }
}
