using System;
using Kies.Interface.Database;
using Kies.Interface.Util;

namespace Kies.Common.DBManager
{
    /// <summary>
    /// The core store.
    /// </summary>
    public class DBManager : IDBManager
    {
    }

    /// <summary>
    /// Records the user's actions in the core store.
    /// </summary>
    public class CRMManager : ICRMManager
    {
        private readonly IDBManager _dbManager;

        public CRMManager(IDBManager dbManager)
        {
            _dbManager = dbManager;
        }

        public void AddAction(CRM_Category category, MainAction action, bool isSuccess)
        {
            throw new NotImplementedException();
        }

        public void AddAction(CRM_Category category, MainAction action, string value, bool isSuccess)
        {
            throw new NotImplementedException();
        }

        public void AddAction(CRM_Category category, InstallerAction action, string value, bool isSuccess)
        {
            throw new NotImplementedException();
        }
    }
}
