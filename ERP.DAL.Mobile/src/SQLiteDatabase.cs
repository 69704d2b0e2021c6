/*
 * Wraps one SQLite database file, opening a synchronous and an asynchronous connection to the same
 * path when constructed. Table names come from sqlite_master. RemoveAllTables drops the user
 * tables in one transaction and then compacts the file, and ReCreate runs Create after it. A
 * creation script is split into statements and run one by one on the given connection, with a
 * __VERSION row inserted just before a COMMIT statement.
 */
using ERP.Entities.Mobile;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.DAL.Mobile
{
  public partial class SQLiteDatabase
  {
    protected string dbPath;
    protected const bool EnableDebugPrompts = false;

    private SQLiteAsyncConnection _AsyncConnection;
    private SQLiteConnection _Connection;
    public SQLiteAsyncConnection AsyncConnection { get { return _AsyncConnection; } }
    public SQLiteConnection Connection { get { return _Connection; } }

    public SQLiteDatabase(string path)
    {
      dbPath = path;
      _Connection = CreateConnection();
      _AsyncConnection = CreateAsyncConection();
    }

    public SQLiteConnection CreateConnection()
    {
        // The second argument is sqlite-net's storeDateTimeAsTicks, so DateTime values are stored
        // as ticks.
        return new SQLiteConnection(dbPath, true);
    }

    public SQLiteAsyncConnection CreateAsyncConection()
    {
        return new SQLiteAsyncConnection(dbPath, true);
    }

    public bool IsCreated()
    {
      // SQLite's own internal tables also count, so any table at all makes this true.
      var query = this.Connection.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type='table'");
      if (query > 0) return true;
      return false;
    }


    public List<tableDTO> GetTables()
    {
      return Connection.Query<tableDTO>("SELECT name FROM sqlite_master WHERE type='table'");
    }

    public virtual void Create()
    {

    }

    public bool RemoveAllTables()
    {
      var tables = GetTables();
      Connection.BeginTransaction();
      foreach (var table in tables)
      {
        // SQLite reserves sqlite_ names and refuses to drop them, so they are skipped.
        if (table.name != null && table.name.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase))
          continue;
        // Doubling embedded quotes keeps a name such as a"b a single identifier, "a""b".
        Connection.Execute("DROP TABLE \"" + (table.name ?? string.Empty).Replace("\"", "\"\"") + "\"");
      }
      Connection.Commit();
      // VACUUM follows Commit because SQLite rejects VACUUM inside a transaction.
      Connection.Execute("VACUUM");

      return true;
    }

    public void ReCreate()
    {
      RemoveAllTables();
      Create();
    }


    public int ExecuteMultiStatementCreationScript(string creationScript, SQLiteConnection conex)
    {
      try
      {
        // For example, "CREATE TABLE a(x);\r\nCOMMIT;" yields "CREATE TABLE a(x)" and "COMMIT".
        var sqlStatements = creationScript.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                                          .Select(s => new { original = s, trimmed = s.Trim().Trim('\r', '\n') })
                                          .Where(a => !string.IsNullOrEmpty(a.trimmed))
                                          .Select(a => a.trimmed)
                                          .ToArray();

        foreach (var measurementUnit in sqlStatements)
        {
          // The match is exact and case-sensitive. The version row is inserted before COMMIT
          // executes, so any open transaction commits it along with the schema.
          if (measurementUnit == "COMMIT"){
              var version = new __VERSION { SchemaVersion = CURRENT_VERSION, DateUpdated = System.DateTime.Now };
              conex.Insert(version);
          }

          conex.Execute(measurementUnit);
        }

      }
      catch (Exception ec)
      {
        throw ec;
      }

      return 1;
    }

    public virtual void Update()
    {
      
    }
  }

  public class tableDTO
  {
    public string name { get; set; }  
  }
}
