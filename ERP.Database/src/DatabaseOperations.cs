/*
 * Backs up and restores SQL Server databases through SMO, and runs raw SQL text on an Entity
 * Framework context's connection string. RefreshDatabase chains the two SMO methods:
 * BackupDatabase returns the server-side path of the .bak file it wrote, and RestoreDatabase reads
 * that file back on the same server into a database chosen by company code. Each SMO method builds
 * its own ServerConnection from the DataSource, UserID and Password of the connection string, and
 * does its work inside Task.Run. QueryLauncher opens a new SqlConnection for each call and turns
 * reader rows into dictionaries through _toDictionary.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace ERP.Database {
	public static class DatabaseOperations {

		/// <summary>
		/// The restore must wait for the backup to finish, because it reads the file whose path the
		/// backup returns. Both steps use the same connection string, so the backup and the restore
		/// happen on the same server. No progress callback is passed.
		/// </summary>
		public static async Task RefreshDatabase(string connectionString, string databaseName, string companyCode) {

			// backup source database
			string backupFilePath = await BackupDatabase(connectionString:connectionString, databaseName:databaseName).ConfigureAwait(true);

			// restore to company database
			await RestoreDatabase(connectionString:connectionString, filePath:backupFilePath, companyCode:companyCode).ConfigureAwait(true);		
		
		}

		/// <summary>
		/// Backup the database with the given databaseName, using an sql server connection
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="databaseName"></param>
		public static async Task<string> BackupDatabase(string connectionString, string databaseName, Action<int> onProgressChanged = null) {
			return await Task.Run(() => {

				// backup source database
				var conn = new SqlConnectionStringBuilder(connectionString);
				// Only the server name and SQL login are taken from the connection string. Any
				// database named in the string is ignored, because the target is set on the Backup
				// object.
				var sqlConnection = new ServerConnection(conn.DataSource, conn.UserID, conn.Password);
				Server server = new Server(sqlConnection);
				Backup backup = new Backup();
				backup.Action = BackupActionType.Database;
				backup.Database = databaseName;
				if (onProgressChanged != null) backup.PercentComplete += (sender, e) => { onProgressChanged.Invoke(e.Percent); };
				// The name is stamped with local time to the minute, so two backups of the same
				// database within one minute get the same file name. Because the name has no
				// directory, SQL Server writes the file to its default backup folder.
				string backupFileName = $"{databaseName}_{DateTime.Now.ToString("yyyyMMddHHmm")}.bak";
				BackupDeviceItem path = new BackupDeviceItem(backupFileName, DeviceType.File);
				backup.Devices.Add(path);
				// Blocks until the backup finishes. PercentComplete events are raised during this
				// call.
				backup.SqlBackup(server);
				sqlConnection.Disconnect();
				// The path is joined from the server's default backup folder and the file name, so
				// it names a file on the database server's machine, not on the caller's.
				return server.BackupDirectory + "\\" + backupFileName;
			}).ConfigureAwait(true);

		}

		/// <summary>
		/// Company code "ASA" or "SPK" overrides the target name. The target must already exist on
		/// the server, because its current data and log file paths are read below, and the restore
		/// replaces it in place.
		/// </summary>
		public static async Task RestoreDatabase(string connectionString, string filePath, string companyCode, string databaseName = "Jalvovik_DEMO") {

			await Task.Run(() => {

				// Any other company code keeps the databaseName argument, which defaults to
				// Jalvovik_DEMO.
				if (companyCode == "ASA") {
					databaseName = "Jalvovik_ASA_DEMO";
				}

				if (companyCode == "SPK") {
					databaseName = "Jalvovik_SPK_DEMO";
				}

				// RESTORE DATABASE
				var conn = new SqlConnectionStringBuilder(connectionString);
				var sqlConnection = new ServerConnection(conn.DataSource, conn.UserID, conn.Password);
				Server server = new Server(sqlConnection);
				Restore restore = new Restore();
				restore.Action = RestoreActionType.Database;
				restore.Database = databaseName;
				BackupDeviceItem restorePath = new BackupDeviceItem(filePath, DeviceType.File);
				restore.Devices.Add(restorePath);
				restore.ReplaceDatabase = true;
				RelocateFile relocateData = new RelocateFile();
				// Row 0 of the backup's file list is taken as the data file and row 1 as the log
				// file. Column 0 holds the logical name that each RelocateFile needs.
				string stringDataName = restore.ReadFileList(server).Rows[0][1].ToString();
				relocateData.LogicalFileName = restore.ReadFileList(server).Rows[0][0].ToString();
				// The data file is restored over the first file of the existing database's first
				// filegroup. If the database is missing, the Databases indexer has nothing to
				// return and this line fails before any data changes.
				relocateData.PhysicalFileName = server.Databases[databaseName].FileGroups[0].Files[0].FileName;
				RelocateFile relocateLog = new RelocateFile();
				string stringLogName = restore.ReadFileList(server).Rows[1][1].ToString();
				relocateLog.LogicalFileName = restore.ReadFileList(server).Rows[1][0].ToString();
				relocateLog.PhysicalFileName = server.Databases[databaseName].LogFiles[0].FileName;
				restore.RelocateFiles.Add(relocateData);
				restore.RelocateFiles.Add(relocateLog);
				// Open sessions are ended first. The database is then switched to single user,
				// with open transactions rolled back, so that the restore can get exclusive
				// access.
				server.KillAllProcesses(databaseName);
				Microsoft.SqlServer.Management.Smo.Database db = server.Databases[databaseName];
				db.DatabaseOptions.UserAccess = DatabaseUserAccess.Single;
				db.Alter(TerminationClause.RollbackTransactionsImmediately);
				restore.SqlRestore(server);
				db.DatabaseOptions.UserAccess = DatabaseUserAccess.Multiple;
			}).ConfigureAwait(true);

		}

		/// <summary>
		/// Runs raw SQL on the context's connection with no time limit. Rows are returned when the
		/// text starts with "SELECT" (case-sensitive), or always with <paramref name="shouldReadRows"/>
		/// (a script that declares its variables first); any other statement returns null.
		/// </summary>
		public static async Task<List<Dictionary<string, object>>> QueryLauncher(ErpDatabaseContainer dbContext, string query, bool shouldReadRows = false) {
			return await Task.Run(() => {
				// The connection string is read from the context, but a separate SqlConnection is
				// opened, so this command does not share the context's own connection or
				// transaction.
				SqlConnectionStringBuilder conn = new SqlConnectionStringBuilder(dbContext.Database.Connection.ConnectionString);
				using (var connection = new SqlConnection(conn.ConnectionString)) {
					List<Dictionary<string, object>> resultsDictionary = null;
					SqlCommand command = new SqlCommand(query, connection);
					// A timeout of 0 lets long scripts run without limit.
					command.CommandTimeout = 0;
					connection.Open();
					// The check is case-sensitive and makes no allowance for leading whitespace.
					// For example, " SELECT 1" or "select 1" goes to ExecuteNonQuery and the
					// method returns null, unless shouldReadRows is set.
					if (shouldReadRows || query.StartsWith("SELECT")) {
						// Every row is read into memory before the connection closes, so the
						// result does not depend on the open reader.
						resultsDictionary = _toDictionary(dataReader: command.ExecuteReader());
					} else {
						command.ExecuteNonQuery();
					}
					connection.Close();
					return resultsDictionary;
				}
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Each row becomes a dictionary keyed by column name, with database nulls kept as
		/// DBNull.Value. A result set with no rows gives an empty list, not null. If two columns in
		/// the result have the same name, ToDictionary throws.
		/// </summary>
		private static List<Dictionary<string, object>> _toDictionary(this IDataReader dataReader) {
			var results = new List<Dictionary<string, object>>();
			while (dataReader.Read()) {
				results.Add(Enumerable.Range(0, dataReader.FieldCount)
				                 .ToDictionary(dataReader.GetName, dataReader.GetValue));
			}
			return results;
		}

	}
}
