/*
 * Stores document log entries in a local SQLite database opened through SalesMobileLogDB, and
 * every method shares its connection. Entries are added with a size cap applied before each
 * insert, listed as summaries without their byte payload, fetched one by one, or all cleared.
 */
using ERP.Entities.Mobile.LogDatabase;
using ERP.Entities.Mobile.LogDatabase.DTO;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.DAL.Mobile.LogDatabase
{
    public class LogRepository
    {
        private const int MaxLogdocsToKeep = 400;

        private SalesMobileLogDB DB;
        private SQLiteConnection connection;

        public LogRepository(string dbPath, bool updateDatabaseScheme = false, bool deleteDatabaseIfExists = false)
        {
            DB = SalesMobileLogDB.CreateMobileDB(dbPath, updateDatabaseScheme, deleteDatabaseIfExists);
            connection = DB.Connection;
        }

        /// <summary>
        /// Returns null when no row has the given id.
        /// </summary>
        public logdoc Getlocdoc(int id)
        {
            return connection.Table<logdoc>()
                        .Where(ld => ld.id == id).FirstOrDefault();
        }

        /// <summary>
        /// Newest first by descending id, and the data blob is left out of the projection.
        /// </summary>
        public List<logdocDTO> GetAllDTOs()
        {
            return connection.Table<logdoc>().OrderByDescending(ld => ld.id)
                             .Select(ld => new logdocDTO
                             {
                                 id = ld.id,
                                 tipo = ld.tipo,
                                 numero = ld.numero,
                                 fecha = ld.fecha,
                                 approvalProblems = ld.approvalProblems
                             })
                             .ToList();
        }


        public void PushNewLog(string tipo, string numero, DateTime fecha, byte[] data)
        {
            var allLogs = connection.Table<logdoc>();
            var logsCount = allLogs.Count();

            // Old rows are trimmed before inserting. With 401 rows, skip is 1, the row at that
            // offset becomes the oldest one kept, and every row with a smaller id is deleted, so
            // 400 remain before the insert.
            if (logsCount >= MaxLogdocsToKeep)
            {
                var skip = logsCount - MaxLogdocsToKeep;                
                var lastValid = allLogs.Skip(skip).FirstOrDefault();

                allLogs.Delete(l => l.id < lastValid.id);

                // VACUUM rebuilds the file so that the space freed by the delete is given back.
                connection.Execute("VACUUM");
            }

            var log = new logdoc();
            log.fecha = fecha;
            log.tipo = tipo;
            log.numero = numero;
            log.data = data;

            connection.Insert(log);
        }

        public void RemoveAll()
        {
            connection.DeleteAll<logdoc>();
        }
    }
}
