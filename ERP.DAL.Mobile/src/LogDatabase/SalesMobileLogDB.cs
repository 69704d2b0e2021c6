/*
 * Opens the SQLite log database, creating its tables from an embedded SQL script on first use and
 * recording the schema version. CreateMobileDB sets the order: an optional wipe, creation if
 * missing, an optional version check, then a sqlite-net CreateTable pass for the version and
 * logdoc types. That pass creates those tables if absent and otherwise adds any missing columns.
 */
using ERP.Entities.Mobile;
using Fennetix.Common.Core;
using System;
using System.Linq;
using SQLite;

namespace ERP.DAL.Mobile.LogDatabase
{
    public class SalesMobileLogDB : SQLiteDatabase
    {
        /// <summary>
        /// Update compares the highest stored SchemaVersion against this value.
        /// </summary>
        public override int CURRENT_VERSION
        {
            get { return 1; }
        }

        public SalesMobileLogDB(string path) : base(path) { }

        public override void Create()
        {
            // The schema script is read from an embedded resource and run on a connection of its
            // own, which is disposed afterwards.
            var sql = ResourceHelper.GetDocumentAsString("ERP.DAL.Mobile.Resources.salesmobilelog.sql", typeof(SalesMobileLogDB));

            using (var connection = CreateConnection())
            {
                ExecuteMultiStatementCreationScript(sql, connection);
            }
        }

        public override void Update()
        {
            var lastVersion = Connection.Table<__VERSION>()
                .OrderByDescending(v => v.SchemaVersion)
                .FirstOrDefault();

            // A matching latest version means there is nothing to do. Otherwise, including when
            // the version table is empty, a row with the current version and timestamp is
            // inserted.
            if (lastVersion != null && lastVersion.SchemaVersion == CURRENT_VERSION)
                return;

            using (var connection = CreateConnection())
            {
                connection.BeginTransaction();
                var update = new __VERSION() { SchemaVersion = CURRENT_VERSION, DateUpdated = DateTime.Now };
                connection.Insert(update);
                connection.Commit();
            }
        }

        private void Create2()
        {
            var db = Connection;
            db.CreateTable<__VERSION>();

            db.CreateTable<ERP.Entities.Mobile.LogDatabase.logdoc>();
        }

        /// <summary>
        /// Español: Crea y obtiene la base de datos móvil para la log de documentos
        /// English: Creates and gets the mobile database for the documents log
        /// </summary>
        /// <param name="updateSchema">if true the Update operation will be executed to check for schema update</param>
        public static SalesMobileLogDB CreateMobileDB(string path, bool updateSchema = false, bool deleteIfExists = false)
        {
            var mobileDB = new SalesMobileLogDB(path);

            // Dropping the tables before the IsCreated check below makes that step recreate them
            // from the script.
            if (deleteIfExists)
            {
                if (mobileDB.IsCreated())
                    mobileDB.RemoveAllTables();
            }

            if (!mobileDB.IsCreated())
                mobileDB.Create();

            if (updateSchema)
                mobileDB.Update();

            // Runs on every open, after creation and any update.
            mobileDB.Create2();

            return mobileDB;
        }
    }
}
