/*
 * Gives subclasses two lazily opened SQLite connections, one async and one synchronous, both
 * pointing at the same database file in a Library folder next to the user's personal folder.
 */
using System;
using System.IO;
using SQLite;

namespace alraVo.Common
{
    public class Database
    {
        #region Properties
        SQLiteAsyncConnection database;
        SQLiteConnection syncDatabase;

        string DBPath { get { return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "..", "Library"), "GaldarixPresenceDb.db3"); } }

        protected SQLiteAsyncConnection DB
        {
            get
            {
                // Created on first access and then reused for the life of this object; the
                // synchronous connection below follows the same pattern with its own handle to the
                // same file.
                if (database == null)
                {
                    database = new SQLiteAsyncConnection(DBPath,false);
                }
                return database;
            }

        }

        protected SQLiteConnection SyncDBConnection
        {
            get
            {
                if (syncDatabase == null)
                {
                    syncDatabase = new SQLiteConnection(DBPath, false);
                }
                return syncDatabase;
            }
        }
        #endregion
    }
}
