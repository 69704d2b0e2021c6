/*
 * Wraps an open SQLite connection so that committing, rolling back and disposing this transaction
 * act directly on that connection, which Dispose also closes.
 */
using Fennetix.Common.Data.Core.Repositories;
using SQLite;

namespace ERP.DAL.Mobile.Repositories
{
    public class DbTransaction : IDbTransaction
    {
        SQLiteConnection SQLiteConnection;

        public DbTransaction(SQLiteConnection sqlLiteConnection)
        {
            SQLiteConnection = sqlLiteConnection;
        }

        public void Commit()
        {
            SQLiteConnection.Commit();
        }

        public void Dispose()
        {
            SQLiteConnection?.Dispose();
        }

        public void RollBack()
        {
            SQLiteConnection.Rollback();
        }
    }
}
